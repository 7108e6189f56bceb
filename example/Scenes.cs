/*
 * Each time SceneManager loads a scene it clears every object and calls Build, so Build makes the
 * whole scene again. Ui lets Program and the tests read the level's interface. Meet and Click play
 * the physics contact and button presses by sending messages straight to the objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part that a scene file and the engine's event system would do: builds each scene's
/// objects with their inspector fields set, and reports contacts and button clicks.
/// </summary>
public static class Scenes {
	public static InLevelButtons Ui;

	public static void Build(string scene) {
		new GameObject("Rate").AddComponent<RateMe>();
		new GameObject("Tweet").AddComponent<TweetMe>();
		var icon = new GameObject("ShareIcon");
		var texture = icon.AddComponent<GUITexture>();
		texture.width = texture.height = 100;
		icon.AddComponent<Share>();
		// Ui is cleared first so that menu scenes report no level interface to Program.Show and
		// the tests.
		Ui = null;
		// In the build lists that Program and the tests set, indexes 0 and 1 are MainMenu and
		// LevelSelect, which get only the share, rate and tweet objects.
		if (SceneManager.GetActiveScene().buildIndex < 2) return;
		// Both balls get the same two inactive effect objects, which serve only as templates for
		// Instantiate.
		var blueEffect = Inactive("LargeCircleBlue");
		var orangeEffect = Inactive("LargeCircleOrange");
		foreach (var blue in new[] { false, true }) {
			var ball = new GameObject(blue ? "CircleBlue" : "CircleRed");
			// The balls start kinematic, which Program.Show reports as held, until a script lets
			// them fall.
			ball.AddComponent<Rigidbody>().isKinematic = true;
			var drop = ball.AddComponent<WaitToDrop>();
			drop.BlueBall = blue;
			drop.LargeCircleBlue = blueEffect;
			drop.LargeCircleOrange = orangeEffect;
		}
		var canvas = new GameObject("Canvas");
		Ui = canvas.AddComponent<InLevelButtons>();
		canvas.AddComponent<AudioSource>();
		Ui.AttemptsCountText = new GameObject("Attempts").AddComponent<Text>();
		Ui.LevelCompletePanel = Inactive("LevelCompletePanel");
		Ui.StarOn = new Sprite();
		Ui.Star2 = new GameObject("Star2").AddComponent<Image>();
		Ui.Star3 = new GameObject("Star3").AddComponent<Image>();
		Ui.Play = new GameObject("Play").AddComponent<Button>();
	}

	static GameObject Inactive(string name) {
		var g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	public static void Meet() {
		var red = GameObject.Find("CircleRed");
		var blue = GameObject.Find("CircleBlue");
		// Each ball is told that it touched the other, in both directions, as physics would report
		// one contact to both bodies.
		red.SendMessage("OnCollisionEnter", new Collision { gameObject = blue });
		blue.SendMessage("OnCollisionEnter", new Collision { gameObject = red });
	}

	public static void Click(string handler) {
		// The handler may load a scene, which clears Host.Objects, so the loop walks a copy to
		// avoid changing the list it enumerates.
		foreach (var g in Host.Objects.ToArray()) g.SendMessage(handler);
	}
}
