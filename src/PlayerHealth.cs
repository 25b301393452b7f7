/*
 * Tracks player health, shows it as text and slider, and flashes a damage overlay. TakeDamage
 * subtracts health and flags the hit; Update shows the flash colour that frame, then fades it
 * toward clear. The first drop to zero or below runs Death, which disables PlayerControl and
 * ignores layer 2 and 9 collisions.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {
	public int startingHealth = 10;
	public int currentHealth;
	public Slider healthSlider;
	public Image damageImage;
	public float flashSpeed = 5f;
	public Color flashColour = new Color(1f, 0f, 0f, 0.1f);
	public GameObject loseText;
	public AudioSource loseAudio;
	public Text healthText;

	PlayerControl playerControl;
	bool isDead;
	bool damaged;

	// Use this for initialization
	void Start () {
		playerControl = GetComponent <PlayerControl> ();
		currentHealth = startingHealth;
		SetHealth ();
	}

	// Update is called once per frame
	void Update () {
		if (damaged) {
			damageImage.color = flashColour;
		} else {
			damageImage.color = Color.Lerp (damageImage.color, Color.clear, flashSpeed * Time.deltaTime);
		}
		// Cleared each frame so the full flash colour is set only in the frame after a hit.
		damaged = false;
	}

	public void TakeDamage(int amount) {
		damaged = true;
		currentHealth -= amount;
		healthSlider.value = currentHealth;

		SetHealth ();

		if (currentHealth <= 0 && !isDead) {
			Death ();

		}

	}

	void Death () {
		isDead = true;
		loseAudio.Play ();
		playerControl.enabled = false;
		loseText.SetActive (true);
		Physics2D.IgnoreLayerCollision (2, 9, true);
	}

	void SetHealth() {
		healthText.text = "HP: " + currentHealth.ToString() + "/" + startingHealth.ToString();
	}

}
