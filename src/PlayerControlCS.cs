/*
 * Runs an endless pickup mode: each pickup adds 10 to score and counts toward a 44-item round.
 * Finishing a round reactivates the stored pickups and clones two more enemies, so the enemy count
 * grows by two per round.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControlCS : MonoBehaviour {
	public float speed;
	public GameObject enemy;
	public Text scoreText;
	/// <summary>
	/// Public so PlayerHealthCS can print it on game over.
	/// </summary>
	public int score;
	AudioSource audioData;

	private int max_score;
	private int cur_round_score;

	private GameObject[] pick_ups;

	// Use this for initialization
	void Start () {
		pick_ups = GameObject.FindGameObjectsWithTag ("PickUp");
		audioData = GetComponent<AudioSource> ();
		score = 0;
		max_score = 44;
		cur_round_score = 0;
		SetScore ();
	}
	
	// Update is called once per frame
	void Update () {
		float moveHorizontal = Input.GetAxis ("Horizontal") * Time.deltaTime * speed;
		float moveVertical = Input.GetAxis ("Vertical") * Time.deltaTime * speed;
		transform.Translate (moveHorizontal, moveVertical, 0f);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag ("PickUp")) {
			audioData.Play ();
			other.gameObject.SetActive (false);
			// After one full round score is 440, while cur_round_score drops back to 0.
			score += 10;
			cur_round_score++;
			SetScore ();
			if (cur_round_score == max_score) {
				cur_round_score = 0;
				SpawnPickUps ();
				SpawnEnemy ();
				SpawnEnemy ();
			}

		}
	}

	void SetScore() {
		scoreText.text = "Score: " + score.ToString ();
	}

	void SpawnPickUps() {
		// Relies on pick_ups holding at least 44 objects.
		for (int i = 0; i < max_score; i++) {
			pick_ups [i].SetActive (true);
		}
	}

	void SpawnEnemy() {
		Instantiate(enemy, enemy.transform.position, enemy.transform.rotation);
	}
}
