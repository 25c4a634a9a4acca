using UnityEngine;

/// <summary>
/// Upgrade level marker. The static type must be set before the object is instantiated, because it
/// picks which shop row the marker attaches to once, in Awake; GameRestart destroys it even while it
/// is hidden with the shop.
/// </summary>
public class Lv_star : MonoBehaviour {
	public static int type;
		// Use this for initialization
	void Awake(){
		GameEventManager.GameRestart += GameRestart;
		switch (type) {       
		case 0:
			// Each level raises the marker by 0.2 from -0.6, so level 3 sits at 0.
			transform.parent=GameObject.Find("health").transform;
			
			transform.localPosition = new Vector3 (0.46f, -0.6f+Shop.Lv_life*0.2f, -0.001f);
			break;
			
			
			
		case 1:
			transform.parent=GameObject.Find("lucky").transform;
			
			transform.localPosition = new Vector3 (0.46f, -0.6f+Shop.Lv_rate*0.2f, -0.001f);
			break;
			
			
			
		case 2:
			transform.parent=GameObject.Find("timestop").transform;
			
			transform.localPosition = new Vector3 (0.46f, -0.6f+Shop.Lv_timestop*0.2f, -0.001f);
			break;
			
			
			
		case 3:
			
			transform.parent=GameObject.Find("power").transform;
			
			transform.localPosition = new Vector3 (0.46f, -0.6f+Shop.Lv_power*0.2f, -0.001f);
			break;
			
			
			
		case 4:
			
			transform.parent=GameObject.Find("speed").transform;
			
			transform.localPosition = new Vector3 (0.46f, -0.6f+Shop.Lv_speed*0.2f, -0.001f);
			break;
			
			
			
			
		case 5:
			
			transform.parent=GameObject.Find("rate").transform;
			
			transform.localPosition = new Vector3 (0.46f, -0.6f+Shop.LV_fireCD*0.2f, -0.001f);
			break;
			
			
			
		case 6:
			
			transform.parent=GameObject.Find("range").transform;
			
			transform.localPosition = new Vector3 (0.46f, -0.6f+Shop.Lv_range*0.2f, -0.001f);
			break;
			
			
		}
	}

	void GameRestart(){
		// Markers are destroyed rather than recycled on restart and are created anew each time.
		GameEventManager.GameRestart -= GameRestart;
		Destroy (gameObject);
	}



	}
