/*
 * Drives one octopus enemy. While the game runs it steers toward PlayerControl.player_P, fires an
 * E_Bullet every 3.4 seconds and loses health to three kinds of trigger hit. OnEnable resets its
 * state, subscribes to the GameEventManager events and starts the fire loop. OnDisable removes
 * those subscriptions and undoes the E_amount increment, so enabling the object again starts a
 * fresh life. Once E_life reaches zero, Update swaps the fire loop for disappear, which plays the
 * death effects, drops coins, adds a kill and 7 points, and recycles the object. GameOver freezes
 * it by stopping coroutines and clearing enable.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Octopus : MonoBehaviour
{
    public tk2dSpriteAnimator blood0;                                                                       //宣告噴血小動畫
    public tk2dSpriteAnimator blood1;                                                                       //宣告噴血大動畫
    public tk2dSpriteAnimator E_Die;                                                                        //宣告敵人死亡動畫
    public Coin coin;                                                                                       //宣告金幣
    /// <summary>
    /// Fetched in Start, not set in the inspector. OnEnable runs before Start and already starts
    /// fire, but fire first touches this field after its 3 second wait, so Start has filled it by
    /// then.
    /// </summary>
    tk2dSpriteAnimator E_Octopus;                                                                           //宣告自己的變形動畫
    public E_Bullet E_bullet;                                                                               //宣告子彈
    float E_speed;                                                                                          //自己的速度
    /// <summary>
    /// Reset to 7 on every enable. A P_Bullet hit subtracts Shop.B_power, a D_Bullet hit subtracts
    /// 1 and a P_Bomb hit subtracts 7. Update treats zero or below as death.
    /// </summary>
    float E_life;                                                                                           //自己的生命值
    /// <summary>
    /// Set in OnEnable and cleared only by GameOver. While false, Update does nothing at all, so
    /// movement, the death check and blood hiding all stop.
    /// </summary>
    bool enable;                                                                                            //判斷遊戲是否還在進行
    bool isalive;                                                                                            //運作完一次之後解除
    public AudioClip E_behit;                                                                               //宣告被打到聲效
    public AudioClip E_die;                                                                                 //宣告敵人死亡聲效

    void OnEnable()                                                                                         //開啟時執行
    {
        isalive = true;                                                                                      //運作完一次之後解除
        enable = true;                                                                                      //判斷遊戲是否還在進行
        // Subscribed here and removed in OnDisable, so an instance that is enabled and disabled
        // many times holds at most one handler per event.
        GameEventManager.GameRestart += GameRestart;                                                        //重新開始遊戲當執行GameRestart()
        // Restores opaque white, clearing any red tint still left from the hit flash of a previous
        // life.
        renderer.material.color = new Color(1, 1, 1, 1);                                                    //材質恢復原狀
        GameEventManager.GameOver += GameOver;                                                              //當遊戲結束時執行GameOver();
        // disappear turns both the renderer and the collider off. A recycled octopus needs them
        // switched back on here to be seen and hit again.
        gameObject.renderer.enabled = true;                                                                 //圖形渲染器啟用
        gameObject.collider2D.enabled = true;
        E_Die.renderer.enabled = false;                                                                     //敵人死亡動畫的圖形渲染器關閉
        // Paired with the decrement in OnDisable, so each enable and disable pair leaves
        // PlayerControl.E_amount where it started.
        PlayerControl.E_amount++;                                                                           //敵人數加1
        E_speed = 3;                                                                                        //自己的速度
        E_life = 7;                                                                                         //自己的生命值
        // Started by name so that Update can end it with StopCoroutine("fire"). Unity's string
        // overload of StopCoroutine only stops coroutines started by string.
        StartCoroutine("fire");                                                                             //啟動fire()
    }

    void GameRestart()                                                                                      //重新開始遊戲
    {
        // On restart the octopus goes to Recycle whatever its health, so no coins, kills or score
        // are awarded.
        this.Recycle();                                                                                     //敵人自己回收自己
    }

    void OnDisable()                                                                                        //關閉時執行
    {
        GameEventManager.GameRestart -= GameRestart;                                                        //關閉GameRestart()
        GameEventManager.GameOver -= GameOver;                                                              //關閉GameOver()
        PlayerControl.E_amount--;                                                                           //敵人數減1
    }

    void GameOver()                                                                                         //遊戲結束
    {
        // Stops fire. It also ends a disappear that is under way, so any steps that coroutine had
        // not yet reached, such as scoring and Recycle, do not run.
        StopAllCoroutines();                                                                                //關閉所有計時器動詞
        rigidbody2D.velocity = new Vector3(0, 0, 0);                                                        //力道設置為0
        enable = false;                                                                                     //是否玩玩遊戲
    }

    void Start()
    {
        // Pools are made in Start, which runs once per component, not in OnEnable, which runs on
        // every reuse. fire and disappear spawn from these pools.
        E_bullet.CreatePool();                                                                              //子彈
        coin.CreatePool();                                                                                  //金幣
        E_Octopus = GetComponent<tk2dSpriteAnimator>();
    }

    void Update()
    {
        if (enable == true)                                                                                 //當遊戲在進行時以下運作
        {
            // isalive stops disappear from being started again on later frames. The coroutine
            // clears isalive before its first yield, so it runs exactly once per life.
            if (E_life <= 0 && isalive == true)                                                              //當敵人死亡時以下運作
            {
                // Ending the fire chain first keeps a dying octopus from shooting during its 0.17
                // second death sequence.
                StopCoroutine("fire");                                                                      //啟動停止射擊
                StartCoroutine("disappear");                                                                //啟動disappear()
            }
            else if (E_life > 0)
            {
                // Only a living octopus steers. After death its velocity stays at the zero that
                // disappear sets.
                Enemy_Move();                                                                               //追蹤玩家
            }

            // Both blood renderers are hidden as soon as Blood0 stops, whatever state Blood1 is
            // in. The same IsPlaying test in OnTriggerEnter2D blocks new hit effects while Blood0
            // runs.
            if (blood0.IsPlaying("Blood0") == false)                                                        //沒有播放噴血動畫時以下執行
            {
                blood0.renderer.enabled = false;                                                            //關閉所有小噴血的渲染器
                blood1.renderer.enabled = false;                                                            //關閉所有大噴血的渲染器
            }
        }
    }

    /// <summary>
    /// Divides by the vector's length, which gives a unit vector in the same direction. For
    /// example, (3, 4, 0) has length 5 and becomes (0.6, 0.8, 0).
    /// </summary>
    Vector3 vector(Vector3 x)                                                                               //讓兩點的時間單位相同(為了讓2D追蹤)
    {
        x /= Mathf.Sqrt(x.x * x.x + x.y * x.y + x.z * x.z);                                                 //時間單位相同
        return x;
    }

    void Enemy_Move()                                                                                       //追蹤
    {
        // Offset from the octopus to the player in local coordinates. Its x sign picks the facing
        // and its size decides whether to move.
        Vector3 E_P = PlayerControl.player_P - transform.localPosition;                                     //追蹤(玩家座標-自己的座標)

        // Flipping the sign of localScale.x mirrors the sprite. When E_P.x is exactly 0 neither
        // branch runs and the previous facing is kept.
        if (E_P.x > 0)                                                                                      //自己變換位置以面向玩家
        { transform.localScale = new Vector3(1, 1, 1); }

        if (E_P.x < 0)
        { transform.localScale = new Vector3(-1, 1, 1); }

        // The stop zone is a square of half-width 0.5, not a circle. The else branch below is only
        // reached when |x| or |y| is at least 0.5, so vector never divides by a length under 0.5.
        if (Mathf.Abs(E_P.x) < 0.5 && Mathf.Abs(E_P.y) < 0.5)                                                 //當和玩家的相對位置過小時力道設置為0以免認為黏住不動
        {
            rigidbody2D.velocity = new Vector3(0, 0, 0);                                                    //設置力道為0
        }
        else if (Button.Skill_Time == true)                                                                 //當克虜伯技能啟動時速度為0
        {
            rigidbody2D.velocity = new Vector3(0, 0, 0);                                                    //設置力道為0
        }
        else
        {
            // Normalising before scaling gives the same speed at any distance. With E_P = (3, 4,
            // 0) and E_speed 3 the velocity is (1.8, 2.4).
            rigidbody2D.velocity = vector(E_P) * E_speed;                                                   //利用時間標準追蹤
        }
    }

    /// <summary>
    /// Every branch subtracts its damage unconditionally. The sound, red flash and blood play only
    /// when the hit leaves health above zero and Blood0 is idle, so a lethal hit shows nothing here
    /// and leaves the effects to disappear.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)                                                                 //觸發器功用triggerEnter
    {
        if (other.gameObject.tag == "P_Bullet")                                                             //當子彈打到敵人時
        {
            other.Recycle();                                                                                //子彈回收
            // Start with E_life 7 and Shop.B_power 3. The first hit flashes and leaves 4, the
            // second flashes and leaves 1. Then 1 > 3 fails, health drops to -2, and Update starts
            // the death on its next frame.
            if (E_life > Shop.B_power && blood0.IsPlaying("Blood0") == false)
            {
                EffectMusicController.Instance.Play(E_behit);                                               //被打到聲音
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);                           //子彈打到時敵人顏色變為閃紅
                blood0.renderer.enabled = true;                                                             //開啟小噴血的渲染器
                blood1.renderer.enabled = true;                                                             //開啟大噴血的渲染器
                blood0.Play("Blood0");                                                                      //播放噴血動畫
                blood1.Play("Blood1");
            }
            E_life -= Shop.B_power;                                                                         //減少的生命值
            // Resets the death animation's tint on every hit, lethal or not.
            E_Die.renderer.material.color = new Color(1, 1, 1, 1);                                          //將死亡動畫材質設置為原始狀態
        }
        if (other.gameObject.tag == "D_Bullet")                                                             //當德國大砲打到時
        {
            other.Recycle();
            // D_Bullet deals a fixed 1 point, so its effects show while health is above 1.
            if (E_life > 1 && blood0.IsPlaying("Blood0") == false)
            {
                EffectMusicController.Instance.Play(E_behit);
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);
                blood0.renderer.enabled = true;
                blood1.renderer.enabled = true;
                blood0.Play("Blood0");
                blood1.Play("Blood1");
            }
            E_life -= 1;
            E_Die.renderer.material.color = new Color(1, 1, 1, 1);
        }
        if (other.gameObject.tag == "P_Bomb")                                                               //當全螢幕炸彈爆炸時
        {
            // Health starts at 7 and only decreases, so E_life > 7 is never true. A bomb always
            // drops an octopus to zero or below without hit effects. Unlike the bullet branches,
            // the bomb collider is not recycled.
            if (E_life > 7 && blood0.IsPlaying("Blood0") == false)
            {
                EffectMusicController.Instance.Play(E_behit);
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);
                blood0.renderer.enabled = true;
                blood1.renderer.enabled = true;
                blood0.Play("Blood0");
                blood1.Play("Blood1");
            }
            E_life -= 7;
            E_Die.renderer.material.color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Each pass waits 3 s, plays the firing animation, waits 0.4 s more and spawns one bullet, so
    /// shots come 3.4 s apart. The pass then starts a fresh copy by name instead of looping, which
    /// keeps the chain stoppable through StopCoroutine("fire").
    /// </summary>
    IEnumerator fire()                                                                                      //射擊動詞
    {
        yield return new WaitForSeconds(3);                                                                 //等待3秒
        E_Octopus.Play("Octopus_Fire");                                                                     //播放射擊動畫
        yield return new WaitForSeconds(0.4f);                                                              //等待0.4秒
        E_bullet.Spawn(transform.localPosition);                                                            //出現子彈
        StartCoroutine("fire");                                                                             //啟動射擊，形成無限循環
    }

    IEnumerator disappear()                                                                                 //消失動詞
    {
        // Cleared before the first yield, within the frame that detected death.
        isalive = false;                                                                                     //運作完一次之後解除
        rigidbody2D.velocity = new Vector3(0, 0, 0);                                                        //將力道設為0
        // Hiding the sprite and disabling the collider before any wait means no further trigger
        // hits land during the death sequence.
        gameObject.renderer.enabled = false;                                                                //圖型渲染器關閉
        gameObject.collider2D.enabled = false;
        yield return new WaitForSeconds(0.02f);                                                             //等待0.02秒
        EffectMusicController.Instance.Play(E_die);
        E_Die.renderer.enabled = true;                                                                      //敵人死亡動畫的圖形渲染器開啟
        E_Die.Play("E_Die");                                                                                //播放敵人死亡動畫
        CameraControl.isshake = true;                                                                       //開啟場景震動
        yield return new WaitForSeconds(0.15f);                                                             //等待0.15秒
        // The int overload of Random.Range excludes its upper bound, so 0 to 4 coins drop.
        int number = Random.Range(0, 5);                                                                    //產生0~4的亂數
        for (int n = 0; n < number; n++)                                                                    //for迴圈用以掉落0~4的金幣
        { coin.Spawn(transform.localPosition); }
        GameControl.kills++;                                                                                //擊殺數加1
        GameControl.score += 7;                                                                             //遊戲分數加7
        // A later OnEnable restores health, visibility and the fire loop for the next life.
        this.Recycle();                                                                                     //敵人自己的回收自己
    }
}
