using UnityEngine;

public class Goal : MonoBehaviour {
	private bool levelWon;
	private bool didGoOn;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown ("b"))
						levelWon = true;
		// Two observers at once win the level. didGoOn makes the next-level call happen only once.
		// Needs an object named "Splash".
		if (GetComponent<FadeToTrans> ().beingObserved >= 2)
			levelWon = true;
		if (levelWon && !didGoOn) {
			didGoOn = true;
			Debug.Log ("LEVEL WAS WON!");
			GameObject.Find("Splash").GetComponent<SplashScreen>().GoToNextLevel();
		}
	}
}
