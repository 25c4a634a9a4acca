/*
 * Drives one shark enemy that comes in two randomly chosen variants. On each enable it rolls
 * E_style, and EnemyStyle sets the sprite, speed, health and spray placement from that roll. While
 * enable is true, Update steers the shark toward the player. When health falls to zero or below,
 * Update starts disappear, which plays the death effects, drops coins, adds a kill and scores 3 or
 * 5 points depending on the sprite chosen. Trigger hits from bullets and bombs lower health, and
 * OnEnable and OnDisable pair the event subscriptions and the E_amount count. The shark never
 * shoots.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Shark : MonoBehaviour
{
    public tk2dSpriteAnimator blood0;                                                                       //宣告噴血小動畫
    public tk2dSpriteAnimator blood1;                                                                       //宣告噴血大動畫
    public tk2dSpriteAnimator E_Die;                                                                        //宣告敵人死亡動畫
    /// <summary>
    /// Written by EnemyStyle and read back by disappear to decide the score.
    /// </summary>
    tk2dSprite E_ID;                                                                                        //宣告自己的2Dsprite
    public Coin coin;                                                                                       //宣告金幣
    /// <summary>
    /// Moved and scaled by EnemyStyle to fit whichever variant was rolled.
    /// </summary>
    public GameObject spary;                                                                                //噴水物件
    float E_speed;                                                                                          //敵人的速度
    /// <summary>
    /// Rolled in OnEnable as 0 to 3. A roll of 0 picks sprite 1 with speed 4 and health 5. Rolls 1
    /// to 3 pick sprite 0 with speed 6 and health 3, a 1 in 4 against 3 in 4 split.
    /// </summary>
    int E_style;                                                                                            //亂數產生
    /// <summary>
    /// Set to 3 or 5 by EnemyStyle, lowered by trigger hits, and read by Update as dead once at or
    /// below zero.
    /// </summary>
    float E_life;                                                                                           //敵人的生命
    /// <summary>
    /// Set in OnEnable and cleared only by GameOver. While false, Update skips movement, the death
    /// check and blood hiding.
    /// </summary>
    bool enable;                                                                                            //是否要進行動作
    bool isalive;                                                                                            //運作完一次之後解除
    public AudioClip E_behit;                                                                               //宣告被打到聲效
    public AudioClip E_die;                                                                                 //宣告敵人死亡聲效

    void Awake()
    {
        // Must be fetched in Awake. OnEnable runs before Start and calls EnemyStyle, which writes
        // spriteId through this field.
        E_ID = GetComponent<tk2dSprite>();
    }

    void OnEnable()                                                                                         //開啟時執行
    {
        isalive = true;                                                                                      //運作完一次之後解除
        enable = true;                                                                                      //判斷遊戲是否還在進行
        GameEventManager.GameRestart += GameRestart;                                                        //重新開始遊戲當執行GameRestart()
        // Restores opaque white, clearing any red tint left by a hit flash in a previous life.
        renderer.material.color = new Color(1, 1, 1, 1);                                                    //將材質還原
        GameEventManager.GameOver += GameOver;                                                              //當GameOver被啟動時也啟動GameOver()
        gameObject.renderer.enabled = true;                                                                 //圖形渲染器啟用
        // disappear switches off the renderer and the collider, so they are switched back on here
        // for the shark to be seen and hit again.
        gameObject.collider2D.enabled = true;
        E_Die.renderer.enabled = false;                                                                     //敵人死亡動畫的圖形渲染器關閉
        // Paired with the decrement in OnDisable, so each enable and disable pair leaves
        // PlayerControl.E_amount unchanged.
        PlayerControl.E_amount++;                                                                           //敵人數加1
        // The int overload of Random.Range excludes 4, giving 0 to 3. E_style must be set before
        // EnemyStyle reads it on the next line.
        E_style = Random.Range(0, 4);                                                                       //亂數產生
        EnemyStyle();                                                                                       //敵人運作
    }

    void GameRestart()                                                                                      //重新開始遊戲中執行
    {
        enabled = true;                                                                                     //此腳本啟用
        // On restart the shark goes to Recycle whatever its health, so no coins, kills or score
        // are awarded.
        this.Recycle();                                                                                     //敵人自己回收自己
    }

    void OnDisable()                                                                                        //關閉時執行
    {
        // Removing both handlers here matches the subscriptions in OnEnable, so reuse never stacks
        // duplicate handlers.
        GameEventManager.GameRestart -= GameRestart;                                                        //關閉重啟
        GameEventManager.GameOver -= GameOver;                                                              //關閉結束
        PlayerControl.E_amount--;                                                                           //敵人數減1
    }

    /// <summary>
    /// Only stops motion and clears enable. No coroutine is stopped, so a disappear already running
    /// still drops coins, scores and calls Recycle.
    /// </summary>
    void GameOver()                                                                                         //遊戲結束
    {
        rigidbody2D.velocity = new Vector3(0, 0, 0);                                                        //設置力道為0
        enable = false;                                                                                     //設置遊戲不進行
    }

    void Start()
    {
        // The coin pool is created once in Start, not on each enable. disappear spawns from it.
        coin.CreatePool();                                                                                  //金幣
    }

    void Update()
    {
        if (enable == true)                                                                                 //當遊戲還在進行時以下作用
        {
            if (gameObject.activeSelf == false)                                                             //物體未開啟
            { GameEventManager.GameRestart -= GameRestart; }                                                //關閉GameRestart()

            // isalive is cleared synchronously inside disappear, so the coroutine is started only
            // once per life.
            if (E_life <= 0 && isalive == true)                                                              //如果生命已經為0
            {
                // Sharks have no fire loop, so nothing needs stopping before the death sequence
                // begins.
                StartCoroutine("disappear");                                                                //啟動disappear()
            }
            else if (E_life > 0)
            {
                // Only a living shark steers. After death its velocity stays at the zero that
                // disappear sets.
                Enemy_Move();                                                                               //敵人追蹤
            }

            // Both blood renderers are hidden once Blood0 stops. The same IsPlaying test in
            // OnTriggerEnter2D keeps new hit effects from restarting the blood while it runs.
            if (blood0.IsPlaying("Blood0") == false)                                                        //噴血沒有在噴時用以關閉噴血
            {
                blood0.renderer.enabled = false;                                                            //關閉小噴血圖形渲染器
                blood1.renderer.enabled = false;                                                            //關閉大噴血圖形渲染器
            }
        }
    }

    /// <summary>
    /// E_style is always 0 to 3, so exactly one of the two tests passes. Each enable therefore
    /// fully resets sprite, speed, health and spray. E_style 2 gives sprite 0, speed 6 and health
    /// 3. E_style 0 gives sprite 1, speed 4 and health 5.
    /// </summary>
    void EnemyStyle()                                                                                       //設定敵人樣式
    {
        if (E_style > 0)                                                                                    //如果亂數大於0，亦即第一隻
        {
            // disappear scores by this spriteId, so the IDs set in the two branches must stay in
            // step with the score checks there.
            E_ID.spriteId = 0;                                                                              //啟用精靈第1張圖
            E_speed = 6;                                                                                    //將敵人速度設為6
            E_life = 3;                                                                                     //敵人具有3點生命點數
            // The spray offset and scale are fixed pairs per variant. Changing one variant's
            // sprite means updating both of its spray values.
            spary.transform.localPosition = new Vector3(-0.4080048f, -0.634346f, 0.001f);                   //噴水物件設置於敵人位置
            spary.transform.localScale = new Vector3(1.02f, 1.77f, 1f);                                     //噴水物件設置為敵人大小
        }
        if (E_style == 0)                                                                                   //如果亂數為0
        {
            // The slower variant trades speed for health: 4 against 6, and 5 health against 3.
            E_ID.spriteId = 1;                                                                              //啟用精靈第2張
            E_speed = 4;                                                                                    //敵人的速度設為4
            E_life = 5;                                                                                     //敵人生命設置為5
            spary.transform.localPosition = new Vector3(-0.6598153f, -1.104548f, 0.001f);                   //噴水物件設置於敵人位置
            spary.transform.localScale = new Vector3(1.69f, 1.96f, 1f);                                     //噴水物件設置為敵人大小
        }
    }

    /// <summary>
    /// Divides by the vector's length, which gives a unit vector in the same direction. For
    /// example, (0, -2, 0) becomes (0, -1, 0).
    /// </summary>
    Vector3 vector(Vector3 x)                                                                               //讓兩點的時間單位相同(為了讓2D追蹤)
    {
        x /= Mathf.Sqrt(x.x * x.x + x.y * x.y + x.z * x.z);                                                 //時間單位相同
        return x;
    }

    void Enemy_Move()                                                                                       //追蹤
    {
        // Offset from the shark to the player in local coordinates. Its x sign picks the facing
        // and its size decides whether to move.
        Vector3 E_P = PlayerControl.player_P - transform.localPosition;                                     //追蹤(玩家座標-自己的座標)

        // Flipping the sign of localScale.x mirrors the sprite. When E_P.x is exactly 0 the
        // previous facing is kept.
        if (E_P.x > 0)                                                                                      //自己變換位置
        { transform.localScale = new Vector3(1, 1, 1); }

        if (E_P.x < 0)
        { transform.localScale = new Vector3(-1, 1, 1); }

        // The stop zone is a square of half-width 0.5. The else branch is only reached when |x| or
        // |y| is at least 0.5, so vector never divides by a length below 0.5.
        if (Mathf.Abs(E_P.x) < 0.5 && Mathf.Abs(E_P.y) < 0.5)                                                 //當和玩家的相對位置過小時力道設置為0以免認為黏住不動
        {
            rigidbody2D.velocity = new Vector3(0, 0, 0);                                                    //設置力道為0
        }
        else if(Button.Skill_Time == true)                                                                  //當克虜伯技能啟動時速度為0
        {
            rigidbody2D.velocity = new Vector3(0, 0, 0);                                                    //設置力道為0
        }
        else
        {
            // Normalising before scaling gives a fixed speed at any distance. With E_P = (6, 8, 0)
            // the fast variant moves at (3.6, 4.8) and the slow one at (2.4, 3.2).
            rigidbody2D.velocity = vector(E_P) * E_speed;                                                   //利用時間標準追蹤
        }
    }

    /// <summary>
    /// A collider carries one tag, so at most one branch runs per contact. Damage is always
    /// applied. Sound, flash and blood play only when the hit leaves health above zero and Blood0
    /// is idle.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)                                                                 //觸發器功用triggerEnter也就是當碰撞到物件時執行指令
    {
        if (other.gameObject.tag == "P_Bullet")                                                             //當子彈打到敵人
        {
            other.Recycle();                                                                                //子彈回收
            // Take the fast variant with 3 health and Shop.B_power 1. Hits at 3 and at 2 flash. At
            // 1, 1 > 1 fails, health becomes 0, and Update treats that as death.
            if (E_life > Shop.B_power && blood0.IsPlaying("Blood0") == false)
            {
                EffectMusicController.Instance.Play(E_behit);                                               //被打到的聲音
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);                           //被打到時敵人變紅0.15秒
                blood0.renderer.enabled = true;                                                             //小噴血渲染器啟用
                blood1.renderer.enabled = true;                                                             //大噴血渲染器啟用
                blood0.Play("Blood0");                                                                      //播放小噴血動畫
                blood1.Play("Blood1");                                                                      //播放大噴血動畫
            }
            // Damage counts even when the effects were skipped because Blood0 was still playing,
            // so rapid hits all register.
            E_life -= Shop.B_power;                                                                         //減少生命
            E_Die.renderer.material.color = new Color(1, 1, 1, 1);                                          //將敵人死亡效果設置為原始狀態
        }
        if (other.gameObject.tag == "D_Bullet")                                                             //當德國大砲打到時
        {
            other.Recycle();                                                                                //德國大砲用子彈回收
            // Each D_Bullet takes exactly 1 point. The 5-health variant shows effects on its first
            // four hits and reaches 0 on the fifth.
            if (E_life > 1 && blood0.IsPlaying("Blood0") == false)                                          //前提設置正確
            {
                EffectMusicController.Instance.Play(E_behit);                                               //被打到聲效
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);                           //被打到時敵人變紅0.15秒
                blood0.renderer.enabled = true;                                                             //小噴血渲染器啟用
                blood1.renderer.enabled = true;                                                             //大噴血渲染器啟用
                blood0.Play("Blood0");                                                                      //播放小噴血動畫
                blood1.Play("Blood1");                                                                      //播放大噴血動畫
            }
            E_life -= 1;                                                                                    //減少一點生命
            E_Die.renderer.material.color = new Color(1, 1, 1, 1);                                          //將敵人死亡效果設置為原始狀態
        }
        if (other.gameObject.tag == "P_Bomb")                                                               //當全螢幕炸彈炸到時
        {
            // Neither variant starts above 5 health, so this test never passes. A bomb always
            // takes a shark to zero or below with no hit effects, and the bomb collider is not
            // recycled.
            if (E_life > 7 && blood0.IsPlaying("Blood0") == false)                                          //設置滿足
            {
                EffectMusicController.Instance.Play(E_behit);                                               //被打到音效
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);                           //被打到時敵人變紅0.15秒
                blood0.renderer.enabled = true;                                                             //小噴血渲染器啟用
                blood1.renderer.enabled = true;                                                             //大噴血渲染器啟用
                blood0.Play("Blood0");                                                                      //播放小噴血動畫
                blood1.Play("Blood1");                                                                      //播放大噴血動畫
            }
            E_life -= 7;                                                                                    //能減少7點生命
            E_Die.renderer.material.color = new Color(1, 1, 1, 1);                                          //將敵人死亡效果設置為原始狀態
        }
    }

    /// <summary>
    /// Clears isalive and hides the sprite and collider before the first yield, so the death is
    /// detected only once and no hits land during the 0.17 s sequence.
    /// </summary>
    IEnumerator disappear()                                                                                 //消失動詞
    {
        isalive = false;                                                                                     //運作完一次之後解除
        gameObject.renderer.enabled = false;                                                                //圖形渲染器關閉
        gameObject.collider2D.enabled = false;
        rigidbody2D.velocity = new Vector3(0, 0, 0);                                                        //將速度歸0
        yield return new WaitForSeconds(0.02f);                                                             //等待0.02秒
        EffectMusicController.Instance.Play(E_die);
        // Only raises CameraControl.isshake. Reading and resetting that flag is left to
        // CameraControl.
        CameraControl.isshake = true;                                                                       //場景震動啟用
        E_Die.renderer.enabled = true;                                                                      //敵人死亡動畫的圖形渲染器啟用
        E_Die.Play("E_Die");                                                                                //播放敵人死亡動畫
        yield return new WaitForSeconds(0.15f);                                                             //等待0.15秒
        // The int overload of Random.Range excludes 5, so 0 to 4 coins drop.
        int number = Random.Range(0, 5);                                                                    //產生亂數0到4
        for (int n = 0; n < number; n++)                                                                    //用以掉落0到4個金幣
        { coin.Spawn(transform.localPosition); }
        GameControl.kills++;                                                                                //打死敵人加1
        // The score follows the sprite set in EnemyStyle. Sprite 0, the 3-health variant, gives 3
        // points. Sprite 1, the 5-health variant, gives 5. Any other ID would add nothing.
        if (E_ID.spriteId == 0)                                                                             //當敵人是第一隻時加3
        {
            GameControl.score += 3;
        }
        if (E_ID.spriteId == 1)                                                                             //當敵人是第二隻時加5
        {
            GameControl.score += 5;
        }
        // A later OnEnable rolls a new variant and restores health and visibility for the next
        // life.
        this.Recycle();                                                                                     //敵人啟動回收自己
    }
}
