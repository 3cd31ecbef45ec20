using UnityEngine;

using System.Collections;


/// <summary>
/// Persists across levels. It shows the title, loads Level1 after five seconds, and covers each
/// load with a texture that fades in and then out. Levels are loaded by the name "Level" plus
/// currentLevel.
/// </summary>
public class SplashScreen: MonoBehaviour {

	
	float fadeStart;
	float fadeTime=5.0f;
	float fadeFrac=1.0f;
	float myWidth=110;
	float myHeight =50;
	public int maxLevel=2;
	public int currentLevel;
	bool fadeOut;
	bool fadeIn;
	bool restartingLevel;

	float otherFadeFrac = .5f;
	float otherFadeTime =.5f;
	float otherFadeStart;
	public GUISkin skin;
	public GUITexture tex;

	// Use this for initialization
	void Start () {
		//destroy extra objects of splash screen type
		SplashScreen[] objects = FindObjectsOfType<SplashScreen>();
		// A newer instance removes itself, so the persistent one and its level counter survive
		// scenes that bring their own SplashScreen.
		if (objects.Length>1)
		{
			Destroy (gameObject);
			return;
		}

		DontDestroyOnLoad(this);
		// tex must persist too, since Update writes its alpha during every transition.
		DontDestroyOnLoad (tex);
		fadeStart = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		//check for X press to restart the level
		if (Input.GetKeyDown ("x")) {
				Debug.Log ("Restarting level " + currentLevel);
				StartCoroutine(RestartLevel());
		} 

		// be quiet during reload
		if (restartingLevel) {
						tex.color = new Color(tex.color.r, tex.color.g, tex.color.b, otherFadeFrac);
				}

		//when is splash screen going to go away!!
		if (currentLevel == 0) {
						// The title fades over five seconds; 2.5 s in gives 0.5. At zero, Level1
						// loads.
						fadeFrac = 1.0f - ((Time.time - fadeStart) / fadeTime);
						if (fadeFrac <= 0) {
								currentLevel = currentLevel + 1;
								// Set before loading so the overlay alpha is applied across the
								// load; AfterLevelLoad clears it.
								restartingLevel=true;
								Application.LoadLevel ("Level" + currentLevel);
						}
				} 
	}

	void OnLevelWasLoaded(){
		// Level 0 is the splash itself, so no fade-out runs there.
		if(currentLevel >0){
			StartCoroutine(AfterLevelLoad());
		}
	}
	void OnGUI () {
		// Draw a label in the middle of the screen.
		GUI.Box( new Rect( 0,0,Screen.width,Screen.height), string.Empty, skin.box );
		// Title alpha follows fadeFrac, which changes only while currentLevel is 0.
		skin.label.normal.textColor = new Color(skin.label.normal.textColor.r, skin.label.normal.textColor.g, skin.label.normal.textColor.b, fadeFrac);
		GUI.Label (new Rect (Screen.width / 2 - myWidth / 2, Screen.height / 2 - myHeight / 2, myWidth, myHeight), "Permanence",skin.label);
	}

	public void Reload(){
		Debug.Log ("Relading Level");
       
		StartCoroutine(RestartLevel());
	}

	public IEnumerator RestartLevel(){
		// level between loading levels is a lovely shade of white gunmetal. 

		restartingLevel=true;
		otherFadeStart = Time.time;
		// The level loads once the overlay reaches full alpha, about 0.5 s. If it is already at 1,
		// the load happens at once.
		while (otherFadeFrac < 1.0f) {

						otherFadeFrac = ((Time.time - otherFadeStart) / otherFadeTime);
						yield return null;
				}
		Application.LoadLevel ("Level" + currentLevel);
		
	} 

	//once level has been loaded do this fade out.. This ensures that even if level load takes a while, gray screen fade up wasn't over before new level load.
	public IEnumerator AfterLevelLoad (){
		otherFadeStart = Time.time;
		// Fades the overlay back out once the new level is in. It leaves otherFadeFrac at or below
		// 0, so the next fade-in runs in full.
		while (otherFadeFrac > 0.0f) {
			otherFadeFrac = 1.0f - ((Time.time - otherFadeStart) / otherFadeTime);			
			yield return null;
		}
		restartingLevel = false;

	}
	//check to see if it was max level, if so, reload to main menu!
	public void GoToNextLevel(){
		Debug.Log ("Go to next level");
		currentLevel = currentLevel + 1;
		// Past maxLevel, the counter returns to 0, the splash level.
		if (maxLevel < currentLevel) {
						Debug.Log ("Game complete, loading menu");
						currentLevel = 0;
						fadeStart = Time.time;
						StartCoroutine(RestartLevel());

				} else {
						Debug.Log("Game complete, going to next level");
						StartCoroutine (RestartLevel());
				}
	}
}
