using UnityEngine;

public class Observer : MonoBehaviour {
	public int playerNum=-1;
	
	// Use this for initialization
	void Start () {
		// Copies playerNum from the parent's Movement; otherwise it stays -1, which no block
		// counts.
		if (transform.parent.gameObject.GetComponent<Movement> () != null){
			playerNum = transform.parent.gameObject.GetComponent<Movement>().playerNum;
			Debug.Log (transform.parent.gameObject.name);
		}


	}
	
	// Update is called once per frame
	void FixedUpdate () {
	}
}
