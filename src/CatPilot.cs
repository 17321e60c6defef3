/*
 * Each frame, steers a cat toward the object named Balthazar at speed 3, nudges it sideways when a
 * Ground collider lies ahead, and turns the sprite to face its motion. Touching Ground or the
 * player sets exploding, stops the cat, triggers the Exploding animation and enables the child
 * Explosion collider. Once the animator reaches Done, the object destroys itself.
 */
using UnityEngine;

public class CatPilot : MonoBehaviour {

	public bool exploding;
	public Rigidbody2D r;

	public void OnTriggerEnter2D (Collider2D collision) {

		if (collision.gameObject.layer == LayerMask.NameToLayer ("Ground") || collision.gameObject.name == "Balthazar") {
			Explode ();
		}
	}

	private void Explode() {
		exploding = true;
		r.velocity = new Vector2 (0, 0);
		GetComponent<Animator> ().SetTrigger ("Exploding");
		foreach (Transform t in transform) {
			if (t.gameObject.name == "Explosion") {
				t.gameObject.GetComponent<CircleCollider2D>().enabled = true;
			}
		}
	}


	// Use this for initialization
	void Start () {
		r = GetComponent<Rigidbody2D>();

	}
	
	// Update is called once per frame
	void Update () {
		if (!exploding) {
			Vector3 direction = GameObject.Find ("Balthazar").transform.position - transform.position;
			float initialMag = direction.magnitude;

			r.velocity = direction.normalized;

			Vector2 size = this.GetComponent<BoxCollider2D> ().size;
			float angle = this.transform.rotation.eulerAngles.z;
			// A box cast one unit along the current heading; only the first Ground hit whose
			// object is closer than the player changes the course.
			RaycastHit2D[] hits = Physics2D.BoxCastAll (this.transform.position, size, angle, r.velocity, 1.0f);
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null && hit.collider.gameObject.layer == LayerMask.NameToLayer ("Ground")) {
					Vector3 wallDirection = hit.collider.gameObject.transform.position - transform.position;
					float wallMag = wallDirection.magnitude;
					if (wallMag < initialMag) {
						wallDirection = Quaternion.Euler (0, 0, 90) * wallDirection;
						// The push is the wall direction turned 90 degrees, with length (1 -
						// wallMag)*5. E.g. it is 2.5 at distance 0.5, and past distance 1 it turns
						// negative and points the other way.
						wallDirection = wallDirection.normalized * ((1 - wallMag) * 5);
						r.velocity += (Vector2)wallDirection;
						r.velocity = r.velocity.normalized;
						break;
					}
				}
			}
		
			transform.rotation = Quaternion.Euler (0, 0, Mathf.Atan2 (r.velocity.y, r.velocity.x) * Mathf.Rad2Deg);
			r.velocity = r.velocity * 3;
			// Headings between 90 and 270 degrees point left, so flipping Y keeps the sprite
			// upright.
			if (transform.rotation.eulerAngles.z > 90 && transform.rotation.eulerAngles.z < 270) {
				GetComponent<SpriteRenderer> ().flipY = true;
			} else {
				GetComponent<SpriteRenderer> ().flipY = false;
			}
		} else {
			if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Done")) {
				Destroy (this.gameObject);
				Debug.Log ("aa");
			}
		}
	}
}
