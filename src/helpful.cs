/*
 * Runs a paused tutorial overlay whose page is picked by the static helpID, from 1 to 6. Enabling
 * it stops game time, sets ishelp and starts the page at step n = 0. Update closes it when
 * Button.ishome is set, then calls the handler for that page, which lays out help_T and sometimes
 * the arrow for the current step and moves on one step per mouse press. The last press of a page
 * plays the click sound and deactivates the object, and OnDisable undoes the pause except on page
 * 6.
 */
using UnityEngine;

public class helpful : MonoBehaviour
{
	public tk2dSprite skills;
	/// <summary>
	/// Step within the current page; it is reset to 0 on enable and on disable so that each page
	/// starts at its first step.
	/// </summary>
	int n;
	public tk2dTextMesh help_T;
	public static int helpID=0;
	public GameObject help_back;
	public static bool ishelp;
	public GameObject arrow;
	public Enemy_Shark shark;
	public AudioClip btclick;
	void OnEnable ()
	{
		skills.gameObject.SetActive (false);
		n = 0;
		ishelp = true;
		Time.timeScale = 0;
	}
	void OnDisable()
	{
		if(helpID==6){skills.gameObject.SetActive (false);}
		arrow.renderer.enabled=false;
		n = 0;
		ishelp = false;
		// On page 6 the time scale is left as it is rather than set back to 1.
		if(helpID!=6){Time.timeScale = 1f;}


	}
	/// <summary>
	/// Update and mouse input keep working while timeScale is 0, which is what lets the clicks page
	/// through a paused game. Any helpID other than 1 to 6 runs no page.
	/// </summary>
	void Update ()
	{
		if (Button.ishome)
			gameObject.SetActive (false);
		switch (helpID) {
		case  1 :
			help_1 ();
			break;
		case  2 :
			help_2 ();
			break;
		case  3 :
			help_3 ();
			break;
		case  4 :
			help_4 ();
			break;
		case  5 :
			help_5 ();
			break;   
		case 6 :
			help_6 ();
			break;
		}  

	}
	void help_1 ()
	{
		// Page 1 resumes game time straight away, so it is shown over a running game.
		Time.timeScale = 1f;
		help_T.transform.localPosition = new Vector3 (-14.5f, 2.0f, -0.01f);
		help_T.text = "点击屏幕，移动手指控制小黄鸭移动方向";
		if (Input.GetMouseButtonDown (0)) {
			EffectMusicController.Instance.Play (btclick);
			gameObject.SetActive (false);
		}       
	}

	void help_2 ()
	{
		help_T.transform.localPosition = new Vector3 (-14.5f, 2.0f, -0.01f);
		help_T.text = "尽可能的躲避敌人和子弹，\n可以通过购买和击杀boss来增加生命值";
		if (Input.GetMouseButtonDown (0)) {
			EffectMusicController.Instance.Play (btclick);
			// As the page closes, spawns three sharks ahead of the player at offsets (25, 10),
			// (30, 0) and (25, -15).
			shark.Spawn (new Vector3 (PlayerControl.player_P.x + 25, PlayerControl.player_P.y + 10, 0));
			shark.Spawn (new Vector3 (PlayerControl.player_P.x + 30, PlayerControl.player_P.y, 0));
			shark.Spawn (new Vector3 (PlayerControl.player_P.x + 25, PlayerControl.player_P.y - 15, 0));
			gameObject.SetActive (false);
		}       
	}

	void help_3 ()
	{
		help_T.transform.localPosition = new Vector3 (-14.5f, 2.0f, -0.01f);
		help_T.text = "敌人会随机掉落游戏币，记得要尽快收集！";   
		if (Input.GetMouseButtonDown (0)) {
			EffectMusicController.Instance.Play (btclick);
			gameObject.SetActive (false);
		}   
	}

	void help_4 ()
	{
		// Three steps, 0 to 2, with the arrow shown from step 1 on. A press shows the layout of
		// the next step from the following frame.
		if (n == 0) {
			help_T.transform.localPosition = new Vector3 (-11.62f, -0.1f, -0.01f);
			help_T.text = "当敌人过多时，\n可以利用技能来给自己减少压力";				               
		}
		if (n == 1) {
			arrow.transform.eulerAngles = new Vector3 (0, 0, 30.6f);
			arrow.transform.localScale = new Vector3 (6.23f, 5.86f, 1);
			arrow.transform.localPosition = new Vector3 (-0.23f, -5.1f, -0.01f);
			arrow.renderer.enabled = true;
			help_T.transform.localPosition = new Vector3 (-11.62f, -2.32f, -0.01f);
			help_T.text = "时间冷却状态下，\n敌人不会移动也不会攻击，\n但也不要尝试去靠近它们！";	
		}
		if (n == 2) {
			arrow.transform.eulerAngles = new Vector3 (0, 0, 15.38f);
			arrow.transform.localScale = new Vector3 (6.23f, 4.86f, 1);
			arrow.transform.localPosition = new Vector3 (4.75f, -5.1f, -0.01f);
			arrow.renderer.enabled = true;
			help_T.transform.localPosition = new Vector3 (-8, -2.32f, -0.01f);
			help_T.text = "炸弹有着不俗的伤害，\n但需要几秒准备时间";	
		}
		// Presses before the last one only advance n; the click sound plays only on the press that
		// closes the page.
		if (Input.GetMouseButtonDown (0)) {
			if (n < 2) {
					n++;	
			} else {
				EffectMusicController.Instance.Play (btclick);
				gameObject.SetActive (false);
			}
		}     
	}
	void help_5 ()
	{
		// Four steps, 0 to 3; the arrow is enabled at step 0 and stays on while only its angle,
		// scale and position change.
		if (n == 0) {
			help_T.transform.localPosition = new Vector3 (-14.8f, -3.25f, -0.01f);
			help_T.text = "进度条会根据杀敌数来增加，\n击败boss便会进入下一关";
			arrow.transform.eulerAngles = new Vector3 (0, 0, 144.36f);
			arrow.transform.localScale = new Vector3 (6.23f, 5.6f, 1);
			arrow.transform.localPosition = new Vector3 (-8.48f, -5.39f, -0.01f);
			arrow.renderer.enabled = true;
		}
		if (n == 1) {
			help_T.transform.localPosition = new Vector3 (-8.1f, 0.75f, -0.01f);
			help_T.text = "当游戏币到达一定数量，\n便可点击购物车进行升级！";
			arrow.transform.eulerAngles = new Vector3 (0, 0, -58.42f);
			arrow.transform.localScale = new Vector3 (6.23f, 4.6f, 1);
			arrow.transform.localPosition = new Vector3 (11.22f, 4.93f, -0.01f);
		}
		if (n == 2) {
			help_T.transform.localPosition = new Vector3 (-8.1f, 0.75f, -0.01f);
			help_T.text = "钻石币由boss掉落，\n可以积攒起来换取更多的金币！";	
			arrow.transform.eulerAngles = new Vector3 (0, 0, -67.52f);
			arrow.transform.localScale = new Vector3 (6.23f, 4.6f, 1);
			arrow.transform.localPosition = new Vector3 (11.64f, 3.8f, -0.01f);
		}
		if (n == 3) {
			help_T.transform.localPosition = new Vector3 (5.98f, -4.5f, -0.01f);
			help_T.text = "点击购物车";	
			arrow.transform.eulerAngles = new Vector3 (0, 0, -126.88f);
			arrow.transform.localScale = new Vector3 (6.23f, 3.57f, 1);
			arrow.transform.localPosition = new Vector3 (13.04f, -5.57f, -0.01f);
		} 
		if (Input.GetMouseButtonDown (0)) {
			if (n < 3) {
				n++;	
			} else {
				EffectMusicController.Instance.Play (btclick);
				gameObject.SetActive (false);
			}
		}  
	}

	void help_6 ()
	{
		// Nine steps: steps 0 to 7 each show the icon of one upgrade by sprite id along with its
		// text, and step 8 hides the icon for a closing line.
		if (n == 0) {
			skills.spriteId = 6;
			skills.gameObject.SetActive (true);
			help_T.transform.localPosition = new Vector3 (-4.43f, -0.89f, -0.01f);
			help_T.text = "升级攻击力，\n会增加伤害和子弹大小";
		}
		if (n == 1) {
			skills.spriteId = 4;
			help_T.transform.localPosition = new Vector3 (-4.43f, -0.89f, -0.01f);
			help_T.text = "升级移速，\n可以增加移动速度";	
		}
		if (n == 2) {
			skills.spriteId = 9;
			help_T.transform.localPosition = new Vector3 (-4.43f, -0.89f, -0.01f);
			help_T.text = "升级攻速，\n可以增加攻击速度";
		}
		if (n == 3) {
			skills.spriteId = 5;
			help_T.transform.localPosition = new Vector3 (-4.43f, -0.89f, -0.01f);
			help_T.text = "升级引力，\n可以增加吸收游戏币的范围";	             
		}
		if (n == 4) {
			skills.spriteId = 7;
			help_T.transform.localPosition = new Vector3 (-4.43f, -0.89f, -0.01f);
			help_T.text = "钻石币不会消失，\n可以换取金币";
		}
		if (n == 5) {
			skills.spriteId = 8;
			help_T.transform.localPosition = new Vector3 (-4.43f, -0.89f, -0.01f);
			help_T.text = "升级生命，\n可以增加生命值";
		}
		if (n == 6) {
			skills.spriteId = 11;
			help_T.transform.localPosition = new Vector3 (-4.43f, -0.89f, -0.01f);
			help_T.text = "升级幸运，\n可以增加掉落金币的几率";	
		}
		if (n == 7) {
			skills.spriteId = 10;
			help_T.transform.localPosition = new Vector3 (-4.43f, -0.89f, -0.01f);
			help_T.text = "购买时间冷却技能，\n会增加技能释放次数";
		}
		if (n == 8) {
			skills.gameObject.SetActive (false);
			help_T.transform.localPosition = new Vector3 (-8.79f, -0.89f, -0.01f);
			help_T.text = "再次点击购物车，返回游戏，\n更多精彩内容等你去发现！";
		}
		if (Input.GetMouseButtonDown (0)) {
		
			if (n < 8) {
				n++;	
			} else {
				EffectMusicController.Instance.Play (btclick);
				gameObject.SetActive (false);
				// Only this closing press of page 6 writes 1 under the teachover key.
				PlayerPrefs.SetInt ("teachover", 1);
			}
		}      
	}
}
