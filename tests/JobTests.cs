/*
 * Exercises the scripts one behaviour per test, advancing time in 0.1 s frames and asserting on
 * PlayerPrefs, Globals, UI fields, spawned clones, opened URLs and started intents. The
 * constructor resets all static state and loads Level1, so every test starts in Level1 after its
 * first load. The helpers make drawn shapes, moving balls and waits, and each one calls Host.Frame
 * so that new components get their Awake and Start.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Drives the scripts through the stand-in host and the example's scenes, as the example does.
public class JobTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every test. The statics
	/// would otherwise carry over from one test to the next.
	/// </summary>
	public JobTests() {
		Host.Reset();
		AdmobAd.Instance().InterstitialsAsked = 0;
		// Each public static field of Globals is set to its type's default, which is 0 or false.
		foreach (var f in typeof(Globals).GetFields()) f.SetValue(null, Activator.CreateInstance(f.FieldType));
		SceneManager.buildList = new[] { "MainMenu", "LevelSelect", "Level1", "Level2" };
		SceneManager.builder = Scenes.Build;
		Load("Level1");
	}

	static void Load(string scene) {
		SceneManager.LoadScene(scene);
		Host.Frame(0.1f);
	}

	static void Wait(float seconds) {
		// The number of frames is rounded, for example Wait(2.2f) runs 22 frames and Wait(0.3f)
		// runs 3.
		for (int i = 0; i < Math.Round(seconds / 0.1f); i++) Host.Frame(0.1f);
	}

	static void Draw(int shapes) {
		for (int i = 0; i < shapes; i++) new GameObject("Scribble").tag = "DynamicScribble";
	}

	static int Spawned(string effect) => Host.Objects.Count(g => g.name == effect + "(Clone)");

	static Rigidbody Launch(bool right, bool up, Vector3 velocity = default) {
		var move = new GameObject("MovingBall").AddComponent<MoveBall>();
		move.gameObject.AddComponent<Rigidbody>().velocity = velocity;
		(move.Right, move.Up) = (right, up);
		// This one frame runs the ball's Awake, Start and first Update before its velocity is
		// read.
		Host.Frame(0.1f);
		return move.GetComponent<Rigidbody>();
	}

	[Fact]
	public void AttemptsAreCountedPerScene() {
		Load("Level1");
		// Level1 was already loaded once by the constructor, so this load is its second attempt.
		// Level2's first load shows 1.
		Assert.Equal("Attempts: 2", Scenes.Ui.AttemptsCountText.text);
		Load("Level2");
		Assert.Equal("Attempts: 1", Scenes.Ui.AttemptsCountText.text);
	}

	[Theory]
	[InlineData(2, 5, 3, 0)]
	[InlineData(5, 25, 2, 0)]
	[InlineData(5, 31, 1, 3)]
	public void LevelEndAwardsStarsWhenTheBallsMeet(int shapes, int seconds, int stars, int unlocked) {
		PlayerPrefs.SetInt("LevelStarsLevel1", 2);
		PlayerPrefs.SetInt("LevelsUnlocked", unlocked);
		Draw(shapes);
		Wait(seconds);
		Scenes.Meet();
		// The panel is still hidden 2.2 s after the balls meet but is shown by 2.5 s.
		Wait(2.2f);
		Assert.False(Scenes.Ui.LevelCompletePanel.activeSelf);
		Wait(0.3f);
		var ui = Scenes.Ui;
		Assert.Equal(stars >= 2, ui.Star2.sprite == ui.StarOn);
		Assert.Equal(stars == 3, ui.Star3.sprite == ui.StarOn);
		// An earlier best of 2 stars is kept when the new result is lower. Likewise, the unlocked
		// count only rises to at least 2.
		Assert.Equal(Math.Max(stars, 2), PlayerPrefs.GetInt("LevelStarsLevel1"));
		Assert.Equal(Math.Max(unlocked, 2), PlayerPrefs.GetInt("LevelsUnlocked"));
		Assert.True(ui.LevelCompletePanel.activeSelf && ui.Play.interactable && ui.GetComponent<AudioSource>().isPlaying);
		Assert.Null(GameObject.Find("CircleBlue"));
		Assert.Equal(1, AdmobAd.Instance().InterstitialsAsked);
	}

	[Fact]
	public void RestartReloadsAndOffersAHintEveryThirdTime() {
		Globals.LevelCompleted = true;
		Scenes.Click("RestartTheLevel");
		// The click reloads Level1 at once, and this frame starts the new scene's scripts before
		// the text is read.
		Host.Frame(0.1f);
		Assert.Equal("Attempts: 2", Scenes.Ui.AttemptsCountText.text);
		Assert.False(Globals.LevelCompleted);
		Scenes.Click("RestartTheLevel");
		Assert.Equal(0, Globals.ShowHintOption);
		Scenes.Click("RestartTheLevel");
		// The third restart offers the hint and resets the counter to 0.
		Assert.Equal((1, 0), (Globals.ShowHintOption, Globals.RestartCounter));
	}

	[Fact]
	public void NavigationLoadsTheNamedScenes() {
		Scenes.Click("MoveToNextLevel");
		Assert.Equal("Level2", SceneManager.GetActiveScene().name);
		Scenes.Click("BackToLevelSelect");
		Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
		Load("Level1");
		Scenes.Click("BackToMainMenu");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void MovingBallIsLaunchedAndHeldBetweenItsSpeeds() {
		var launch = new Vector3(18, 18, -18);
		// The launch is (18, 18, -18) scaled to a length of 20. Its magnitude is about 31.18, so
		// each part is about ±11.55.
		Assert.Equal(launch / (Vector3.Magnitude(launch) / 20), Launch(true, true).velocity);
		// A slow ball at (5, 0, 0) is raised to a speed of 15.
		Assert.Equal(new Vector3(15, 0, 0), Launch(false, false, new Vector3(5, 0, 0)).velocity);
	}

	[Fact]
	public void OnlyAKillerTriggerFailsTheLevel() {
		var ball = Launch(true, false).gameObject;
		// The wall's collider keeps the default tag "Untagged", which must not fail the level.
		ball.SendMessage("OnTriggerEnter", new GameObject("Wall").AddComponent<Collider>());
		Host.Frame(0.1f);
		Assert.False(Globals.LevelFailed);
		ball.SendMessage("OnTriggerEnter", new GameObject("Spikes") { tag = "Killer" }.AddComponent<Collider>());
		Host.Frame(0.1f);
		Assert.True(Globals.LevelFailed);
		Assert.Null(GameObject.Find("MovingBall"));
	}

	[Fact]
	public void RateAndTweetOpenTheirPages() {
		Scenes.Click("RateButton");
		Scenes.Click("Sharetweet");
		Assert.Equal("market://details?id=com.fenririo.brainballphysics", Application.opened[0]);
		Assert.StartsWith("http://twitter.com/intent/tweet?text=Come+check+out+%27Brain+Ball+Physics%27+on+Google+Playhttps%3A%2F%2Fplay", Application.opened[1]);
	}

	[Fact]
	public void ShareButtonStartsOneSendIntent() {
		Scenes.Click("ShareButton");
		// Two clicks before a frame passes still start one intent. Later, with isEditor set, a
		// click starts none.
		Scenes.Click("ShareButton");
		Host.Frame(0.1f);
		var intent = Assert.Single(AndroidJavaObject.CurrentActivity.started);
		Assert.Equal(("android.intent.action.SEND", "text/plain"), (intent.action, intent.type));
		Assert.StartsWith("You should try 'Brain Ball Physics'", (string)intent.extras["android.intent.extra.TEXT"]);
		Application.isEditor = true;
		Scenes.Click("ShareButton");
		Host.Frame(0.1f);
		Assert.Single(AndroidJavaObject.CurrentActivity.started);
	}

	[Fact]
	public void ShareIconHidesOnTouchAndSharesOnRelease() {
		var icon = GameObject.Find("ShareIcon").GetComponent<GUITexture>();
		// The icon spans 0 to 100 on each axis, so a touch ending at x 500 misses it. The touch
		// beginning at x 50 hides the icon without sharing.
		foreach (var (x, phase) in new[] { (500f, TouchPhase.Ended), (50f, TouchPhase.Began) }) {
			Input.touches = new[] { new Touch { position = new Vector2(x, 50), phase = phase } };
			Host.Frame(0.1f);
			Assert.Empty(AndroidJavaObject.CurrentActivity.started);
		}
		Assert.False(icon.enabled);
		Input.touches = new[] { new Touch { position = new Vector2(50, 50), phase = TouchPhase.Ended } };
		Host.Frame(0.1f);
		Assert.Single(AndroidJavaObject.CurrentActivity.started);
	}

	[Fact]
	public void BallsFallOnlyOnceAShapeIsDrawn() {
		var ball = GameObject.Find("CircleRed").GetComponent<Rigidbody>();
		// A mouse release with no drawn shape must leave the balls held.
		Input.mouseUp = true;
		Host.Frame(0.1f);
		Assert.True(ball.isKinematic);
		Draw(1);
		Input.mouseUp = true;
		Host.Frame(0.1f);
		Assert.False(ball.isKinematic);
	}

	[Fact]
	public void WinEffectsSpawnOnceEachOrangeAfterBlue() {
		Scenes.Meet();
		Host.Frame(0.1f);
		// After 0.3 s only the blue effect exists, and the orange one follows within the next
		// second.
		Wait(0.2f);
		Assert.Equal((1, 0), (Spawned("LargeCircleBlue"), Spawned("LargeCircleOrange")));
		Wait(1);
		Assert.Equal((1, 1), (Spawned("LargeCircleBlue"), Spawned("LargeCircleOrange")));
	}
}
