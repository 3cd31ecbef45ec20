/*
 * Counts overlapping Observer triggers from player observedByPlayer, adding on enter and
 * subtracting on exit.
 */
using UnityEngine;

public class BeObserved : MonoBehaviour {
	public int beingObserved;
	public int observedByPlayer;
	
	// Update is called once per frame
	void Update () {
		// Reset sets FadeToTrans.fadeStart to now, so a discovered object stays at full alpha
		// while it is watched.
		if (beingObserved > 0) {
			GetComponent<FadeToTrans>().Reset();
		} 
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.gameObject.GetComponent<Observer> () != null && col.gameObject.GetComponent<Observer> ().playerNum == observedByPlayer) {
			beingObserved++;
		}
	}
	
	void OnTriggerExit (Collider col) {
		if (col.gameObject.GetComponent<Observer> () != null && col.gameObject.GetComponent<Observer> ().playerNum == observedByPlayer) {
			beingObserved--;
		}
	}
}
