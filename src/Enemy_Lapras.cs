/*
 * Controls a chasing enemy with 5 life and speed 4 that never shoots while alive and instead
 * releases an eight-way ring of bullets when it dies. OnEnable resets state and subscribes to game
 * events, and Start creates the bullet and coin pools once. Update chases the player until life
 * reaches zero, then starts the death coroutine. That coroutine fires the ring, hides the body,
 * plays the death animation with camera shake, drops coins, adds kills and 10 score and recycles
 * the object.
 */
using System.Collections;
using UnityEngine;

public class Enemy_Lapras : MonoBehaviour
{
    public tk2dSpriteAnimator blood0;

    public tk2dSpriteAnimator blood1;

    public tk2dSpriteAnimator E_Die;

    public Coin coin;

    public GameObject spary;

    float E_speed;

    float E_life;

    public B_Bullet bullet;

    bool enable;

    bool isdying;

    public AudioClip E_behit;

    public AudioClip E_die;

    void OnEnable()
    {
        enable = true;
        GameEventManager.GameRestart += GameRestart;
        renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        GameEventManager.GameOver += GameOver;
        isdying = false;
        E_speed = 4f;
        E_life = 5f;
        gameObject.renderer.enabled = true;
        gameObject.collider2D.enabled = true;
        E_Die.renderer.enabled = false;

        // Balanced by the decrement in OnDisable.
        PlayerControl.E_amount++;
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
        rigidbody2D.velocity = new Vector3(0, 0, 0);
        // Clearing enable freezes Update, so after game over the enemy neither moves nor starts
        // dying.
        enable = false;
    }

    void Start()
    {
        bullet.CreatePool();
        coin.CreatePool();
    }

    void Update()
    {
        if (enable)
        {
            // isdying is set at the start of disappear, so this branch starts the coroutine only
            // once; while life is at or below zero, the else-if also skips movement.
            if (E_life <= 0 && !isdying)
            {
                StartCoroutine("disappear");
            }
            else if (E_life > 0)
            {
                Enemy_Move();
            }
            if (!blood0.IsPlaying("Blood0"))
            {
                blood0.renderer.enabled = false;
                blood1.renderer.enabled = false;
            }
        }
    }

    Vector3 vector(Vector3 x)
    {
        // Normalizes the offset to length 1; the near-player check in Enemy_Move catches a
        // zero-length offset before this is reached.
        x /= Mathf.Sqrt(x.x * x.x + x.y * x.y + x.z * x.z);
        return x;
    }

    void Enemy_Move()
    {
        Vector3 toPlayer = PlayerControl.player_P - transform.localPosition;
        if (toPlayer.x > 0)
            transform.localScale = new Vector3(1, 1, 1);
        if (toPlayer.x < 0)
            transform.localScale = new Vector3(-1, 1, 1);
        // Stops when within 0.5 of the player on both axes, and also while Button.Skill_Time is
        // set.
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
            rigidbody2D.velocity = vector(toPlayer) * E_speed;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "P_Bullet")
        {
            other.Recycle();
            // Lethal hits still subtract, but the flash and blood show only when a hit leaves life
            // above zero and no blood animation is playing. With 5 life, one P_Bomb (7) kills
            // outright with no flash.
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

    void fire()
    {
        // Writes the shared static direction before each of the eight spawns, going clockwise from
        // straight up. Each vector has length 5, for example (3,4) gives sqrt(9+16)=5. The
        // diagonals lie about 53 degrees from horizontal rather than 45.
        for (int i = 0; i < 8; i++)
        {
            switch (i)
            {
                case 0:
                    Enemy_Boss1.B_B_Direction = new Vector3(0f, 5f, 0f);
                    break;
                case 1:
                    Enemy_Boss1.B_B_Direction = new Vector3(3f, 4f, 0f);
                    break;
                case 2:
                    Enemy_Boss1.B_B_Direction = new Vector3(5f, 0f, 0f);
                    break;
                case 3:
                    Enemy_Boss1.B_B_Direction = new Vector3(3f, -4f, 0f);
                    break;
                case 4:
                    Enemy_Boss1.B_B_Direction = new Vector3(0f, -5f, 0f);
                    break;
                case 5:
                    Enemy_Boss1.B_B_Direction = new Vector3(-3f, -4f, 0f);
                    break;
                case 6:
                    Enemy_Boss1.B_B_Direction = new Vector3(-5f, 0f, 0f);
                    break;
                case 7:
                    Enemy_Boss1.B_B_Direction = new Vector3(-3f, 4f, 0f);
                    break;
            }
            // Scale 3 is set for every bullet in the ring.
            Enemy_Boss1.B_B_Scale = new Vector3(3.0f, 3.0f, 1.0f);
            bullet.Spawn(transform.localPosition);
        }
    }

    IEnumerator disappear()
    {
        isdying = true;
        // The ring is fired at the moment of death, from the current position, before the body is
        // hidden.
        fire();
        gameObject.renderer.enabled = false;
        gameObject.collider2D.enabled = false;
        rigidbody2D.velocity = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(0.02f);
        CameraControl.isshake = true;
        EffectMusicController.Instance.Play(E_die);
        E_Die.renderer.enabled = true;
        E_Die.Play("E_Die");
        yield return new WaitForSeconds(0.15f);
        // Integer Random.Range excludes 5, giving 0 to 4 coins.
        int number = Random.Range(0, 5);
        for (int n = 0; n < number; n++)
        {
            coin.Spawn(transform.localPosition);
        }
        GameControl.kills++;
        GameControl.score += 10;
        this.Recycle();
    }
}
