/*
 * Handles health and the damage flash for the endless mode, matching PlayerHealth except that
 * Death writes the final score from PlayerControlCS into the game-over text instead of playing
 * audio or showing an object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealthCS : MonoBehaviour {
	public int startingHealth = 50;
	public int currentHealth;
	public Slider healthSlider;
	public Image damageImage;
	public float flashSpeed = 5f;
	public Text healthText;
	public Color flashColour = new Color(1f, 0f, 0f, 0.1f);
	public Text gameOver;

	PlayerControlCS playerControl;
	bool isDead;
	bool damaged;

	// Use this for initialization
	void Start () {
		playerControl = GetComponent <PlayerControlCS> ();
		currentHealth = startingHealth;
		SetHealth ();
	}

	// Update is called once per frame
	void Update () {
		if (damaged) {
			damageImage.color = flashColour;
		} else {
			// Moves the colour a fraction toward clear each frame, e.g. 5 × 0.02 s covers 10% of
			// the remaining gap.
			damageImage.color = Color.Lerp (damageImage.color, Color.clear, flashSpeed * Time.deltaTime);
		}
		damaged = false;
	}

	public void TakeDamage(int amount) {
		damaged = true;
		currentHealth -= amount;
		healthSlider.value = currentHealth;

		SetHealth ();

		// isDead keeps Death to one call even if further hits push health lower.
		if (currentHealth <= 0 && !isDead) {
			Death ();

		}

	}

	void Death () {
		isDead = true;
		playerControl.enabled = false;
		Physics2D.IgnoreLayerCollision (2, 9, true);
		gameOver.text = "GAME OVER\nYour Score: " + playerControl.score.ToString ();
	}

	void SetHealth() {
		healthText.text = "HP: " + currentHealth.ToString() + "/" + startingHealth.ToString();
	}
}
