/*
 * Runs the game in a console for one scripted session. Launch resets Engine and hooks Build to
 * SceneManager.sceneLoaded, so each LoadScene empties the scene and Build fills it with that
 * scene's objects. Main then presses the menu scripts' buttons, holds keys through Input.axes and
 * reports touches through Engine.Contact. Frame advances time and prints each label whose text
 * changed, using shown to remember what was printed last. Objects must be looked up again after
 * every load, because the load clears Engine.objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part that Unity plays for the game: it builds each scene's objects as the
/// editor wired them when SceneManager loads the scene, and plays one short session.
/// </summary>
public static class Host {
	/// <summary>
	/// Last text printed for each label, keyed by the Text component, so labels of a newly built
	/// scene print even when their words repeat earlier ones.
	/// </summary>
	static Dictionary<Text, string> shown = new Dictionary<Text, string> ();

	public static void Main () {
		// Marks the end of the transcript when QuitGame's click raises Application.quitting.
		Application.quitting += () => System.Console.WriteLine ("(quit)");
		Launch ();
		Object.FindObjectOfType<StartGame> ().LoadGame ();
		Frame ();
		// Looked up only after the load, because LoadScene cleared the menu's objects.
		var player = GameObject.FindGameObjectWithTag ("Player");
		// By the rule the movement test checks, axis × deltaTime × speed, each 0.1 s frame adds 1
		// × 0.1 × 10 = 1, so x reads 10 after ten frames.
		Input.axes ["Horizontal"] = 1f;
		for (int i = 0; i < 10; i++) {
			Frame ();
		}
		Input.axes ["Horizontal"] = 0f;
		System.Console.WriteLine ("(player at x = " + player.transform.position.x + ")");
		// Each round touches all 44 pick-ups once, 132 in all, the count the level test needs for
		// a win.
		for (int round = 0; round < 3; round++) {
			TouchPickUps (player);
			Frame ();
		}
		Object.FindObjectOfType<GoToMenu> ().OpenScene ();
		Object.FindObjectOfType<InfiniteMode> ().LoadCrazy ();
		Frame ();
		player = GameObject.FindGameObjectWithTag ("Player");
		TouchPickUps (player);
		// No exit contact is ever sent, so the enemy keeps attacking until currentHealth falls to
		// 0.
		Engine.Contact ("OnTriggerEnter2D", Object.FindObjectOfType<EnemyAttackCS> ().gameObject, player);
		while (player.GetComponent<PlayerHealthCS> ().currentHealth > 0) {
			Frame ();
		}
		Object.FindObjectOfType<GoToMenu> ().OpenScene ();
		Object.FindObjectOfType<QuitGame> ().OnClick ();
	}

	/// <summary>
	/// The array is taken before any touch, and Contact skips pick-ups that an earlier touch
	/// deactivated.
	/// </summary>
	static void TouchPickUps (GameObject player) {
		foreach (var pickUp in GameObject.FindGameObjectsWithTag ("PickUp")) {
			Engine.Contact ("OnTriggerEnter2D", player, pickUp);
		}
	}

	// Starts the game as a built player does: a fresh engine, then the first scene.
	public static void Launch () {
		Engine.Reset ();
		// Build is removed first so that a repeated Launch, as every test makes, leaves one
		// handler on the static event.
		SceneManager.sceneLoaded -= Build;
		SceneManager.sceneLoaded += Build;
		SceneManager.LoadScene ("OpenScene");
	}

	// One frame of a tenth of a second, then prints each text on screen that changed.
	static void Frame () {
		Engine.Frame (0.1f);
		foreach (var text in Object.FindObjectsOfType<Text> ()) {
			// Blank texts are skipped, so labels made empty print only once a script fills them,
			// and hidden labels are left out by FindObjectsOfType until shown.
			if (text.text != "" && (!shown.TryGetValue (text, out string last) || last != text.text)) {
				shown [text] = text.text;
				System.Console.WriteLine (text.text);
			}
		}
	}

	static void Build (Scene scene) {
		if (scene.name == "OpenScene") {
			new GameObject ().AddComponent<StartGame> ();
			new GameObject ().AddComponent<InfiniteMode> ();
			new GameObject ().AddComponent<QuitGame> ();
			return;
		}
		// Layers 2 and 9 are the pair the tests expect Physics2D to ignore once a game ends.
		var player = new GameObject { tag = "Player", layer = 2 };
		player.AddComponent<AudioSource> ();
		player.AddComponent<Collider2D> ();
		// The bounce test reckons from this starting x of 3.
		var enemy = new GameObject { layer = 9 };
		enemy.transform.position = new Vector3 (3f, 3f, 0f);
		enemy.AddComponent<Rigidbody2D> ();
		enemy.AddComponent<AudioSource> ();
		enemy.AddComponent<Collider2D> ();
		enemy.AddComponent<EnemyControl> ();
		var slider = new GameObject ().AddComponent<Slider> ();
		var image = new GameObject ().AddComponent<Image> ();
		// LevelScene gets the level scripts with win and lose texts; any other scene gets the CS
		// scripts with a game-over label.
		if (scene.name == "LevelScene") {
			var control = player.AddComponent<PlayerControl> ();
			control.speed = 10f;
			control.enemy = enemy;
			control.scoreText = Label ("");
			control.levelText = Label ("");
			control.winText = Label ("YOU WIN").gameObject;
			control.winText.SetActive (false);
			control.winAudio = new GameObject ().AddComponent<AudioSource> ();
			var health = player.AddComponent<PlayerHealth> ();
			slider.value = health.startingHealth;
			health.healthSlider = slider;
			health.damageImage = image;
			health.healthText = Label ("");
			health.loseText = Label ("YOU LOSE").gameObject;
			health.loseText.SetActive (false);
			health.loseAudio = new GameObject ().AddComponent<AudioSource> ();
			enemy.AddComponent<EnemyAttack> ();
		} else {
			var control = player.AddComponent<PlayerControlCS> ();
			control.speed = 10f;
			control.enemy = enemy;
			control.scoreText = Label ("");
			var health = player.AddComponent<PlayerHealthCS> ();
			slider.value = health.startingHealth;
			health.healthSlider = slider;
			health.damageImage = image;
			health.healthText = Label ("");
			health.gameOver = Label ("");
			enemy.AddComponent<EnemyAttackCS> ();
		}
		// 44 pick-ups, one level's worth in the level test.
		for (int i = 0; i < 44; i++) {
			new GameObject { tag = "PickUp" }.AddComponent<Collider2D> ();
		}
		// Four walls frame a 10 × 10 square around the origin; bounds carry only the size, and the
		// centre is the transform position.
		Wall (0f, 5f, 10f, 1f);
		Wall (0f, -5f, 10f, 1f);
		Wall (5f, 0f, 1f, 10f);
		Wall (-5f, 0f, 1f, 10f);
		new GameObject ().AddComponent<GoToMenu> ();
	}

	static Text Label (string text) {
		var label = new GameObject ().AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static void Wall (float x, float y, float width, float height) {
		var wall = new GameObject { tag = "Wall" };
		wall.transform.position = new Vector3 (x, y, 0f);
		wall.AddComponent<Collider2D> ().bounds = new Bounds { size = new Vector3 (width, height, 0f) };
	}
}
