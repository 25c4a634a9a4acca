/*
 * Keeps the player's upgrade stats in static fields for other scripts to read, for seven upgrades
 * that each have a level, a next price, a price label and a buy flag. Start and GameRestart put
 * the stats back to base values, and GameRestart also sets every level to 0. Each frame Update
 * turns each level into its price, and for most upgrades into stat values too, writing the price
 * or "Max" into the label. ChangeColor then compares GameControl.money with each price to set the
 * buy flags, the label colors and the wonder marker. Nothing here raises a level; Update only
 * reads them.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
	/// <summary>
	/// Marker whose renderer is hidden on Start and on restart; ChangeColor shows it while at least
	/// one upgrade can be bought.
	/// </summary>
	public GameObject  wonder;

	/// <summary>
	/// Move-speed level from 0 to 5; Update maps it to P_speed, which is 7 plus 1 per level and so
	/// 12 at level 5, and to P_speedPay.
	/// </summary>
	public static   int Lv_speed;
	/// <summary>
	/// Price of the next speed level, rewritten each frame by Update from Lv_speed.
	/// </summary>
	public static   int P_speedPay;
	public tk2dTextMesh  P_speedT;
	/// <summary>
	/// Written by ChangeColor each frame: true only when money covers P_speedPay and the level is
	/// below 5.
	/// </summary>
	public static  bool P_speedBuy;		//can buy or not
	public static float P_speed = 0;		//player move speed

    //攻击速度
	public static float P_fireCD;
	public static int LV_fireCD;
	public static int P_fireCDPay;
	public tk2dTextMesh  P_fireCDT;
	public static bool P_fireCDBuy;

    //生命值
	public static int P_life;		//player's life
	public static int Lv_life;
	public static int P_lifePay;
	public tk2dTextMesh  P_lifeT;
	public static bool P_lifeBuy;

	//攻击力
	public static float B_power; 	//Amplify多大倍数
	public static int Lv_power;
	public static int B_powerPay;
	public tk2dTextMesh  B_powerT;
	public static bool B_powerBuy;

    //子弹速度
	public static  float B_speed; 	//Amplify多大倍数
	/// <summary>
	/// 0.8 in x and y at power level 0, plus 0.2 per level up to 1.8; z stays 1.
	/// </summary>
	public static Vector3 B_scale;  //与B_power相联系，子弹大小

    //幸运值
	public static int G_rate;			//金币掉率
	public static int Lv_rate;
	public static int G_ratePay;
	public tk2dTextMesh  G_rateT;
	public static bool G_rateBuy;

    //引力值
	public static  float G_range; 		//吸金币范围
	public static int Lv_range;
	public static int G_rangePay;
	public tk2dTextMesh  G_rangeT;
	public static bool G_rangeBuy;

    //暂停值
	public static float timestop;//暂停T
	public static int Lv_timestop;
	public static int timestopPay;
	public tk2dTextMesh  timestopT;
	public static bool timestopBuy;

	/// <summary>
	/// Sets the base stats that level 0 yields; unlike GameRestart it leaves the levels and prices
	/// as they are.
	/// </summary>
	void Start ()
	{        
		wonder.renderer .enabled =false;

		P_fireCD=0.4f;		//player attack cd
		P_speed=7;            //player move speed
		P_life=3;		//player's life
		B_power= 1f;//子弹威力
		B_speed= 25f; 		//子弹速度
		B_scale= new Vector3(0.8f,0.8f,1);
		G_rate= 0;			//金币掉率
		G_range= 3f; 		//吸金币范围
	}

	/// <summary>
	/// Subscribes on every enable and unsubscribes on disable, so one GameRestart handler is held.
	/// </summary>
	void OnEnable ()
	{       
		GameEventManager.GameRestart += GameRestart;
	}

	void OnDisable ()
	{
		GameEventManager.GameRestart -= GameRestart;
	}

	/// <summary>
	/// Resets all seven levels and the stats; the next Update recomputes the prices from the zero
	/// levels.
	/// </summary>
	void GameRestart ()
	{   
		Lv_speed  = 0;
		LV_fireCD = 0;
		Lv_life   = 0;
		Lv_power  = 0;  
		Lv_rate   = 0;
		Lv_range  = 0;
		Lv_timestop=0;  

		wonder.renderer.enabled =false;
		P_fireCD = 0.4f;		//player attack cd	
		P_speed = 7;            //player move speed	
		P_life = 3;		//player's life			
		B_power = 1f;//子弹威力		
		B_speed = 25f; 		//子弹速度  		
		B_scale = new Vector3(0.8f,0.8f,1);
		G_rate = 0;			//金币掉率 	
		G_range = 3f; 		//吸金币范围 	
	}

	/// <summary>
	/// Every stat and price is derived anew from the levels each frame, so raising a level is all
	/// it takes to apply an upgrade. A level outside 0 to 5 matches no case and leaves that
	/// upgrade's values and label untouched. ChangeColor runs last so that it compares money with
	/// this frame's prices.
	/// </summary>
	void Update ()
	{
        //时间暂停
        
		switch (Lv_timestop) {
		case  0 :timestopPay = 50;
			timestopT.text = timestopPay.ToString ();
			break;
		case  1 :timestopPay = 100;
			timestopT.text = timestopPay.ToString ();
			break;
		case  2 :timestopPay = 150;
			timestopT.text = timestopPay.ToString ();
			break;
		case  3 :timestopPay = 200;
			timestopT.text = timestopPay.ToString ();
			break;
		case  4 :timestopPay = 250;
			timestopT.text = timestopPay.ToString ();
			break;
		// At level 5 the price is not written and the label reads Max; the level check in
		// ChangeColor is what stops a further purchase.
		case  5 :
			timestopT.text = "Max";
			break;               
		}

		//生命大小
		switch (Lv_life) {
		case  0 :P_lifePay = 50;
			P_lifeT.text = P_lifePay.ToString ();
			break;
		case  1 :P_lifePay = 100;
			P_lifeT.text = P_lifePay.ToString ();
			break;
		// Life prices run 50, 100, 200, 350, 550, and each step costs 50 more than the step
		// before.
		case  2 :P_lifePay = 200;
			P_lifeT.text = P_lifePay.ToString ();
			break;
		case  3 :P_lifePay = 350;
			P_lifeT.text = P_lifePay.ToString ();
			break;
		case  4 :P_lifePay = 550;
			P_lifeT.text = P_lifePay.ToString ();
			break;
		case  5 :
			P_lifeT.text = "Max";
			break;             
		}

	
		//吸金范围的y大小
		switch (Lv_range) {
		case  0 :G_range = 3f;
			G_rangePay = 40;
			G_rangeT.text = G_rangePay.ToString ();
			break;            
		case  1 :G_range = 3.6f;
			G_rangePay = 80;
			G_rangeT.text = G_rangePay.ToString ();
			break;
		case  2 :G_range = 4.2f;
			G_rangePay = 150;
			G_rangeT.text = G_rangePay.ToString ();
			break;
		case  3 :G_range = 4.8f;
			G_rangePay = 200;
			G_rangeT.text = G_rangePay.ToString ();
			break;
		case  4 :G_range = 5.4f;
			G_rangePay = 300;
			G_rangeT.text = G_rangePay.ToString ();
			break;
		case  5 :G_range = 6f;
			G_rangeT.text = "Max";
			break;
            
		}
		//攻击速度大小
		switch (LV_fireCD) {
		case  0 :P_fireCD = 0.4f;
			B_speed = 25f;
			P_fireCDPay = 55;			
			P_fireCDT.text = P_fireCDPay.ToString ();
			break;
		
		case  1 :P_fireCD = 0.36f;
			B_speed = 27f;
			P_fireCDPay = 110;			
			P_fireCDT.text = P_fireCDPay.ToString ();
			break;
		case  2 :P_fireCD = 0.32f;
			B_speed = 29f;
			P_fireCDPay = 220;			
			P_fireCDT.text = P_fireCDPay.ToString ();
			break;
		case  3 :P_fireCD = 0.28f;
			B_speed = 31f;
			P_fireCDPay = 380;			
			P_fireCDT.text = P_fireCDPay.ToString ();
			break;
		case  4 :P_fireCD = 0.24f;
			B_speed = 33f;
			P_fireCDPay = 610;			
			P_fireCDT.text = P_fireCDPay.ToString ();
			break;
		case  5 :P_fireCD = 0.2f;
			B_speed = 35f;		
			P_fireCDT.text = "Max";
			break;
        
		}
        
		switch (Lv_rate) {
		case  0 :G_rate = 0;
			G_ratePay = 50;
			G_rateT.text = G_ratePay.ToString ();
			break;
		case  1 :G_rate = 5;
			G_ratePay = 110;
			G_rateT.text = G_ratePay.ToString ();
			break;
		case  2 :G_rate = 10;
			G_ratePay = 180;
			G_rateT.text = G_ratePay.ToString ();
			break;
		case  3 :G_rate = 15;
			G_ratePay = 240;
			G_rateT.text = G_ratePay.ToString ();
			break;
		case  4 :G_rate = 20;
			G_ratePay = 350;
			G_rateT.text = G_ratePay.ToString ();
			break;
		case  5 :G_rate = 25;
			G_rateT.text = "Max";
			break;
                                            
		}
        
		// While invincible the speed value is left as it is, so the +3 of PlayerControl.BeHit's
		// shield is not overwritten; the price and its text follow the level always.
		float shieldSpeed = P_speed;
		switch (Lv_speed) {
		case  0 :
			P_speed = 7;
			P_speedPay = 60;
			P_speedT.text = P_speedPay.ToString ();
			break;
		// Speed prices 60, 120, 240, 420, 660 grow by 60, 120, 180 and 240.
		case  1 :P_speed = 8;
			P_speedPay = 120;
			P_speedT.text = P_speedPay.ToString ();
			break;
		case  2 :P_speed = 9;
			P_speedPay = 240;
			P_speedT.text = P_speedPay.ToString ();
			break;
		case  3 :P_speed = 10;
			P_speedPay = 420;
			P_speedT.text = P_speedPay.ToString ();
			break;
		case  4 :P_speed = 11;
			P_speedPay = 660;
			P_speedT.text = P_speedPay.ToString ();
			break;
		case  5 :P_speed = 12;			
			P_speedT.text = "Max";
			break;
                           
                                                
		}
		if (PlayerControl.isinvincible)
			P_speed = shieldSpeed;
		// The power level also sets bullet size; level 2, for example, gives power 2, scale 1.2
		// and a price of 320.
		switch (Lv_power) {
		case  0 :B_power = 1f;
			B_scale = new Vector3 (0.8f, 0.8f, 1);
			B_powerPay = 80;
			B_powerT.text = B_powerPay.ToString ();
			break;
		case  1 :B_power = 1.5f;
			B_scale = new Vector3 (1f, 1f, 1);
			B_powerPay = 160;
			B_powerT.text = B_powerPay.ToString ();
			break;
		case  2 :B_power = 2f;
			B_scale = new Vector3 (1.2f, 1.2f, 1);
			B_powerPay = 320;
			B_powerT.text = B_powerPay.ToString ();
			break;
		case  3 :B_power = 2.5f;
			B_scale = new Vector3 (1.4f, 1.4f, 1);
			B_powerPay = 560;
			B_powerT.text = B_powerPay.ToString ();
			break;
		case  4 :B_power = 3f;
			B_scale = new Vector3 (1.6f, 1.6f, 1);
			B_powerPay = 880;
			B_powerT.text = B_powerPay.ToString ();
			break;
		case  5 :B_power = 3.5f;
			B_scale = new Vector3 (1.8f, 1.8f, 1);
			B_powerT.text = "Max";
			break;
                       
		}
		ChangeColor ();
	}

	/// <summary>
	/// For each of the seven upgrades, sets the buy flag and a white label when money is at least
	/// the price and the level is below 5; otherwise it clears the flag and turns the label red.
	/// Example: with 100 money and life level 1 (price 100) life is buyable, but at life level 2
	/// (price 200) it is not.
	/// </summary>
	void ChangeColor ()
	{
		if (GameControl.money >= P_lifePay && Lv_life < 5) {
			P_lifeT.color = new Color (1, 1, 1, 1);
			P_lifeBuy = true;
		} else {
			P_lifeBuy = false;
			P_lifeT.color = new Color (1, 0, 0, 1);
		}

		if (GameControl.money >= G_ratePay && Lv_rate < 5) {
			G_rateT.color = new Color (1, 1, 1, 1);
			G_rateBuy = true;
		} else {
			G_rateBuy = false;
			G_rateT.color = new Color (1, 0, 0, 1);
		}
		if (GameControl.money >= B_powerPay && Lv_power < 5) {
			B_powerBuy = true;
			B_powerT.color = new Color (1, 1, 1, 1);
		} else {
			B_powerBuy = false;
			B_powerT.color = new Color (1, 0, 0, 1);
		}

		if (GameControl.money >= G_rangePay && Lv_range < 5) {
			G_rangeBuy = true;
			G_rangeT.color = new Color (1, 1, 1, 1);
		} else {
			G_rangeBuy = false;
			G_rangeT.color = new Color (1, 0, 0, 1);
		}
		if (GameControl.money >= P_fireCDPay && LV_fireCD < 5) {
			P_fireCDBuy = true;
			P_fireCDT.color = new Color (1, 1, 1, 1);
		} else {
			P_fireCDBuy = false;
			P_fireCDT.color = new Color (1, 0, 0, 1);
		}
		if (GameControl.money >= P_speedPay && Lv_speed < 5) {
			P_speedBuy = true;
			P_speedT.color = new Color (1, 1, 1, 1);
		} else {
			P_speedBuy = false;
			P_speedT.color = new Color (1, 0, 0, 1);

		}
		if (GameControl.money >= timestopPay && Lv_timestop < 5) {
			timestopBuy = true;
			timestopT.color = new Color (1, 1, 1, 1);
		} else {
			timestopBuy = false;
			timestopT.color = new Color (1, 0, 0, 1);

		}

		// The marker is shown when any of the seven buy flags is set.
		if (B_powerBuy || G_rangeBuy || G_rateBuy || P_fireCDBuy || P_lifeBuy || P_speedBuy || timestopBuy) {
			wonder.renderer.enabled = true;
		} else
			wonder.renderer.enabled = false;
	}
}
