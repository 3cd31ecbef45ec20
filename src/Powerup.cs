using UnityEngine;

public class Powerup : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	// OnCollisionEnter is called when this collider/rigidbody has begun
	// touching another rigidbody/collider.
	void OnCollisionEnter(Collision col) {
		Debug.Log ("POWERUP COLLISION ENTER " + col.gameObject.name);
		if (col.gameObject.tag == "Player") {
			Debug.Log ("PLAYER HIT POWERUP " + col.gameObject.name );
			// Doubles the scale of the player's child Observer object, so every pickup doubles it
			// again.
			if (col.gameObject.GetComponentInChildren<Observer>() != null){
				col.gameObject.GetComponentInChildren<Observer>().gameObject.transform.localScale = col.gameObject.GetComponentInChildren<Observer>().gameObject.transform.localScale*2;
			}
			// A short fade makes the revealed pickup vanish quickly, and a limit of 99 observers
			// keeps watching from restarting its fade.
			GetComponent<FadeToTrans>().fadeTime= 0.3f;
			GetComponent<FadeToTrans>().fadeLimit = 99;
		}
	}
}
