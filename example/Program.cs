// The start: does the engine's part through the stand-in in stubs/. It loads a scene built by Scenes,
// then carries out the player's actions read from standard input, one a line, in frames of 0.1 s.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

const float Frame = 0.1f;
const string Help = "actions: wait SECONDS | draw | release | touch X Y began|ended | meet | ball left/right/up/down... | hit TAG | click HANDLER | load SCENE";
// These are the counts that Show has already printed, so each Show lists only the URLs, intents
// and interstitials that are new since the last one.
int urls = 0, intents = 0, ads = 0;

// The order gives each scene's buildIndex. Scenes.Build adds balls and level UI only from index 2
// onward.
SceneManager.buildList = new[] { "MainMenu", "LevelSelect", "Level1", "Level2", "Level3" };
SceneManager.builder = Scenes.Build;
SceneManager.LoadScene(args.Length > 0 ? args[0] : "Level1");
// This first frame runs Awake and Start on the components the scene just added, before anything is
// printed.
Host.Frame(Frame);
Show();

for (string line; (line = Console.ReadLine()) != null;) {
	Console.WriteLine("> " + line);
	var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	switch (w.FirstOrDefault()) {
		case "wait": // the last frame runs below, with every action
			// For example, "wait 1" rounds 1 / 0.1 to 10 and runs 9 frames here, and the frame
			// after the switch makes it 10.
			for (int i = (int)Math.Round(float.Parse(w[1]) / Frame); i > 1; i--) Host.Frame(Frame);
			break;
		// A drawn shape is modelled only as an object tagged DynamicScribble.
		case "draw": new GameObject("Scribble").tag = "DynamicScribble"; break;
		// Host.Frame resets Input at its end, so a release or touch lasts for this one frame only.
		case "release": Input.mouseUp = true; break;
		case "touch":
			Input.touches = new[] { new Touch { position = new Vector2(float.Parse(w[1]), float.Parse(w[2])), phase = w[3] == "began" ? TouchPhase.Began : TouchPhase.Ended } };
			break;
		case "meet": Scenes.Meet(); break;
		case "ball":
			var move = new GameObject("MovingBall").AddComponent<MoveBall>();
			move.gameObject.AddComponent<Rigidbody>();
			(move.Left, move.Right, move.Up, move.Down) = (w.Contains("left"), w.Contains("right"), w.Contains("up"), w.Contains("down"));
			break;
		case "hit":
			var trigger = new GameObject("Trigger") { tag = w[1] };
			// This needs a ball from an earlier "ball" action. Without one, Find returns null.
			GameObject.Find("MovingBall").SendMessage("OnTriggerEnter", trigger.AddComponent<Collider>());
			break;
		case "click": Scenes.Click(w[1]); break;
		case "load": SceneManager.LoadScene(w[1]); break;
		// A blank or unknown line only prints the help, and continue skips the frame and Show.
		default: Console.WriteLine(Help); continue;
	}
	Host.Frame(Frame);
	Show();
}

void Show() {
	var scene = SceneManager.GetActiveScene().name;
	var ui = Scenes.Ui;
	Console.Write($"[{scene}] ");
	if (ui != null) {
		// The first star is counted as always lit. For example, if only Star2 shows StarOn, this
		// gives 2.
		var stars = 1 + new[] { ui.Star2, ui.Star3 }.Count(s => s.sprite == ui.StarOn);
		Console.Write($"{ui.AttemptsCountText.text}, stars lit {stars}, panel {(ui.LevelCompletePanel.activeSelf ? "shown" : "hidden")}, Play {(ui.Play.interactable ? "on" : "off")}, ");
		foreach (var name in new[] { "CircleRed", "CircleBlue" }) {
			var body = GameObject.Find(name)?.GetComponent<Rigidbody>();
			Console.Write($"{name} {(body == null ? "gone" : body.isKinematic ? "held" : "falling")}, ");
		}
		// Instantiate names every copy with "(Clone)", so this lists the spawned effects.
		Console.Write($"effects [{string.Join(" ", Host.Objects.Where(g => g.name.EndsWith("(Clone)")).Select(g => g.name))}], ");
	}
	// This is null when there is no moving ball, and it prints as "none".
	var velocity = GameObject.Find("MovingBall")?.GetComponent<Rigidbody>().velocity;
	// Scenes.Build makes ShareIcon in every scene, so this Find has an object to read.
	Console.WriteLine($"moving ball {velocity?.ToString() ?? "none"}, share icon {(GameObject.Find("ShareIcon").GetComponent<GUITexture>().enabled ? "shown" : "hidden")}");
	foreach (var url in Application.opened.Skip(urls)) Console.WriteLine($"  opened {url}");
	foreach (var i in AndroidJavaObject.CurrentActivity.started.Skip(intents))
		Console.WriteLine($"  intent {i.action} \"{i.extras["android.intent.extra.TEXT"]}\" {i.type}");
	if (AdmobAd.Instance().InterstitialsAsked > ads) Console.WriteLine($"  interstitials asked {AdmobAd.Instance().InterstitialsAsked - ads}");
	(urls, intents, ads) = (Application.opened.Count, AndroidJavaObject.CurrentActivity.started.Count, AdmobAd.Instance().InterstitialsAsked);
	// Keys are built from the scene name, for example LevelStarsLevel1. A key never set reads 0.
	Console.WriteLine($"  saved Level{scene}={PlayerPrefs.GetInt("Level" + scene)} LevelStars{scene}={PlayerPrefs.GetInt("LevelStars" + scene)} LevelsUnlocked={PlayerPrefs.GetInt("LevelsUnlocked")}; LevelFailed {Globals.LevelFailed}, ShowHintOption {Globals.ShowHintOption}");
}
