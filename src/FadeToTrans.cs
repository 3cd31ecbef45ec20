/*
 * Drives a hidden block through a discovery cycle: once enough matching Observer triggers overlap
 * it, it turns solid, fades in over timeToDiscover seconds, then fades out over fadeTime seconds
 * and deactivates itself. The trigger callbacks count beingObserved, and Update compares that
 * count with fadeLimit. Reset restarts the fade-out, so scripts such as BeObserved and Lever can
 * keep the block visible or start it discovering.
 */
using UnityEngine;

public class FadeToTrans : MonoBehaviour {
	public float fadeTime=10;
	public float fadeStart;
	public float fadeFrac=1.0f;
	public enum FadeState {undiscovered, discovering, discovered, permanent }
	public FadeState fadeState;
	public float timeToDiscover=2.0f;

	public bool discovering;
	public float discoveryTime;
	public bool isDiscovered;

	public int beingObserved;
	public int fadeLimit =1;
	public int observedByPlayer;

	public enum RespondsTo {player0, player1, anyPlayer, bothPlayers};
	public RespondsTo respondsTo = RespondsTo.anyPlayer;
	public Color myColor = new Color(255,255,255,255);

	public Color player0Color;
	public Color player1Color;
	public Color bothColor;
	public Color anyColor;

	public Texture2D p0Texture;
	public Texture2D p1Texture;
	public Texture2D bothTexture;
	public Texture2D anyTexture;



	void Start() {
		fadeStart = Time.time;
		// Starting as a trigger lets players pass through and lets the Observer volumes register
		// while the block is still undiscovered.
		gameObject.collider.isTrigger = true;

		// another check, to set mycolor right, and texture, relevant to the previous in code
		if (respondsTo == RespondsTo.bothPlayers)
			fadeLimit = 2;
		// Colour and texture mark the response mode; Update keeps the colour but rewrites its
		// alpha every frame.
		switch (respondsTo) {
		case RespondsTo.anyPlayer:
			myColor = anyColor;
			gameObject.renderer.material.mainTexture = anyTexture;
			break;
		case RespondsTo.bothPlayers:
			myColor = bothColor;
			gameObject.renderer.material.mainTexture = bothTexture;
			break;
		case RespondsTo.player0:
			myColor = player0Color;
			gameObject.renderer.material.mainTexture = p0Texture;
			break;
		case RespondsTo.player1:
			myColor = player1Color;
			gameObject.renderer.material.mainTexture = p1Texture;
			break;
		}
		gameObject.renderer.material.color = myColor;

		Debug.Log ("Start done");

	}
	void Update() {
		Color c1 = gameObject.renderer.material.color;

		// A discovered block that is watched again has its fade-out clock restarted, which puts
		// its alpha back at 1.
		if ((beingObserved >= fadeLimit) && (fadeState == FadeState.discovered)) {
						Reset ();
				} 
		if (beingObserved >= fadeLimit && fadeState == FadeState.undiscovered) {
			// Turning the trigger off makes the block solid as soon as discovery begins.
			gameObject.collider.isTrigger = false;
			discoveryTime = Time.time;

			fadeState = FadeState.discovering;

									
		}
		if (fadeState == FadeState.discovering && ((Time.time - discoveryTime) > timeToDiscover)) {
			fadeState = FadeState.discovered;
						fadeStart = Time.time;
		}
		if (fadeState == FadeState.discovered) {
			
			// Example: with fadeTime 10 and 4 seconds since fadeStart, alpha is 1 - 0.4 = 0.6; at
			// 10 seconds it reaches 0 and the object is deactivated.
			fadeFrac = 1.0f - ((Time.time-fadeStart) / fadeTime);
			gameObject.renderer.material.color = new Color(c1.r, c1.g, c1.b, fadeFrac);
			if (fadeFrac <= 0)
				gameObject.SetActive (false);

		} else if (fadeState == FadeState.discovering) {
			// Alpha climbs from 0 to 1 over timeToDiscover; with 2 seconds, one second in gives
			// 0.5.
			fadeFrac = ((Time.time-discoveryTime) / timeToDiscover);
			gameObject.renderer.material.color = new Color(c1.r, c1.g, c1.b, fadeFrac);
		}
		else {
			// Undiscovered blocks, and any other state, are drawn fully transparent.
			gameObject.renderer.material.color = new Color(c1.r, c1.g, c1.b, 0.0f);
		}
	}

	void OnTriggerEnter (Collider col) {
		if (col.gameObject.GetComponent<Observer> () != null) {
			switch (respondsTo) {
			case RespondsTo.anyPlayer:
					// anyPlayer and bothPlayers count the same Observers and differ only in
					// fadeLimit; an Observer left at playerNum -1 is never counted.
					if ((col.gameObject.GetComponent<Observer> ().playerNum == 0) || (col.gameObject.GetComponent<Observer> ().playerNum == 1))
							beingObserved++;
					break;
			case RespondsTo.player0:
					if ((col.gameObject.GetComponent<Observer> ().playerNum == 0))
							beingObserved++;
					break;
			case RespondsTo.player1:
					if ((col.gameObject.GetComponent<Observer> ().playerNum == 1))
							beingObserved++;
					break;
			case RespondsTo.bothPlayers:
					if ((col.gameObject.GetComponent<Observer> ().playerNum == 0) || (col.gameObject.GetComponent<Observer> ().playerNum == 1)) {
							beingObserved++;	
					}
					break;
			}
		} 
	}
	
	void OnTriggerExit (Collider col) {
		if (col.gameObject.GetComponent<Observer> () != null) {
			switch (respondsTo) {
			case RespondsTo.anyPlayer:
					if ((col.gameObject.GetComponent<Observer> ().playerNum == 0) || (col.gameObject.GetComponent<Observer> ().playerNum == 1))
							beingObserved--;
					break;
			case RespondsTo.player0:
					if ((col.gameObject.GetComponent<Observer> ().playerNum == 0))
							beingObserved--;
					break;
			case RespondsTo.player1:
					if ((col.gameObject.GetComponent<Observer> ().playerNum == 1))
							beingObserved--;
					break;
			case RespondsTo.bothPlayers:
					if ((col.gameObject.GetComponent<Observer> ().playerNum == 0) || (col.gameObject.GetComponent<Observer> ().playerNum == 1))
							beingObserved--;
					break;
			}
		} 
	}
	public void Reset(){
		fadeStart = Time.time;
	}

}
