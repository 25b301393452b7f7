/*
 * Runs the same interval attack as EnemyAttack but damages PlayerHealthCS. The trigger pauses
 * EnemyControl and freezes the body, Update sums frame time, and Attack fires once that sum
 * reaches timeBetweenAttacks.
 */
using UnityEngine;

public class EnemyAttackCS : MonoBehaviour {

	GameObject player;
	PlayerHealthCS playerHealth;
	bool playerInRange;
	float timer;
	AudioSource audioData;
	Vector2 velocity;

	public float timeBetweenAttacks = 0.5f;
	public int attackDamage = 1;

	void Awake() {
		player = GameObject.FindGameObjectWithTag ("Player");
		playerHealth = player.GetComponent <PlayerHealthCS> ();
		audioData = GetComponent<AudioSource> ();
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject == player) {
			playerInRange = true;
			GetComponent<EnemyControl> ().enabled = false;
			velocity = GetComponent<Rigidbody2D> ().velocity;
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		if (other.gameObject == player) {
			playerInRange = false;
			GetComponent<EnemyControl> ().enabled = true;
			GetComponent<Rigidbody2D> ().velocity = velocity;
		}
	}

	void Update () {
		// The timer keeps growing while the player is away, so the first hit on entry lands at
		// once if 0.5 s have passed.
		timer += Time.deltaTime;

		if (timer >= timeBetweenAttacks && playerInRange) {
			Attack ();
		}

	}

	void Attack () {
		timer = 0f;
		if (playerHealth.currentHealth > 0) {
			
			audioData.Play ();
			playerHealth.TakeDamage (attackDamage);
		}
	}

	
}
