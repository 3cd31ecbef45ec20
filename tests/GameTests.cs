/*
 * Runs the example's levels on the stub engine under xUnit, driving them with the same text
 * commands as Program through Do and reading results from objects found by name or from the
 * console output captured in log. Engine state is static, so the constructor clears it and reloads
 * Level0 before each test, and the assembly attribute keeps tests from running in parallel. Most
 * tests open with "run 5.1": 255 frames, enough to pass the title and load Level1, as the first
 * test checks.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's levels and drives them as the example does.
public class GameTests {
	readonly StringWriter log = new();

	/// <summary>
	/// Output is redirected before Level0 loads so that its "Building Level0" line is counted, and
	/// the builder is set before LoadLevel because loading between frames builds at once.
	/// </summary>
	public GameTests() {
		Engine.Clear();
		Console.SetOut(log);
		Engine.LevelBuilder = Levels.Build;
		Application.LoadLevel("Level0");
	}

	/// <summary>
	/// Unlike Main, this splits on single spaces only and lets exceptions reach the test, so a bad
	/// command fails it.
	/// </summary>
	static void Do(params string[] commands) {
		foreach (var command in commands)
			Program.Command(command.Split(' '));
	}

	/// <summary>
	/// Engine.Find also returns inactive objects; a name that matches nothing throws a
	/// NullReferenceException here.
	/// </summary>
	static T Get<T>(string name) where T : Component => Engine.Find(name).GetComponent<T>();
	static GameObject Find(string name) => Engine.Find(name);
	static SplashScreen Splash => Get<SplashScreen>("Splash");
	/// <summary>
	/// TrimEnd drops a trailing '\r', so whole-line matches work whatever the newline is.
	/// </summary>
	int Count(string line) => log.ToString().Split('\n').Count(l => l.TrimEnd() == line);

	// The lines of one GUI frame: the title's box and label, then the scoreboard.
	string[] Gui() {
		// Only output written after this point is returned, so lines from earlier frames are never
		// mixed in.
		int start = log.ToString().Length;
		Do("gui");
		return log.ToString()[start..].Split('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	string[] Scores() => Gui().Skip(2).ToArray();

	[Fact]
	public void TitleFadesThenLoadsLevel1AndOverlayFadesOut() {
		Assert.EndsWith("alpha 1", Gui()[1]);
		Do("run 2.5");
		// After 2.5 s (125 frames) the title's label is at alpha 0.504 and Level1 is not built
		// yet; 2.6 s more loads it.
		Assert.EndsWith("alpha 0.504", Gui()[1]);
		Assert.Null(Find("Player0"));
		Do("run 2.6");
		Assert.Equal(1, Splash.currentLevel);
		Assert.NotNull(Find("Player0"));
		Do("run 0.5");
		Assert.True(Get<GUITexture>("Splash").color.a <= 0);
	}

	[Fact]
	public void XRestartsLevelAfterOverlayFadesIn() {
		// After x the player stays where it was placed for 0.4 s, and 0.2 s later the reload puts
		// it back at its spawn x of -2.
		Do("run 5.1", "place Player0 9 9 9", "key x", "run 0.4");
		Assert.Equal(9, Find("Player0").transform.position.x);
		Do("run 0.2");
		Assert.Equal(-2, Find("Player0").transform.position.x);
		Assert.Equal(1, Splash.currentLevel);
	}

	[Fact]
	public void BothObserversInGoalGoToNextLevel() {
		// The Goal read afterwards is the one built for the next level, since loading removes the
		// old one from the engine's list.
		Do("run 5.1", "enter Observer0 Goal", "enter Observer1 Goal", "run 0.6");
		Assert.Equal(2, Splash.currentLevel);
		Assert.Equal(0, Get<FadeToTrans>("Goal").beingObserved);
	}

	[Fact]
	public void PlayerMovesTurnsAndJumpsOnlyFromGround() {
		Do("run 5.1", "hold P0MoveH 1", "run 1");
		var player = Find("Player0");
		Assert.True(player.transform.position.x > 5);
		// Look input 1 turns the player to 270 degrees; the jump gives velocity.y 20, which stays
		// 20 with no gravity in the stub until the Ground contact allows a second jump to reach
		// 40.
		Do("hold P0MoveH 0", "hold P0LookH 1", "hold P0Jump 1", "run 0.1");
		Assert.Equal(270, player.transform.eulerAngles.y, 3);
		Assert.Equal(20, player.GetComponent<Rigidbody>().velocity.y);
		Assert.False(player.GetComponent<Movement>().canJump);
		Do("touch Player0 Lever", "run 0.1");
		Assert.Equal(20, player.GetComponent<Rigidbody>().velocity.y);
		Do("touch Player0 Ground", "run 0.1");
		Assert.Equal(40, player.GetComponent<Rigidbody>().velocity.y);
	}

	[Fact]
	public void FallBelowFortyReloadsLevelOnce() {
		// Falling to y -41, below -40, reloads once: the second "Building Level1" follows the one
		// from leaving the title.
		Do("run 5.1", "place Player1 0 -41 0", "run 1");
		Assert.Equal(1, Count("DEATH, restart level"));
		Assert.Equal(2, Count("Building Level1"));
		Assert.Equal(1, Find("Player1").transform.position.y);
	}

	[Fact]
	public void BothPlayersFallingAskForOneReload() {
		Do("run 5.1", "place Player0 0 -50 0", "place Player1 0 -50 0", "run 1");
		Assert.Equal(2, Count("Building Level1"));
	}

	[Fact]
	public void ArenaScoresDeathsAndSurvivesReloadsAsOneObject() {
		// The first b leads to a level with no scoreboard; the second reaches Level3, the only
		// level that builds Arena.
		Do("run 5.1", "key b", "run 1");
		Assert.Empty(Scores());
		Do("key b", "run 1");
		var arena = Find("Arena");
		string[] before = Scores();
		Do("place Player0 0 -50 0", "run 1");
		string[] after = Scores();
		Assert.Equal(before[0], after[0]);
		// Score lines carry their number between double quotes; Player0's fall adds one to the
		// second line's number, and the arena stays a single object across the reload.
		Assert.Equal(int.Parse(before[1].Split('"')[1]) + 1, int.Parse(after[1].Split('"')[1]));
		Assert.Same(arena, UnityEngine.Object.FindObjectsOfType<ArenaScript>().Single().gameObject);
	}

	[Fact]
	public void ArenaDeathScoresForTheOtherPlayerOnly() {
		Do("run 5.1", "key b", "run 1", "key b", "run 1");
		string Score(int i) => Scores()[i].Split('"')[1];
		string first = Score(0), second = Score(1);
		// Out-of-range numbers 2 and -1 leave both scores as they were; 1 adds one to the first
		// line only.
		ArenaScript.registerDeath(2);
		ArenaScript.registerDeath(-1);
		Assert.Equal((first, second), (Score(0), Score(1)));
		ArenaScript.registerDeath(1);
		Assert.Equal((int.Parse(first) + 1).ToString(), Score(0));
		Assert.Equal(second, Score(1));
	}

	[Fact]
	public void ObserversCarryTheirPlayersNumber() {
		Do("run 5.1");
		Assert.Equal(0, Get<Observer>("Observer0").playerNum);
		Assert.Equal(1, Get<Observer>("Observer1").playerNum);
	}

	[Fact]
	public void HiddenBlockIsDiscoveredFadesInAndOutThenDeactivates() {
		// One observer leaves the block undiscovered; once the second enters, one frame is enough
		// to make it solid.
		Do("run 5.1", "enter Observer0 Block", "run 0.1");
		var fade = Get<FadeToTrans>("Block");
		Assert.Equal(FadeToTrans.FadeState.undiscovered, fade.fadeState);
		Do("enter Observer1 Block", "run 0.02");
		Assert.False(Find("Block").collider.isTrigger);
		Do("run 1");
		Assert.Equal(0.5f, Find("Block").renderer.material.color.a, 1);
		Do("exit Observer0 Block", "exit Observer1 Block", "run 1.1");
		Assert.Equal(FadeToTrans.FadeState.discovered, fade.fadeState);
		Do("run 4");
		Assert.Equal(0.6f, fade.fadeFrac, 1);
		Do("run 6.1");
		Assert.False(Find("Block").activeSelf);
	}

	[Fact]
	public void WatchedBlockStaysVisible() {
		Do("run 5.1", "enter Observer0 Block", "enter Observer1 Block", "run 2.2", "exit Observer1 Block", "run 12");
		Assert.True(Find("Block").activeSelf);
		Assert.Equal(1, Get<BeObserved>("Block").beingObserved);
		Assert.Equal(1, Get<FadeToTrans>("Block").fadeFrac, 1);
	}

	[Fact]
	public void FadeToTransCountsOnlyMatchingObservers() {
		Do("run 5.1");
		// The stray hangs under Ground, not under a player, and one frame lets its Start run
		// before the contacts.
		var stray = new GameObject("Stray");
		stray.transform.parent = Find("Ground").transform;
		stray.AddComponent<Observer>();
		stray.AddComponent<Collider>();
		Do("run 0.02", "enter Observer1 LeftBlock", "enter Observer0 RightBlock", "enter Stray Goal");
		Assert.Equal(0, Get<FadeToTrans>("LeftBlock").beingObserved);
		Assert.Equal(0, Get<FadeToTrans>("RightBlock").beingObserved);
		Assert.Equal(0, Get<FadeToTrans>("Goal").beingObserved);
		Do("enter Observer0 LeftBlock", "enter Observer1 RightBlock", "enter Observer0 Goal");
		Assert.Equal(1, Get<FadeToTrans>("LeftBlock").beingObserved);
		Assert.Equal(1, Get<FadeToTrans>("RightBlock").beingObserved);
		Do("exit Observer0 Goal");
		Assert.Equal(0, Get<FadeToTrans>("Goal").beingObserved);
	}

	[Fact]
	public void GoalAsksForNextLevelOnce() {
		Do("run 5.1", "enter Observer0 Goal", "enter Observer1 Goal", "key b", "run 0.3");
		Assert.Equal(1, Count("Go to next level"));
	}

	[Fact]
	public void LeverTurnsAndBringsBackItsSidesBlocks() {
		Do("run 5.1", "key y", "run 1.1");
		Assert.Equal(45, Find("Lever").transform.eulerAngles.z, 3);
		Assert.Equal(FadeToTrans.FadeState.discovering, Get<FadeToTrans>("LeftBlock").fadeState);
		Do("key u", "run 1.1");
		Assert.Equal(315, Find("Lever").transform.eulerAngles.z, 3);
		Assert.Equal(FadeToTrans.FadeState.discovering, Get<FadeToTrans>("RightBlock").fadeState);
	}

	[Fact]
	public void LeverSwingsNinetyAndSameSideOnlyBringsBlocksBack() {
		Do("run 5.1", "key u", "run 1.1", "touch Player0 Lever", "run 1.1");
		Assert.Equal(45, Find("Lever").transform.eulerAngles.z, 3);
		Do("run 12");
		Assert.False(Find("LeftBlock").activeSelf);
		Do("key y", "run 1.1");
		Assert.Equal(45, Find("Lever").transform.eulerAngles.z, 3);
		Assert.True(Find("LeftBlock").activeSelf);
		Assert.Equal(FadeToTrans.FadeState.discovering, Get<FadeToTrans>("LeftBlock").fadeState);
	}

	[Fact]
	public void ButtonSinksAndReturnsTurnsTrapAndEnablesLever() {
		Do("run 5.1", "touch Player1 Button", "run 1");
		Assert.Equal(0, Find("Button").transform.position.y, 2);
		Assert.Equal(280, Find("Trap").transform.eulerAngles.x, 3);
		Assert.Equal(1, Count("Lever enabled"));
		Do("run 1.1");
		Assert.Equal(1, Find("Button").transform.position.y);
		Assert.False(Get<CookieButton>("Button").moving);
		Do("key i", "run 0.02");
		Assert.True(Get<CookieButton>("Button").moving);
	}

	[Fact]
	public void SecondPressWhileMovingStartsNoSecondTravel() {
		Do("run 5.1", "key i", "run 0.5", "key i", "run 0.5");
		Assert.Equal(1, Count("Cookie button"));
	}

	[Fact]
	public void PowerupDoublesObserverAndShortensItsFade() {
		Do("run 5.1", "touch Player0 Powerup");
		Assert.Equal(2, Find("Observer0").transform.localScale.x);
		Assert.Equal(0.3f, Get<FadeToTrans>("Powerup").fadeTime);
		Assert.Equal(99, Get<FadeToTrans>("Powerup").fadeLimit);
	}

	[Fact]
	public void BunHalvesSpeedForAboutTenSeconds() {
		// Speed is halved from 20 to 10; it is still 10 after 9.8 s and back to 20 by 10 s, while
		// a speed set by hand afterwards is left alone.
		Do("run 5.1", "enter Player1 Bun", "run 9.8");
		Assert.Equal(10, Get<Movement>("Player1").speed);
		Do("run 0.2");
		Assert.Equal(20, Get<Movement>("Player1").speed);
		Get<Movement>("Player1").speed = 5;
		Do("run 0.1");
		Assert.Equal(5, Get<Movement>("Player1").speed);
	}

	[Fact]
	public void BunTimesTwoPlayersAndReusesClearedSlot() {
		Do("run 5.1", "enter Player0 Bun", "run 10", "enter Player1 Bun", "enter Player0 Bun");
		Assert.Equal(10, Get<Movement>("Player0").speed);
		Assert.Equal(10, Get<Movement>("Player1").speed);
		Do("run 10");
		Assert.Equal(20, Get<Movement>("Player0").speed);
		Assert.Equal(20, Get<Movement>("Player1").speed);
		Do("enter Player0 Bun", "enter Player1 Bun", "enter Player0 Bun", "run 10.1");
		Assert.Equal(20, Get<Movement>("Player1").speed);
	}

	[Fact]
	public void GameCompleteShowsTitleAgainWithTheSameSplashThenLevel1() {
		// Three b presses run through the last level: one frame later currentLevel is 0, after 0.6
		// s Level0 is built a second time with the same SplashScreen object surviving, and 4.5 s
		// more reach Level1 again.
		Do("run 5.1", "key b", "run 1", "key b", "run 1", "key b", "run 0.02");
		var first = Splash;
		Assert.Equal(0, first.currentLevel);
		Do("run 0.6");
		Assert.Equal(2, Count("Building Level0"));
		Assert.Same(first, UnityEngine.Object.FindObjectsOfType<SplashScreen>().Single());
		Assert.Null(Find("Player0"));
		Do("run 4.5");
		Assert.Equal(1, first.currentLevel);
		Assert.NotNull(Find("Player0"));
	}
}
