/*
 * Moves the player from the input axes and counts collected pickups through three levels. Each
 * pickup is hidden and scored. Reaching 44 on levels 1 and 2 advances the level, resets score and
 * position, reactivates the stored pickups and clones one more enemy. Reaching 44 on the last
 * level shows the win text and stops input.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour {
	public float speed;
	public Text scoreText;
	public Text levelText;
	public GameObject winText;
	public GameObject enemy;
	public AudioSource winAudio;
	private AudioSource audioData;
	private int score;
	private int max_score;
	private int max_level;
	private int level;
	private GameObject[] pick_ups;

	// Use this for initialization
	void Start () {
		pick_ups = GameObject.FindGameObjectsWithTag ("PickUp");
		// Turns layer 2 and 9 collisions back on, which Death and the win branch switch off.
		Physics2D.IgnoreLayerCollision (2, 9, false);

		audioData = GetComponent<AudioSource> ();

		max_score = 44;
		max_level = 3;
		level = 1;

		score = 0;


		SetScore ();
		SetLevel ();
	}
	
	// Update is called once per frame
	void Update () {
		float moveHorizontal = Input.GetAxis ("Horizontal") * Time.deltaTime * speed;
		float moveVertical = Input.GetAxis ("Vertical") * Time.deltaTime * speed;
		// Scaling by deltaTime makes speed units per second rather than per frame.
		transform.Translate (moveHorizontal, moveVertical, 0f);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag ("PickUp")) {
			audioData.Play ();
			other.gameObject.SetActive (false);
			score++;
			SetScore ();
			if (score == max_score && level < max_level) {
				level++;
				score = 0;
				SetScore ();
				SetLevel ();
				transform.position = new Vector3 (0.5f, -0.5f, 0.0f);
				SpawnPickUps ();
				SpawnEnemy ();
			} else if (score == max_score && level == max_level) {
				winAudio.Play ();

				winText.SetActive(true);
				Physics2D.IgnoreLayerCollision (2, 9, true);
				GetComponent<PlayerControl> ().enabled = false;
			}
		}
	}

	void SetScore() {
		scoreText.text = "Score: " + score.ToString ();
	}

	void SetLevel() {
		levelText.text = "LEVEL " + level.ToString ();
	}

	void SpawnPickUps() {
		// Indexes the first 44 entries, so Start must have found at least that many active PickUp
		// objects.
		for (int i = 0; i < max_score; i++) {
			pick_ups [i].SetActive (true);
		}
	}

	void SpawnEnemy() {
		Instantiate(enemy, enemy.transform.position, enemy.transform.rotation);
	}
		
}
