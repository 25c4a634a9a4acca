/*
 * Drives one UFO that orbits Boss_2. Each enable reparents it under the Boss_2 object, resets its
 * health to 12 and subscribes to the game events. While enable is true, Update circles
 * Enemy_Boss2.Boss2_P, fires a bullet every 4 to 6 seconds and starts disappear once health is
 * gone. Trigger hits lower health and flash the UFO red. disappear plays the explosion, fades the
 * UFO out, then adds a kill and 15 points before recycling it.
 */
using UnityEngine;
using System.Collections;

public class Enemy_UFO : MonoBehaviour
{
    float E_life;                                                                                           //UFO的生命
    public E_Bullet bullet;                                                                                 //子彈
    /// <summary>
    /// Time.time at which the next shot is allowed. It starts at 0, so a UFO fires on its first
    /// running frame, and OnEnable does not reset it.
    /// </summary>
    float fire_N;                                                                                           //用以射擊時間計算
    public tk2dSpriteAnimator U_Die;                                                                        //死亡時的爆炸
    /// <summary>
    /// Cleared by GameOver. It gates orbiting, firing and the death check, but not the recolor
    /// check at the end of Update.
    /// </summary>
    bool enable;                                                                                            //判斷遊戲是否進行
    public AudioClip E_behit;                                                                               //宣告被打到聲效
    public AudioClip E_die;                                                                                 //宣告敵人死亡聲效

    void Start()
    {
        // Made once in Start, not on each enable. Update spawns every shot from it.
        bullet.CreatePool();                                                                                //子彈
    }

    void OnEnable()                                                                                         //開啟時執行
    {
        U_Die.renderer.enabled = false;                                                                     //關閉爆炸渲染器
        // Switches back on the collider that disappear turned off.
        collider2D.enabled = true;
        enable = true;                                                                                      //判斷遊戲是否進行
        GameEventManager.GameRestart += GameRestart;                                                        //重新開始遊戲當執行GameRestart()
        // Opaque white undoes both a red hit flash and the fade to alpha 0 left by a previous
        // death.
        renderer.material.color = new Color(1, 1, 1, 1);                                                    //將材質還原
        GameEventManager.GameOver += GameOver;                                                              //當遊戲GameOver時執行
        // With Shop.B_power 4, hits at 12 and at 8 flash. The third hit fails 4 > 4, leaves 0, and
        // Update starts disappear.
        E_life = 12;                                                                                        //UFO生命值
        PlayerControl.E_amount++;                                                                           //敵人數量加1
        // Runs on every enable. If no active object named Boss_2 exists, Find returns null and
        // reading transform throws.
        transform.parent = GameObject.Find("Boss_2").transform;                             //將UFO設置為Boss2的子物件
    }

    void GameRestart()                                                                                      //遊戲重新開始時執行
    {
        this.Recycle();                                                                                     //UFO自己的回收自己
    }

    void OnDisable()                                                                                        //關閉時執行
    {
        GameEventManager.GameRestart -= GameRestart;                                                        //關閉GameRestart()
        GameEventManager.GameOver -= GameOver;                                                              //關閉GameOver()
        PlayerControl.E_amount--;                                                                           //敵人數量減1
    }

    void GameOver()                                                                                         //遊戲結束
    {
        // Only clears enable. The UFO stops orbiting and firing, but a disappear already running
        // is not stopped and still scores and recycles.
        enable = false;                                                                                     //遊戲邏輯判斷式
    }

    void Update()
    {
        if (enable == true)                                                                                 //當遊戲進行時
        {
            if (E_life > 0)                                                                                 //當UFO生命不為0時
            {
                // Orbits Boss2_P about the z axis at 90 degrees per second, one full turn every 4
                // seconds. RotateAround also turns the UFO itself by the same angle.
                transform.RotateAround(Enemy_Boss2.Boss2_P, Vector3.forward, 90 * Time.deltaTime);          //UFO環繞著Boss2
                // Turning back by the same angle each frame cancels that spin, so the UFO's
                // orientation stays fixed while its position circles.
                transform.Rotate(0, 0, -90 * Time.deltaTime);                                               //並且不改變相對位置
            }
            // Firing does not check E_life. A UFO keeps shooting during its 0.5 s death fade, when
            // E_life has been set to 100.
            if (Time.time > fire_N)
            {
                fire_N = Time.time + Random.Range(4f, 6f);
                // Spawns at the world position. localPosition would be relative to the Boss_2
                // parent here.
                bullet.Spawn(transform.position);                                                           //發射子彈
            }

            if (E_life <= 0)                                                                                //生命為0時
            {
                // disappear raises E_life to 100 before its first yield, which lifts this
                // condition in the same frame and stops the coroutine from starting twice.
                StartCoroutine("disappear");                                                                //執行死亡動詞
            }
        }
        // This check runs even when enable is false. Whenever the green channel is not 1, as
        // during the red flash, it schedules recolor 0.15 s later to restore white.
        if(gameObject.renderer.material.color.g != 1)                                                       //當UFO受到傷害時執行
        {
            Invoke("recolor", 0.15f);                                                                       //被打到0.15秒後執行recolor()
        }
    }

    /// <summary>
    /// There are no blood effects for the UFO. A non-lethal hit plays the sound and flashes red,
    /// and recolor is scheduled to reset the colour once the 0.15 s flash ends.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)                                                                 //觸發
    {
        if (other.gameObject.tag == "P_Bullet")                                                             //當子彈打到時
        {
            other.Recycle();                                                                                //子彈回收
            if (E_life > Shop.B_power)
            {
                EffectMusicController.Instance.Play(E_behit);                                               //被打到聲音
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);                           //子彈打到時敵人顏色變為閃紅
                Invoke("recolor", 0.15f);                                                                   //被打到0.15秒後執行recolor()
            }
            E_life -= Shop.B_power;                                                                         //生命減少
        }
        if (other.gameObject.tag == "D_Bullet")                                                             //當德國子彈打到時
        {
            other.Recycle();                                                                                //子彈回收
            if (E_life > 1)
            {
                EffectMusicController.Instance.Play(E_behit);                                               //被打到聲音
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);                           //子彈打到時敵人顏色變為閃紅
                Invoke("recolor", 0.15f);                                                                   //被打到0.15秒後執行recolor()
            }
            E_life -= 1;                                                                                    //生命減少
        }
        if (other.gameObject.tag == "P_Bomb")                                                               //當全螢幕炸彈爆炸時
        {
            // At full health a bomb flashes the UFO and leaves 5. A second bomb fails 5 > 7 and
            // takes it to -2.
            if (E_life > 7)
            {
                EffectMusicController.Instance.Play(E_behit);                                               //被打到聲音
                iTween.ColorFrom(gameObject, new Color32(255, 0, 0, 255), 0.15f);                           //子彈打到時敵人顏色變為閃紅
                Invoke("recolor", 0.15f);                                                                   //被打到0.15秒後執行recolor()
            }
            E_life -= 7;                                                                                    //生命減少7
        }
    }

    void recolor()
    {
        renderer.material.color = new Color(1, 1, 1, 1);                                                    //將材質恢復原始
    }

    /// <summary>
    /// Starts with no yield, so the collider is off and E_life is raised within the frame that
    /// detected death.
    /// </summary>
    IEnumerator disappear()                                                                                 //消失動詞
    {
        EffectMusicController.Instance.Play(E_die);
        E_life = 100;                                                                                       //將UFO生命數設置為很大數(用以防止不斷程式死亡動詞)
        collider2D.enabled = false;                                                                         //關閉UFO碰撞
        U_Die.renderer.material.color = new Color(1, 1, 1, 1);                                              //爆炸材質恢復原始
        U_Die.renderer.enabled = true;                                                                      //爆炸圖形渲染器開啟
        U_Die.Play("B_Die");                                                                                //開始爆炸
        CameraControl.isshake = true;                                                                       //開啟場景震動
        // The fade runs for 0.5 s, the same as the wait below, so the UFO reaches alpha 0 as
        // Recycle is called. OnEnable restores its colour on reuse.
        iTween.FadeTo(gameObject, 0, 0.5f);                                                                 //透明化效果
        yield return new WaitForSeconds(0.5f);                                                              //等待0.5秒
        GameControl.kills++;                                                                                //擊殺數加1
        // A UFO is worth 15 points, added after the 0.5 s wait.
        GameControl.score += 15;                                                                            //遊戲分數加15
        this.Recycle();                                                                                     //UFO自己的回收自己
    }
}
