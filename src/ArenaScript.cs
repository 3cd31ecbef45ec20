using UnityEngine;

public class ArenaScript : MonoBehaviour {

	public GUISkin mySkin;
	static int player1Score = 0;
	static int player2Score;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this); //carry this info into play scene
		// Keeps only the first instance found, so the scoreboard is drawn once after scene loads.
		ArenaScript[] objects = FindObjectsOfType<ArenaScript>(); //check if immedietly in play scene is an instance of ArenaScript
		if (objects.Length>1) //if there is more than one instance destroy all but one
		{
			for(int i =1; i<objects.Length; i++)
			{
				Destroy (objects[i].gameObject);
			}
		}
	}
	/// <summary>
	/// A death of player 0 scores for player 1 and the reverse; other indices are ignored. Scores
	/// are static and survive reloads.
	/// </summary>
	public static void registerDeath(int player){
		if (player == 0) { // player index starts at zero
						player2Score++;
				}
		if (player == 1) {
						player1Score++;
				}
	}
	public void OnGUI(){
		//show scoreboard on Arena scene
		if(FindObjectOfType<SplashScreen>().currentLevel == 3){
		GUI.Label (new Rect (10, 10, 100, 100), player1Score.ToString (), mySkin.label);
		GUI.Label (new Rect (Screen.width - 20, Screen.height - 50, 100, 100), player2Score.ToString (), mySkin.label);
		}
	}
}
