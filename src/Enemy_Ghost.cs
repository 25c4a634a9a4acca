/*
 * Controls a chasing enemy that fires bursts of bullets and dies after 20 damage. OnEnable resets
 * life, speed and visibility, subscribes to game events and starts the fire loop. Start runs once
 * to create the bullet and coin pools and cache the sprite animator. Each frame, Update either
 * moves the ghost toward the player or, once life reaches zero, stops firing and starts the death
 * coroutine, which drops coins, adds kills and score and recycles the object.
 */
using System.Collections;
using UnityEngine;

public class Enemy_Ghost : MonoBehaviour
{
    public tk2dSpriteAnimator blood0;

    public tk2dSpriteAnimator blood1;

    public tk2dSpriteAnimator E_Die;

    public Coin coin;

    public E_Bullet E_bullet;

    float E_speed;

    float E_life;

    bool enable;

    tk2dSpriteAnimator E_Ghost;

    bool isalive;

    public AudioClip E_behit;

    public AudioClip E_die;

    void OnEnable()
    {
        // isalive starts true, and disappear clears it, so the death sequence is entered only once.
        isalive = true;
        enable = true;
        GameEventManager.GameRestart += GameRestart;
        renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        GameEventManager.GameOver += GameOver;
        gameObject.renderer.enabled = true;
        gameObject.collider2D.enabled = true;
        E_Die.renderer.enabled = false;

        PlayerControl.E_amount++;
        E_speed = 3.5f;
        E_life = 20;
        // fire waits 3 seconds before using E_Ghost, which gives Start time to assign it on the
        // first activation.
        StartCoroutine("fire");
    }

    void GameRestart()
    {
        this.Recycle();
    }

    void OnDisable()
    {
        GameEventManager.GameRestart -= GameRestart;
        GameEventManager.GameOver -= GameOver;
        PlayerControl.E_amount--;
    }

    void GameOver()
    {
        StopAllCoroutines();
        rigidbody2D.velocity = new Vector3(0, 0, 0);
        // Stops movement and all coroutines and clears enable, which halts both chasing and death
        // handling in Update.
        enable = false;
    }

    void Start()
    {
        E_bullet.CreatePool();
        coin.CreatePool();
        E_Ghost = GetComponent<tk2dSpriteAnimator>();
    }

    void Update()
    {
        if (enable)
        {
            if (E_life <= 0 && isalive)
            {
                StopCoroutine("fire");
                StartCoroutine("disappear");
            }
            else if (E_life > 0)
            {
                Enemy_Move();
            }
            // Hides both blood sprites as soon as the Blood0 animation stops, so a splash lasts
            // for one playthrough of that animation.
            if (!blood0.IsPlaying("Blood0"))
            {
                blood0.renderer.enabled = false;
                blood1.renderer.enabled = false;
            }
        }
    }

    Vector3 vector(Vector3 x)
    {
        // Divides by the vector's length to get a unit vector: (3,4,0) becomes (0.6,0.8,0).
        // Enemy_Move calls this only when the player is not within 0.5 on both axes, so a
        // zero-length offset is caught before the division.
        x /= Mathf.Sqrt(x.x * x.x + x.y * x.y + x.z * x.z);
        return x;
    }

    void Enemy_Move()
    {
        Vector3 toPlayer = PlayerControl.player_P - transform.localPosition;
        // Flips the sprite horizontally to face the player; when x is exactly zero the previous
        // facing is kept.
        if (toPlayer.x > 0)
            transform.localScale = new Vector3(1, 1, 1);
        if (toPlayer.x < 0)
            transform.localScale = new Vector3(-1, 1, 1);
        if (Mathf.Abs(toPlayer.x) < 0.5 && Mathf.Abs(toPlayer.y) < 0.5)
        {
            rigidbody2D.velocity = new Vector3(0, 0, 0);
        }
        else if (Button.Skill_Time)
        {
            rigidbody2D.velocity = new Vector3(0, 0, 0);
        }
        else
        {
            // A unit direction times E_speed gives a constant chase speed of 3.5, whatever the
            // distance.
            rigidbody2D.velocity = vector(toPlayer) * E_speed;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "P_Bullet")
        {
            other.Recycle();
            // Sound, red flash and blood play only for non-lethal hits while no blood animation is
            // running, so rapid hits do not restart it; the damage is still subtracted every time.
            if (E_life > Shop.B_power && !blood0.IsPlaying("Blood0"))
            {
                EffectMusicController.Instance.Play(E_behit);
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);
                blood0.renderer.enabled = true;
                blood1.renderer.enabled = true;
                blood0.Play("Blood0");
                blood1.Play("Blood1");
            }
            E_life -= Shop.B_power;
            E_Die.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        if (other.gameObject.tag == "D_Bullet")
        {
            other.Recycle();
            if (E_life > 1f && !blood0.IsPlaying("Blood0"))
            {
                EffectMusicController.Instance.Play(E_behit);
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);
                blood0.renderer.enabled = true;
                blood1.renderer.enabled = true;
                blood0.Play("Blood0");
                blood1.Play("Blood1");
            }
            E_life--;
            E_Die.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        if (other.gameObject.tag == "P_Bomb")
        {
            if (E_life > 7 && !blood0.IsPlaying("Blood0"))
            {
                EffectMusicController.Instance.Play(E_behit);
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);
                blood0.renderer.enabled = true;
                blood1.renderer.enabled = true;
                blood0.Play("Blood0");
                blood1.Play("Blood1");
            }
            E_life -= 7;
            E_Die.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    IEnumerator fire()
    {
        // Each cycle is 3 seconds idle, the Ghost_Fire animation, then three bullets 0.3 seconds
        // apart, and then a new copy of the coroutine, about 3.9 seconds per cycle.
        yield return new WaitForSeconds(3f);
        E_Ghost.Play("Ghost_Fire");
        yield return new WaitForSeconds(0.3f);
        E_bullet.Spawn(transform.localPosition);
        yield return new WaitForSeconds(0.3f);
        E_bullet.Spawn(transform.localPosition);
        yield return new WaitForSeconds(0.3f);
        E_bullet.Spawn(transform.localPosition);
        StartCoroutine("fire");
    }

    IEnumerator disappear()
    {
        isalive = false;
        rigidbody2D.velocity = new Vector3(0, 0, 0);
        // Hiding the body and disabling its collider at once stops further hits from registering;
        // the death animation shows after a 0.02 second delay.
        gameObject.renderer.enabled = false;
        gameObject.collider2D.enabled = false;
        yield return new WaitForSeconds(0.02f);
        EffectMusicController.Instance.Play(E_die);
        E_Die.renderer.enabled = true;
        E_Die.Play("E_Die");
        CameraControl.isshake = true;
        yield return new WaitForSeconds(0.15f);
        // Integer Random.Range excludes the upper bound, so 0 to 4 coins drop.
        int number = Random.Range(0, 5);
        for (int n = 0; n < number; n++)
        {
            coin.Spawn(transform.localPosition);
        }
        GameControl.kills++;
        GameControl.score += 20;
        this.Recycle();
    }
}
