/*
 * Drives one tortoise enemy, scaled by 5. It chases the player, fires an E_Bullet after each
 * random wait of 1 to 3 seconds, and takes damage from P_Bullet, D_Bullet and P_Bomb triggers.
 * OnEnable resets health and speed to 5, restores visibility, subscribes to GameRestart and
 * GameOver, and starts the fire loop. OnDisable reverses the subscriptions and the E_amount count.
 * Once health reaches zero, Update stops fire and starts disappear, which awards a kill and 5
 * points, drops no coins and recycles the object.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Tortoise : MonoBehaviour
{
    public tk2dSpriteAnimator blood0;                                                                       //宣告噴血小動畫
    public tk2dSpriteAnimator blood1;                                                                       //宣告噴血大動畫
    public tk2dSpriteAnimator E_Die;                                                                        //宣告敵人死亡動畫
    /// <summary>
    /// Pooled once in Start. fire spawns every bullet from this pool.
    /// </summary>
    public E_Bullet E_bullet;                                                                               //宣告子彈
    float E_speed;                                                                                          //自己的速度
    /// <summary>
    /// Reset to 5 on each enable and lowered by trigger hits. Update reads zero or below as death.
    /// </summary>
    float E_life;                                                                                           //自己生命值
    /// <summary>
    /// Set in OnEnable and cleared only by GameOver. While false, Update skips movement, the death
    /// check and blood hiding.
    /// </summary>
    bool enable;                                                                                            //判斷遊戲是否繼續
    bool isalive;                                                                                            //運作完一次之後解除
    public AudioClip E_behit;                                                                               //宣告被打到聲效
    public AudioClip E_die;                                                                                 //宣告敵人死亡聲效

    void OnEnable()                                                                                         //開啟時執行
    {
        isalive = true;                                                                                      //運作完一次之後解除
        enable = true;                                                                                      //判斷遊戲是否繼續
        GameEventManager.GameRestart += GameRestart;                                                        //重新開始遊戲當執行GameRestart()
        // Restores opaque white, clearing any red tint left by a previous hit flash.
        renderer.material.color = new Color(1, 1, 1, 1);                                                    //將材質設置為原始
        GameEventManager.GameOver += GameOver;                                                              //當GameOver()被啟動時也啟動GameOver();
        // disappear turns the renderer and collider off, so they are turned back on here for a
        // reused tortoise to be seen and hit.
        gameObject.renderer.enabled = true;                                                                 //圖形渲染器啟用
        gameObject.collider2D.enabled = true;
        E_Die.renderer.enabled = false;                                                                     //敵人死亡動畫的圖形渲染器關閉
        // Paired with the decrement in OnDisable, so each enable and disable pair leaves
        // PlayerControl.E_amount unchanged.
        PlayerControl.E_amount++;                                                                           //敵人數加1
        E_speed = 5;                                                                                        //速度為5
        E_life = 5;                                                                                         //生命為5
        // Started by name so that Update can end it with StopCoroutine("fire"), which only stops
        // string-started coroutines.
        StartCoroutine("fire");                                                                             //啟動fire()
    }

    void GameRestart()                                                                                      //在遊戲重新開始時執行
    {
        // On restart the tortoise goes to Recycle whatever its health, with no kill or score
        // awarded.
        this.Recycle();                                                                                     //敵人自己的回收自己
    }

    void OnDisable()                                                                                        //在關閉時執行
    {
        GameEventManager.GameRestart -= GameRestart;                                                        //關閉GameRestart()
        GameEventManager.GameOver -= GameOver;                                                              //關閉GameOver()
        PlayerControl.E_amount--;                                                                           //敵人數減1
    }

    void GameOver()                                                                                         //遊戲結束
    {
        // Stops fire. It also ends a disappear under way, so scoring and Recycle are skipped if
        // that coroutine had not reached them.
        StopAllCoroutines();                                                                                //關閉所有move的動詞
        rigidbody2D.velocity = new Vector3(0, 0, 0);                                                        //將速度歸0
        enable = false;                                                                                     //遊戲不進行
    }

    void Start()
    {
        // Made in Start, which runs once per component, not in OnEnable, which runs on each reuse.
        E_bullet.CreatePool();                                                                              //子彈
    }

    void Update()
    {
        if (enable == true)                                                                                 //當遊戲繼續時以下運作
        {
            // disappear clears isalive before its first yield, which keeps it to a single run.
            if (E_life <= 0 && isalive == true)                                                              //當敵人死亡時以下運作
            {
                // Ending the fire chain first keeps a dying tortoise from shooting during its
                // death sequence.
                StopCoroutine("fire");                                                                      //停止射擊
                StartCoroutine("disappear");                                                                //啟動disappear()
            }
            else if (E_life > 0)
            {
                // Only a living tortoise steers. After death its velocity stays at the zero set in
                // disappear.
                Enemy_Move();                                                                               //追蹤玩家
            }

            // Both blood renderers are hidden once Blood0 stops. The same test in OnTriggerEnter2D
            // blocks new effects while it plays.
            if (blood0.IsPlaying("Blood0") == false)                                                        //沒有噴血時用以關閉噴血渲染器
            {
                blood0.renderer.enabled = false;
                blood1.renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Divides by the vector's length, which gives a unit vector in the same direction. For
    /// example, (5, 0, 0) becomes (1, 0, 0).
    /// </summary>
    Vector3 vector(Vector3 x)                                                                               //讓兩點時間標準相同(為了2D追蹤)
    {
        x /= Mathf.Sqrt(x.x * x.x + x.y * x.y + x.z * x.z);                                                 //時間歸相同
        return x;
    }

    void Enemy_Move()                                                                                       //追蹤
    {
        Vector3 E_P = PlayerControl.player_P - transform.localPosition;                                     //追蹤(目標物座標-自己的座標)

        // The tortoise's scale is 5 on x and y. Facing flips only the sign of x, so both branches
        // must keep the same magnitude. When E_P.x is 0 the old facing stays.
        if (E_P.x > 0)                                                                                      //自己變化位置
        { transform.localScale = new Vector3(5, 5, 1); }

        if (E_P.x < 0)
        { transform.localScale = new Vector3(-5, 5, 1); }

        // The stop zone is a square of half-width 0.5. The else branch is only reached when |x| or
        // |y| is at least 0.5, so vector never divides by a length under 0.5.
        if (Mathf.Abs(E_P.x) < 0.5 && Mathf.Abs(E_P.y) < 0.5)                                               //當和玩家過近時時力道設置為0以免卡住無法移動
        {
            rigidbody2D.velocity = new Vector3(0, 0, 0);                                                    //設置速度為0
        }
        else if (Button.Skill_Time == true)                                                                 //克虜伯技能啟動
        {
            rigidbody2D.velocity = new Vector3(0, 0, 0);                                                    //設置力道為0
        }
        else
        {
            // Normalising before scaling gives a fixed speed at any distance. With E_P = (0, 10,
            // 0) and E_speed 5 the velocity is (0, 5).
            rigidbody2D.velocity = vector(E_P) * E_speed;                                                   //利用時間標準追蹤
        }
    }

    /// <summary>
    /// A collider carries one tag, so at most one branch runs per contact. Damage is always
    /// applied. Effects play only when the hit leaves health above zero and Blood0 is idle.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "P_Bullet")                                                             //當子彈打到敵人時
        {
            other.Recycle();                                                                                //子彈回收
            // Take Shop.B_power 2. Hits at 5 and at 3 flash, leaving 1. Then 1 > 2 fails, health
            // becomes -1, and Update starts the death.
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
            E_Die.renderer.material.color = new Color(1, 1, 1, 1);                                          //將死亡動畫材質設置為原始狀態
        }
        if (other.gameObject.tag == "D_Bullet")                                                             //當德國大炮子彈打到時
        {
            other.Recycle();                                                                                //子彈回收
            // Each D_Bullet takes exactly 1 point, so a fresh tortoise shows effects on four hits
            // and reaches 0 on the fifth.
            if (E_life > 1 && blood0.IsPlaying("Blood0") == false)
            {
                EffectMusicController.Instance.Play(E_behit);                                               //被打到聲音
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);                           //子彈打到時敵人顏色變為閃紅
                blood0.renderer.enabled = true;                                                             //開啟小噴血的渲染器
                blood1.renderer.enabled = true;                                                             //開啟大噴血的渲染器
                blood0.Play("Blood0");                                                                      //播放噴血動畫
                blood1.Play("Blood1");
            }
            E_life -= 1;                                                                                    //減少的生命值
            E_Die.renderer.material.color = new Color(1, 1, 1, 1);                                          //將死亡動畫材質設置為原始狀態
        }
        if (other.gameObject.tag == "P_Bomb")                                                               //當全螢幕炸彈爆炸時
        {
            // A tortoise never has more than 5 health, so this test never passes. A bomb always
            // drops it to zero or below without hit effects, and the bomb collider is not
            // recycled.
            if (E_life > 7 && blood0.IsPlaying("Blood0") == false)
            {
                EffectMusicController.Instance.Play(E_behit);                                               //被打到聲音
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);                           //子彈打到時敵人顏色變為閃紅
                blood0.renderer.enabled = true;                                                             //開啟小噴血的渲染器
                blood1.renderer.enabled = true;                                                             //開啟大噴血的渲染器
                blood0.Play("Blood0");                                                                      //播放噴血動畫
                blood1.Play("Blood1");
            }
            E_life -= 7;                                                                                    //減少的生命值
            E_Die.renderer.material.color = new Color(1, 1, 1, 1);                                          //將死亡動畫材質設置為原始狀態
        }
    }

    /// <summary>
    /// Each pass waits a newly rolled 1 to 3 s, spawns one bullet with no firing animation, and
    /// starts a fresh copy by name. That keeps the chain stoppable through StopCoroutine("fire").
    /// </summary>
    IEnumerator fire()                                                                                      //射擊動詞
    {
        // The float overload of Random.Range is rolled anew on every pass, so the gaps between
        // shots vary.
        yield return new WaitForSeconds(Random.Range(1f, 3f));                                              //等待為1到3秒亂數
        E_bullet.Spawn(transform.localPosition);                                                            //出現子彈
        StartCoroutine("fire");                                                                             //啟動射擊形成無限循環
    }

    /// <summary>
    /// Clears isalive and hides the sprite and collider before its first yield, so the death starts
    /// once and no further hits land during the 0.17 s sequence.
    /// </summary>
    IEnumerator disappear()                                                                                 //消失動詞
    {
        isalive = false;                                                                                     //運作完一次之後解除
        rigidbody2D.velocity = new Vector3(0, 0, 0);                                                        //將力道設為0
        gameObject.renderer.enabled = false;                                                                //靜態視覺元件關閉
        gameObject.collider2D.enabled = false;
        yield return new WaitForSeconds(0.02f);                                                             //等待0.02秒
        EffectMusicController.Instance.Play(E_die);
        E_Die.renderer.enabled = true;                                                                      //敵人死亡動畫的圖形渲染器開啟
        E_Die.Play("E_Die");                                                                                //播放敵人死亡動畫
        CameraControl.isshake = true;                                                                       //開啟場景震動
        yield return new WaitForSeconds(0.15f);                                                             //等待0.15秒
        // Tortoises drop no coins. After the effects the sequence goes straight to the kill count
        // and score.
        GameControl.kills++;                                                                                //擊殺數加1
        GameControl.score += 5;                                                                             //遊戲分數加5
        // A later OnEnable restores health, visibility and the fire loop for the next life.
        this.Recycle();                                                                                     //敵人自己回收自己
    }
}
