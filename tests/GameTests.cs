/*
 * Checks the game's rules end to end by launching through Host and pressing the menu buttons, then
 * feeding time with Engine.Frame and touches with Engine.Contact before reading labels, positions,
 * enabled flags and Physics2D's layer matrix. Every test begins with Host.Launch, which resets the
 * static engine, so each starts from a fresh menu.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	// Launches the game, clicks the menu's button for the scene and plays its first frame.
	static GameObject Load (string scene) {
		Host.Launch ();
		if (scene == "LevelScene") {
			Object.FindObjectOfType<StartGame> ().LoadGame ();
		} else {
			Object.FindObjectOfType<InfiniteMode> ().LoadCrazy ();
		}
		// The first frame runs Start, which fills the labels the first two tests read.
		Engine.Frame (0.1f);
		return GameObject.FindGameObjectWithTag ("Player");
	}

	/// <summary>
	/// Always touches the first active pick-up; the level test shows a collected one goes inactive,
	/// so each call takes a new one.
	/// </summary>
	static void Collect (GameObject player, int count) {
		for (int i = 0; i < count; i++) {
			Engine.Contact ("OnTriggerEnter2D", player, GameObject.FindGameObjectWithTag ("PickUp"));
		}
	}

	/// <summary>
	/// The first EnemyControl in creation order, the one Build made.
	/// </summary>
	static GameObject Enemy () {
		return Object.FindObjectOfType<EnemyControl> ().gameObject;
	}

	[Fact]
	public void StartShowsTheFirstLevel () {
		var control = Load ("LevelScene").GetComponent<PlayerControl> ();
		Assert.Equal ("LevelScene", SceneManager.GetActiveScene ().name);
		Assert.Equal ("Score: 0", control.scoreText.text);
		Assert.Equal ("LEVEL 1", control.levelText.text);
		// Health starts at 10 in the level scene and at 50 in the endless one.
		Assert.Equal ("HP: 10/10", control.GetComponent<PlayerHealth> ().healthText.text);
	}

	[Fact]
	public void InfiniteShowsTheEndlessMode () {
		var control = Load ("InfiniteScene").GetComponent<PlayerControlCS> ();
		Assert.Equal ("InfiniteScene", SceneManager.GetActiveScene ().name);
		Assert.Equal ("Score: 0", control.scoreText.text);
		Assert.Equal ("HP: 50/50", control.GetComponent<PlayerHealthCS> ().healthText.text);
	}

	[Fact]
	public void QuitEndsTheApplication () {
		Host.Launch ();
		bool quit = false;
		Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		Object.FindObjectOfType<QuitGame> ().OnClick ();
		// Removed again so the static event keeps no handler from this test.
		Application.quitting -= onQuit;
		Assert.True (quit);
	}

	[Fact]
	public void MenuButtonLoadsTheMenuAndLayersCollideAgain () {
		Load ("InfiniteScene");
		Physics2D.IgnoreLayerCollision (2, 9);
		// Scene loads keep the layer matrix, so the layers colliding again afterwards comes from
		// GoToMenu's own code.
		Object.FindObjectOfType<GoToMenu> ().OpenScene ();
		Assert.Equal ("OpenScene", SceneManager.GetActiveScene ().name);
		Assert.NotNull (Object.FindObjectOfType<StartGame> ());
		Assert.False (Physics2D.GetIgnoreLayerCollision (2, 9));
	}

	[Theory]
	[InlineData ("LevelScene")]
	[InlineData ("InfiniteScene")]
	public void HeldAxisMovesThePlayerUnlessControlIsOff (string scene) {
		var player = Load (scene);
		Input.axes ["Horizontal"] = 1f;
		Input.axes ["Vertical"] = -0.5f;
		Engine.Frame (0.5f);
		// axis × deltaTime × speed 10
		Assert.Equal (5f, player.transform.position.x, 3);
		Assert.Equal (-2.5f, player.transform.position.y, 3);
		((Behaviour) player.GetComponent<PlayerControl> () ?? player.GetComponent<PlayerControlCS> ()).enabled = false;
		Engine.Frame (0.5f);
		Assert.Equal (5f, player.transform.position.x, 3);
	}

	[Fact]
	public void LevelPickUpsRunThreeRoundsThenWin () {
		var player = Load ("LevelScene");
		var control = player.GetComponent<PlayerControl> ();
		var pickUps = GameObject.FindGameObjectsWithTag ("PickUp");
		// Touching a wall scores nothing.
		Engine.Contact ("OnTriggerEnter2D", player, GameObject.FindGameObjectWithTag ("Wall"));
		Assert.Equal ("Score: 0", control.scoreText.text);
		Collect (player, 1);
		Assert.False (pickUps [0].activeSelf);
		Assert.Equal ("Score: 1", control.scoreText.text);
		// Moved away so that the reset to (0.5, -0.5) after the 44th pick-up can be seen.
		player.transform.position = new Vector3 (2f, 2f, 0f);
		Collect (player, 43);
		Assert.Equal ("LEVEL 2", control.levelText.text);
		Assert.Equal ("Score: 0", control.scoreText.text);
		Assert.All (pickUps, p => Assert.True (p.activeSelf));
		Assert.Equal (new Vector3 (0.5f, -0.5f, 0f), player.transform.position);
		// Level 2 brings a second enemy.
		Assert.Equal (2, Object.FindObjectsOfType<EnemyControl> ().Length);
		// Two more levels of 44 each end in a win, which turns control off and makes layers 2 and
		// 9 ignore each other.
		Collect (player, 88);
		Assert.True (control.winText.activeSelf);
		Assert.True (control.winAudio.isPlaying);
		Assert.False (control.enabled);
		Assert.True (Physics2D.GetIgnoreLayerCollision (2, 9));
	}

	[Fact]
	public void LevelEnemyHurtsWhileTouchingUntilThePlayerLoses () {
		var player = Load ("LevelScene");
		var health = player.GetComponent<PlayerHealth> ();
		var enemy = Enemy ();
		Engine.Contact ("OnTriggerEnter2D", enemy, player);
		// A quarter second of contact does no harm yet; the first hit shows after half a second.
		Engine.Frame (0.25f);
		Assert.Equal ("HP: 10/10", health.healthText.text);
		Engine.Frame (0.25f);
		Assert.Equal ("HP: 9/10", health.healthText.text);
		Assert.Equal (9f, health.healthSlider.value);
		Engine.Frame (0.25f);
		// A hit sets the damage image to flashColour, which then fades towards clear over the
		// following frames.
		Assert.Equal (health.flashColour, health.damageImage.color);
		Engine.Frame (0.1f);
		Assert.Equal (0.05f, health.damageImage.color.a, 3);
		// Leaving the enemy stops the damage, so a full second later HP is still 9.
		Engine.Contact ("OnTriggerExit2D", enemy, player);
		Engine.Frame (1f);
		Assert.Equal ("HP: 9/10", health.healthText.text);
		Engine.Contact ("OnTriggerEnter2D", enemy, player);
		// Ten seconds of renewed contact take the remaining 9 HP.
		for (int i = 0; i < 20; i++) {
			Engine.Frame (0.5f);
		}
		Assert.Equal ("HP: 0/10", health.healthText.text);
		Assert.True (health.loseText.activeSelf);
		Assert.True (health.loseAudio.isPlaying);
		Assert.False (player.GetComponent<PlayerControl> ().enabled);
		Assert.True (Physics2D.GetIgnoreLayerCollision (2, 9));
	}

	[Fact]
	public void EndlessPickUpsScoreTenAndRefillWithTwoMoreEnemies () {
		var player = Load ("InfiniteScene");
		var control = player.GetComponent<PlayerControlCS> ();
		Collect (player, 44);
		// Each pick-up scores 10 here, 44 × 10 = 440, after which all 44 return and two enemies
		// join the first.
		Assert.Equal ("Score: 440", control.scoreText.text);
		Assert.Equal (44, GameObject.FindGameObjectsWithTag ("PickUp").Length);
		Assert.Equal (3, Object.FindObjectsOfType<EnemyControl> ().Length);
		// Scoring goes on from 440 after the refill.
		Collect (player, 1);
		Assert.Equal ("Score: 450", control.scoreText.text);
	}

	[Fact]
	public void EndlessGameOverShowsTheScoreReached () {
		var player = Load ("InfiniteScene");
		// Three pick-ups make 30, the score the game-over text must show after 30 seconds of
		// contact drain the 50 HP.
		Collect (player, 3);
		Engine.Contact ("OnTriggerEnter2D", Enemy (), player);
		for (int i = 0; i < 60; i++) {
			Engine.Frame (0.5f);
		}
		Assert.Equal ("GAME OVER\nYour Score: 30", player.GetComponent<PlayerHealthCS> ().gameOver.text);
	}

	[Theory]
	[InlineData ("LevelScene")]
	[InlineData ("InfiniteScene")]
	public void EnemiesMoveAtSpeedAndStopWhileTouchingThePlayer (string scene) {
		var player = Load (scene);
		var enemy = Enemy ();
		var control = enemy.GetComponent<EnemyControl> ();
		var velocity = enemy.GetComponent<Rigidbody2D> ().velocity;
		// The starting velocity's length equals the enemy's speed, whatever its direction.
		Assert.Equal (control.speed, Math.Sqrt (velocity.x * velocity.x + velocity.y * velocity.y), 3);
		// Enemies on layer 9 pass through each other.
		Assert.True (Physics2D.GetIgnoreLayerCollision (9, 9));
		Engine.Contact ("OnTriggerEnter2D", enemy, player);
		// Touching the player stops the enemy, and the exit restores the exact velocity it had
		// before.
		Assert.False (control.enabled);
		Assert.Equal (Vector2.zero, enemy.GetComponent<Rigidbody2D> ().velocity);
		Engine.Contact ("OnTriggerExit2D", enemy, player);
		Assert.True (control.enabled);
		Assert.Equal (velocity, enemy.GetComponent<Rigidbody2D> ().velocity);
	}

	[Fact]
	public void EnemyBouncesOffAWallByWhereItHits () {
		Load ("LevelScene");
		var enemy = Enemy ();
		var body = enemy.GetComponent<Rigidbody2D> ();
		var velocity = body.velocity;
		// A pick-up is not a wall, so the velocity stays.
		Engine.Contact ("OnCollisionEnter2D", enemy, GameObject.FindGameObjectWithTag ("PickUp"));
		Assert.Equal (velocity, body.velocity);
		// The enemy at x 3 hits the wall at x 0 of width 10.
		Engine.Contact ("OnCollisionEnter2D", enemy, GameObject.FindGameObjectWithTag ("Wall"));
		// The first Wall is the top one at (0, 5); the expected direction (0.3, 1) is normalized,
		// then scaled to a length of 100.
		velocity = new Vector2 (0.3f, 1f).normalized * 100f;
		Assert.Equal (velocity.x, body.velocity.x, 3);
		Assert.Equal (velocity.y, body.velocity.y, 3);
	}
}
