/*
 * Damages the player at a fixed interval while the player stays inside this enemy's trigger.
 * Entering pauses EnemyControl and freezes the body, saving its velocity; leaving restores both.
 * Update adds up frame time and calls Attack, which resets the timer and hits PlayerHealth only
 * while its health is above zero.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour {
	private GameObject player;
	private PlayerHealth playerHealth;
	private bool playerInRange;
	private float timer;
	private AudioSource audioData;
	private Vector2 velocity;

	public float timeBetweenAttacks = 0.5f;
	public int attackDamage = 1;

	void Awake() {
		player = GameObject.FindGameObjectWithTag ("Player");
		playerHealth = player.GetComponent <PlayerHealth> ();
		audioData = GetComponent<AudioSource> ();
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject == player) {
			playerInRange = true;
			GetComponent<EnemyControl> ().enabled = false;
			// Saved before zeroing so OnTriggerExit2D can resume the same motion.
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
