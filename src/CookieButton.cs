/*
 * A button that slides toward its parent's position and back when the i key is pressed or a
 * Player-tagged body collides with it. A deadly variant also tips thingToEvillyRotate, and a
 * friendly one notifies its lever. The moving flag is set in ActivateButton and cleared when
 * Translation finishes, so a second slide cannot start mid-trip.
 */
using UnityEngine;
using System.Collections;

public class CookieButton : MonoBehaviour {
	enum MoveType {
		Time, Speed
	};
	
	public bool moving;
	public bool deadlyButton;
	public bool friendlyButton;
	public Lever lever;

	public GameObject thingToEvillyRotate;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown ("i")) {
			ActivateButton();
		}
	}

	void ActivateButton(){
		if (!moving) {

			moving=true;
			// Each leg takes value seconds, so with 1.0 the round trip lasts about two seconds;
			// Lerp clamps t, so overshooting past 1 or below 0 on the last frame still lands
			// exactly on an endpoint.
			StartCoroutine (Translation (this.transform, this.transform.position, this.transform.parent.position, 1.0f));
			Debug.Log ("Cookie button");
		}
	}

	// OnCollisionEnter is called when this collider/rigidbody has begun
	// touching another rigidbody/collider.
	void OnCollisionEnter(Collision col) {
		Debug.Log ("COLLISION ENTER " + col.gameObject.name);
		if (col.gameObject.tag == "Player") {
			Debug.Log ("BUTTON ACTIVE");
			ActivateButton();

			//if deadly button; create evil deadly
			if(deadlyButton){
				Debug.Log("I AM THE BUTTON OF DEATH");
				// Multiplying the current rotation by the Euler offset turns the object about its
				// own axes, here -80 degrees on X over 0.3 seconds.
				StartCoroutine (Rotation (thingToEvillyRotate.transform, new Vector3(-80f,0,0), .3f));
			}
			if (friendlyButton && lever != null) {
				Debug.Log("ENABLING THE LEVER");
				lever.MakeLeverActive();
			}
		}
	}
	
	
	public IEnumerator Translation(Transform thisTransform, Vector3 startPos, Vector3 endPos, float value) {
		float rate;
		rate = 1.0f/value;
		
		float t = 0.0f;
		while(t < 1.0f) {
			t += Time.deltaTime * rate;
			thisTransform.position = Vector3.Lerp(startPos, endPos, t);
			yield return null;
		}
		while(t > 0.0f) {
			t -= Time.deltaTime * rate;
			thisTransform.position = Vector3.Lerp(startPos, endPos, t);
			yield return null;
		}
		moving=false;
	}
	
	
	public IEnumerator Rotation(Transform thisTransform, Vector3 degrees, float time) {
		Quaternion startRotation = thisTransform.rotation;
		Quaternion endRotation = thisTransform.rotation * Quaternion.Euler(degrees);
		double rate = 1.0/time; // fully lerped in this number of seconds
		double t = 0.0;
		while(t < 1.0) {
			t += Time.deltaTime * rate;
				thisTransform.rotation = Quaternion.Slerp(startRotation, endRotation, (float)t);
			yield return null;
		}
		
		
	}
}
