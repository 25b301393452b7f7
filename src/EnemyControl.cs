/*
 * Moves an enemy at constant speed, starting in a random direction and bouncing off Wall objects.
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour {
	private Rigidbody2D rb2d;
	private Vector2 direction;
	public float speed = 100f;

	// Use this for initialization
	void Start () {
		rb2d = GetComponent <Rigidbody2D> ();

		direction = new Vector2 (Random.Range (-10.0f, 10.0f), Random.Range (-10.0f, 10.0f)).normalized;

		rb2d.velocity = direction * speed;

		Physics2D.IgnoreLayerCollision (9, 9);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnCollisionEnter2D(Collision2D other) {
		
		if (other.gameObject.CompareTag ("Wall")) {
			// Example: enemy x 2, wall x 0, width 4 gives h 0.5, so direction becomes (0.5, 1)
			// normalized, about (0.45, 0.89); the y part is always positive.
			float h = hitFactor (transform.position, other.gameObject.transform.position, other.collider.bounds.size.x);
			direction = new Vector2 (h, 1.0f).normalized;

			rb2d.velocity = direction * speed;

		}
	}

	float hitFactor(Vector2 enemyPos, Vector2 wallPos, float wallWidth) {
		return (enemyPos.x - wallPos.x) / wallWidth;
	}

}
