/*
 * A two-sided lever that the y and u keys switch either way, and any Player collision switches
 * left. It rotates about Z and then switches on the objects listed for that side. Each switch
 * leaves only the chosen side's flag set, and the left, up and right flags decide how far the next
 * switch turns.
 */
using UnityEngine;
using System.Collections;

public class Lever : MonoBehaviour {

	public bool right;
	public bool left;
	public bool up= true;

	public GameObject[] thingsToMakeActiveLeft;
	public GameObject[] thingsToMakeActiveRight;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		Debug.Log (transform.rotation.z);
		if (Input.GetKeyDown ("y"))
						ActivateLeft ();
		if (Input.GetKeyDown ("u"))
						ActivateRight ();
	}

	public void MakeLeverActive(){
		Debug.Log ("Lever enabled");
	}



	
	// OnCollisionEnter is called when this collider/rigidbody has begun
	// touching another rigidbody/collider.
	void OnCollisionEnter(Collision col) {
		Debug.Log ("COLLISION ENTER " + col.gameObject.name);
		if (col.gameObject.tag == "Player") {
			Debug.Log ("LEVER ACTIVE");
			ActivateLeft();
		}
	}

	public void ActivateLeft(){
		if(up){
			// From upright the lever turns 45 degrees; from the opposite side it turns 90 to swing
			// across. If it is already left, no rotation starts, but the objects are activated
			// again.
			StartCoroutine (Rotation (this.transform, new Vector3(0f,0,45f), 1f));
		}
		if (right) {
			StartCoroutine (Rotation (this.transform, new Vector3(0f,0,90f), 1.0f));
		}
					left = true;
					up = false;
					right = false;
					Debug.Log ("Left");
					foreach (GameObject cube in thingsToMakeActiveLeft) {
						cube.SetActive (true);
						if(cube.GetComponent<FadeToTrans>()!=null){
							cube.GetComponent<FadeToTrans>().discoveryTime = Time.time;
							// Forcing discovering with a fresh discoveryTime skips the observation
							// count; FadeToTrans then fades the block in over timeToDiscover and
							// on to its fade-out.
							cube.GetComponent<FadeToTrans>().fadeState = FadeToTrans.FadeState.discovering;
							cube.GetComponent<FadeToTrans>().Reset();
						}
					}
	}

	public void ActivateRight(){
		if(up){
			StartCoroutine (Rotation (this.transform, new Vector3(0f,0,-45f), 1f));
			
		}
		if (left) {
			StartCoroutine (Rotation (this.transform, new Vector3(0f,0,-90f), 1.0f));
		}
				right = true;
				up = false;
				left = false;
				Debug.Log ("Right");
				foreach (GameObject cube in thingsToMakeActiveRight) {
						cube.SetActive (true);
						if(cube.GetComponent<FadeToTrans>()!=null){
							cube.GetComponent<FadeToTrans>().discoveryTime = Time.time;
							cube.GetComponent<FadeToTrans>().fadeState = FadeToTrans.FadeState.discovering;
							cube.GetComponent<FadeToTrans>().Reset();
						}
				}
	}



	/// <summary>
	/// Rotates about the transform's own axes by Slerp from the starting rotation; Slerp clamps t,
	/// so the last frame lands on the target even if t passes 1.
	/// </summary>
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
