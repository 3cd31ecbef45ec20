// The levels, laid out in code in place of the engine's scenes.
using UnityEngine;
using RespondsTo = FadeToTrans.RespondsTo;

public static class Levels {
	/// <summary>
	/// "Level0" builds only the title splash and returns; every other name builds the same playing
	/// layout, and "Level3" adds the arena on top of it.
	/// </summary>
	public static void Build(string level) {
		Console.WriteLine("Building " + level);
		if (level == "Level0") {
			var splash = Make("Splash", 0, 0, 0).AddComponent<SplashScreen>();
			splash.skin = new GUISkin();
			splash.tex = splash.gameObject.AddComponent<GUITexture>();
			splash.maxLevel = 3;
			return;
		}
		// Two players with their observers: i * 4 - 2 puts Player0 at x -2 and Player1 at x 2,
		// both at height 1, and every rebuild of a level puts them back there.
		for (int i = 0; i < 2; i++) {
			var player = Make("Player" + i, i * 4 - 2, 1, 0, "Player");
			player.AddComponent<Movement>().playerNum = i;
			player.AddComponent<Rigidbody>();
			player.AddComponent<Collider>();
			var observer = Make("Observer" + i, i * 4 - 2, 1, 0);
			// The observer starts at its player's position and is then parented to it, so
			// destroying the player also destroys the observer.
			observer.transform.parent = player.transform;
			observer.AddComponent<Observer>();
			observer.AddComponent<Collider>().isTrigger = true;
		}
		Make("Ground", 0, 0, 0, "Ground").AddComponent<Collider>();
		Block("Block", RespondsTo.bothPlayers, 0, 1, 5).AddComponent<BeObserved>().observedByPlayer = 0;
		Block("Goal", RespondsTo.anyPlayer, 0, 1, 20).AddComponent<Goal>();
		var lever = Make("Lever", 5, 1, 0);
		lever.AddComponent<Collider>();
		var leverScript = lever.AddComponent<Lever>();
		// The left side's block responds only to player 0, the right side's only to player 1.
		leverScript.thingsToMakeActiveLeft = new[] { Block("LeftBlock", RespondsTo.player0, 3, 1, 10) };
		leverScript.thingsToMakeActiveRight = new[] { Block("RightBlock", RespondsTo.player1, 7, 1, 10) };
		var buttonBase = Make("ButtonBase", -5, 0, 0);
		var button = Make("Button", -5, 1, 0);
		button.transform.parent = buttonBase.transform;
		button.AddComponent<Collider>();
		var cookieButton = button.AddComponent<CookieButton>();
		cookieButton.deadlyButton = true;
		cookieButton.friendlyButton = true;
		cookieButton.lever = leverScript;
		cookieButton.thingToEvillyRotate = Make("Trap", -5, 0, 5);
		Block("Powerup", RespondsTo.anyPlayer, 5, 1, 5).AddComponent<Powerup>();
		var bun = Make("Bun", -5, 1, 10);
		bun.AddComponent<Collider>().isTrigger = true;
		bun.AddComponent<BunScript>();
		if (level == "Level3")
			Make("Arena", 0, 0, 0).AddComponent<ArenaScript>().mySkin = new GUISkin();
	}

	/// <summary>
	/// Places a new object at world coordinates; the tag defaults to "Untagged", and only the
	/// players and the ground are given another one.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, string tag = "Untagged") {
		var made = new GameObject(name) { tag = tag };
		made.transform.position = new Vector3(x, y, z);
		return made;
	}

	// A hidden block: solid once discovered, faded by FadeToTrans.
	static GameObject Block(string name, RespondsTo respondsTo, float x, float y, float z) {
		var block = Make(name, x, y, z);
		block.AddComponent<Collider>();
		block.AddComponent<Renderer>();
		block.AddComponent<FadeToTrans>().respondsTo = respondsTo;
		return block;
	}
}
