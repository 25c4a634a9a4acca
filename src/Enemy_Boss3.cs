/*
 * Runs a boss enemy whose life is a static value: OnEnable resets it to 600, subscribes to restart
 * and game-over events, fills the object pools and starts three attack loops. Those loops are a
 * repeating aimed fan of bullets plus two self-restarting coroutines for missiles and tortoises.
 * Trigger hits lower B3_life, and Update starts the death coroutine once it reaches zero. That
 * coroutine stops the attacks, plays staggered explosions, drops diamonds, updates score, kills
 * and stage, then deactivates the object. OnDisable then unsubscribes and undoes the E_amount
 * increment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Boss3 : MonoBehaviour
{
    public tk2dSpriteAnimator explode;

    /// <summary>
    /// Static, so there is one value for the whole type rather than one per instance; OnEnable sets
    /// it to 600 on each activation.
    /// </summary>
    public static float B3_life = 0;

    public GameObject[] B_Die;

    public Missile missile;

    public Enemy_Tortoise tortoise;

    bool enable;

    public GameObject B_head;

    public GameObject B_spary;

    public Pre_diamonds diamonds;

    public B_Bullet B_bullet;

    bool isdying;

    public AudioClip B_behit;

    public AudioClip B_die;

    public AudioClip B_explode;

    void OnEnable()
    {
        renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        collider2D.enabled = true;
        enable = true;
        GameEventManager.GameRestart += GameRestart;
        GameEventManager.GameOver += GameOver;
        B_bullet.CreatePool();
        missile.CreatePool();
        tortoise.CreatePool();
        explode.renderer.enabled = false;
        B_Die[0].renderer.enabled = false;
        B_Die[1].renderer.enabled = false;
        B_Die[2].renderer.enabled = false;
        B_Die[3].renderer.enabled = false;
        B_Die[4].renderer.enabled = false;
        isdying = false;
        // Paired with the decrement in OnDisable, so the counter includes this boss only while it
        // is active.
        PlayerControl.E_amount++;

        B3_life = 600f;
        // The fan first fires 5 seconds after activation and then every 8 seconds, until restart,
        // game over, death or disable cancels it.
        InvokeRepeating("firearound", 5f, 8f);
        StartCoroutine("Missile_A");
        StartCoroutine("Tortoise_A");
    }

    void OnDisable()
    {
        CancelInvoke("firearound");
        GameEventManager.GameRestart -= GameRestart;
        GameEventManager.GameOver -= GameOver;
        PlayerControl.E_amount--;
    }

    void GameRestart()
    {
        CancelInvoke("firearound");
        // The attack loops are stopped before deactivating; SetActive(false) then runs OnDisable,
        // which unsubscribes and decrements E_amount.
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    void GameOver()
    {
        CancelInvoke("firearound");
        StopAllCoroutines();
        // Clearing enable keeps Update from starting the death sequence after the game has ended,
        // even if life is at zero; the object stays active.
        enable = false;
    }

    void Update()
    {
        // Once the body material is opaque white again, for example after recolor runs, the head
        // and spray parts are set to the same white so they match the body.
        if (renderer.material.color == new Color(1.0f, 1.0f, 1.0f, 1.0f))
        {
            B_head.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            B_spary.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        // isdying is set at the start of disappear, so the death coroutine starts a single time
        // even though life stays at or below zero on later frames.
        if (enable && B3_life <= 0 && !isdying)
        {
            StartCoroutine("disappear");
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "P_Bullet")
        {
            other.Recycle();
            // The sound, flash and delayed recolor happen only when the hit leaves life above
            // zero; a killing hit just subtracts. Example: with 10 life and a power of 10, there
            // is no flash and life becomes 0.
            if (B3_life > Shop.B_power)
            {
                EffectMusicController.Instance.Play(B_behit);
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);
                Invoke("recolor", 0.15f);
            }
            B3_life -= Shop.B_power;
        }
        // D_Bullet hits always remove exactly 1 and P_Bomb hits remove 7, so from 600 it takes 600
        // D_Bullet hits or 86 bombs (86*7=602).
        if (other.gameObject.tag == "D_Bullet")
        {
            other.Recycle();
            if (B3_life > 1f)
            {
                EffectMusicController.Instance.Play(B_behit);
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);
                Invoke("recolor", 0.15f);
            }
            B3_life--;
        }
        if (other.gameObject.tag == "P_Bomb")
        {
            if (B3_life > 7)
            {
                EffectMusicController.Instance.Play(B_behit);
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);
                Invoke("recolor", 0.15f);
            }
            B3_life -= 7;
        }
    }

    void firearound()
    {
        // Atan2 gives the angle to the player in degrees. The loops then build nine angles in 10
        // degree steps from aim-40 to aim+40: aim+0..+40 from the first loop and aim-10..-40 from
        // the second. Example: a player straight above gives aim 90, so shots go out at 50 to 130
        // degrees.
        Vector3 toPlayer = PlayerControl.player_P - transform.position;
        float aim = Mathf.Atan2(toPlayer.y, toPlayer.x) * Mathf.Rad2Deg;
        List<float> angles = new List<float>();
        for (int i = 0; i < 41; i += 10)
            angles.Add(aim + i);
        for (int j = 10; j < 41; j += 10)
            angles.Add(aim - j);
        foreach (float angle in angles)
        {
            // The shared static direction and scale on Enemy_Boss1 are written immediately before
            // each Spawn, one unit direction per angle.
            Enemy_Boss1.B_B_Direction = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0.0f);
            Enemy_Boss1.B_B_Scale = new Vector3(2.0f, 2.0f, 1.0f);
            B_bullet.Spawn(transform.localPosition);
        }
    }

    IEnumerator Missile_A()
    {
        // One cycle lasts 9 seconds. It spawns a missile at a random point within 18 horizontally
        // and 12 vertically of the screen center, then one at the player's current position, then
        // the same pair again. A 4 second pause follows before the coroutine starts a new copy of
        // itself.
        yield return new WaitForSeconds(2f);
        float x = CameraControl.screencenter.x + Random.Range(-18f, 18f);
        float y = CameraControl.screencenter.y + Random.Range(-12f, 12f);
        missile.Spawn(new Vector3(x, y, 0f));
        yield return new WaitForSeconds(1f);
        missile.Spawn(PlayerControl.player_P);
        yield return new WaitForSeconds(1f);
        x = CameraControl.screencenter.x + Random.Range(-18f, 18f);
        y = CameraControl.screencenter.y + Random.Range(-12f, 12f);
        missile.Spawn(new Vector3(x, y, 0f));
        yield return new WaitForSeconds(1f);
        missile.Spawn(PlayerControl.player_P);
        yield return new WaitForSeconds(4f);
        StartCoroutine("Missile_A");
    }

    void recolor()
    {
        renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    IEnumerator Tortoise_A()
    {
        // Each copy waits 10 seconds, then spawns three tortoises one second apart at the boss
        // position before restarting, so a cycle is 12 seconds.
        yield return new WaitForSeconds(10f);
        tortoise.Spawn(transform.position);
        yield return new WaitForSeconds(1f);
        tortoise.Spawn(transform.position);
        yield return new WaitForSeconds(1f);
        tortoise.Spawn(transform.position);
        StartCoroutine("Tortoise_A");
    }

    IEnumerator disappear()
    {
        // The attack loops are stopped first, so nothing more is fired during the death animation.
        CancelInvoke("firearound");
        StopCoroutine("Missile_A");
        StopCoroutine("Tortoise_A");
        explode.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        GameControl.kills++;
        // kills is incremented before being added, so 4 kills become 5 and amount_kills grows by
        // 5; kills is reset to 0 at the end.
        GameControl.amount_kills += GameControl.kills;
        isdying = true;
        collider2D.enabled=false;
        // The five death blasts appear 0.1 seconds apart. After 0.2 seconds more come the main
        // explosion, three diamonds around the boss and a 0.3 second fade, and the whole sequence
        // runs about 1.1 seconds.
        B_Die[0].renderer.enabled = true;
        B_Die[0].GetComponent<tk2dSpriteAnimator>().Play("B_Die");
        EffectMusicController.Instance.Play(B_explode);
        yield return new WaitForSeconds(0.1f);
        B_Die[1].renderer.enabled = true;
        B_Die[1].GetComponent<tk2dSpriteAnimator>().Play("B_Die");
        EffectMusicController.Instance.Play(B_explode);
        yield return new WaitForSeconds(0.1f);
        B_Die[2].renderer.enabled = true;
        B_Die[2].GetComponent<tk2dSpriteAnimator>().Play("B_Die");
        EffectMusicController.Instance.Play(B_explode);
        yield return new WaitForSeconds(0.1f);
        B_Die[3].renderer.enabled = true;
        B_Die[3].GetComponent<tk2dSpriteAnimator>().Play("B_Die");
        EffectMusicController.Instance.Play(B_explode);
        yield return new WaitForSeconds(0.1f);
        B_Die[4].renderer.enabled = true;
        B_Die[4].GetComponent<tk2dSpriteAnimator>().Play("B_Die");
        EffectMusicController.Instance.Play(B_explode);
        EffectMusicController.Instance.Play(B_die);
        yield return new WaitForSeconds(0.2f);
        explode.renderer.enabled = true;
        explode.GetComponent<tk2dSpriteAnimator>().Play("explode");
        diamonds.Spawn(new Vector3(transform.position.x - 0.5f, transform.position.y, 0f));
        diamonds.Spawn(new Vector3(transform.position.x + 0.5f, transform.position.y, 0f));
        diamonds.Spawn(new Vector3(transform.position.x, transform.position.y + 1f, 0f));
        iTween.FadeTo(gameObject, 0f, 0.3f);
        yield return new WaitForSeconds(0.5f);
        // Grants an extra life only while P_life is fewer than 3 above Lv_life: with Lv_life 3, a
        // P_life of 5 becomes 6, but 6 stays 6.
        if (Shop.P_life - Shop.Lv_life < 3)
        { Shop.P_life++; }
        GameControl.score += 500;
        GameControl.kills = 0;
        GameControl.stage++;
        GameControl.bosstime = false;
        // Deactivating triggers OnDisable, which cancels the fan, unsubscribes and decrements
        // E_amount.
        gameObject.SetActive(false);
    }
}
