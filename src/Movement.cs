using UnityEngine;

public class Movement : MonoBehaviour {

	public int playerNum; //which player is this player

	float x;
	float y;
	public float speed = 20f; //how fast the player accelerates
	public float jumpForce = 20f; //how high gravity will let player's jump
	public bool canJump = true;
	
	Vector3 last_angle = Vector3.zero; //the vector that points the way the player last rotated to
	// Use this for initialization
	void Start () {
		askedtoreload = false;

	}

	/// <summary>
	/// Static, so one fall asks for only a single reload for both players; Start clears it when the
	/// reloaded scene creates the players again.
	/// </summary>
	static bool askedtoreload = false;

	void Update () {
	}
	
	void FixedUpdate () {

		// Axes are named per player, such as "P0MoveH". Normalizing gives full force for any
		// nonzero stick, including diagonals.
		Vector3 movement = new Vector3 (Input.GetAxis("P"+playerNum + "MoveH"), 0.0f, Input.GetAxis("P"+playerNum + "MoveV")).normalized;
		rigidbody.AddForce(movement * speed);

		if(Input.GetButton("P"+playerNum + "Jump") && canJump)
		{
			// canJump comes back only on touching an object tagged Ground.
			rigidbody.AddForce(transform.up * jumpForce, ForceMode.Impulse);
			canJump = false;
		}

		x = Input.GetAxis("P"+playerNum + "LookH");
		y = Input.GetAxis("P"+playerNum + "LookV"); //using cardinal y for rotation for smoother performance

		// Zero look input is skipped, so the player keeps its last facing when the stick is
		// released.
		if(x != 0 || y != 0)
			transform.eulerAngles = new Vector3 (transform.eulerAngles.x, Mathf.Atan2(-x, -y) * Mathf.Rad2Deg, transform.eulerAngles.z);

				// Falling below -40 counts as a death; in the arena it scores for the other
				// player.
				if (transform.position.y < -40 && !askedtoreload)
			//stop this, check for only fall and only game not in reload state
				 {
			
						Debug.Log ("DEATH, restart level");
			if(FindObjectOfType<SplashScreen>().currentLevel == 3)
			{
				ArenaScript.registerDeath(playerNum);
			}

						FindObjectOfType<SplashScreen> ().Reload ();
						askedtoreload = true;
			
				}
	}


	static float ClampAngle (float angle) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp(angle, -360, 360);
	}

	
	void OnCollisionEnter (Collision other) {
		if (other.gameObject.CompareTag("Ground"))
		{
			canJump = true;
		}
	}
}
