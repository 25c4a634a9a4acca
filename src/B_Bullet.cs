using UnityEngine;

/// <summary>
/// Pooled boss bullet fired in a straight line. Its direction and scale come from the statics on
/// Enemy_Boss1 that the shooter sets just before each Spawn; the direction is also its velocity,
/// so the length-5 spokes all fly at one speed.
/// </summary>
public class B_Bullet : MonoBehaviour {
	private Vector3 direction;
	void OnEnable()
	{
		GameEventManager.GameRestart += GameRestart;
		direction = Enemy_Boss1.B_B_Direction;
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		transform.localEulerAngles = new Vector3(0,0, angle);
		transform.localScale = Enemy_Boss1.B_B_Scale;
	}
	void OnDisable()
	{
		GameEventManager.GameRestart -= GameRestart;
	}

	void GameRestart()
	{
		ObjectPoolExtensions.Recycle(this);
	}
	void Update()
	{
		// Bullets are cleared while time-stop is active.
		if (Button.Skill_Time)
			ObjectPoolExtensions.Recycle(this);
		// Bullets more than 20 units from the screen centre horizontally, or more than 14
		// vertically, are recycled.
		if (Mathf.Abs (transform.localPosition.x - CameraControl.screencenter.x) > 20 ||
		    Mathf.Abs (transform.localPosition.y - CameraControl.screencenter.y) > 14) {
			ObjectPoolExtensions.Recycle(this);
		}
		rigidbody2D.velocity = direction;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "Ducks") {
			ObjectPoolExtensions.Recycle(this);
		}
	}
}
