/*
 * Holds a platform in place until the player or a Ground collider touches it, then, after an
 * optional delay, lets it fall under gravity. Unless collidesWithGround is set, falling also moves
 * it to the FallingPlatforms layer and behind other sprites. Once it is more than 10 units above
 * or below its start, it is reset there as a kinematic Ground object with its delay restored.
 */
using UnityEngine;

public class FallingPlatform : MonoBehaviour {
	public Vector3 startPos;
	public float delay;
	private float originalDelay;
	private bool delayRunning;
	public bool collidesWithGround;


	// Use this for initialization
	void Start () {
		startPos = transform.position;
		originalDelay = delay;
	}
	
	// Update is called once per frame
	void Update () {
		if (checkForRespawn ()) {
			respawnPlatform ();
		}
	
		if (delayRunning) {
			// Once the delay is spent, StartFalling runs every frame until respawn; repeating it
			// changes nothing.
			if (delay > 0) {
				delay -= Time.deltaTime;
			} else {
				StartFalling();
			}
		}
	}

	private void StartFalling() {
		GetComponent<Rigidbody2D> ().isKinematic = false;
		GetComponent<Rigidbody2D> ().gravityScale = 1.0f;
		if (!collidesWithGround) {
			GetComponent<SpriteRenderer>().sortingOrder = -1;
			gameObject.layer = LayerMask.NameToLayer ("FallingPlatforms");
		} 
	}

	private void respawnPlatform() {
		transform.position = startPos;
		GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		GetComponent<Rigidbody2D> ().isKinematic = true;
		gameObject.layer = LayerMask.NameToLayer ("Ground");
		GetComponent<SpriteRenderer>().sortingOrder = 0;
		GetComponent<Rigidbody2D> ().gravityScale = 0.0f;
		transform.rotation = Quaternion.Euler (0, 0, 0);
		delayRunning = false;
		delay = originalDelay;
	
	}

	private bool checkForRespawn() {
		// Only vertical displacement counts; horizontal drift never triggers a reset.
		if (Mathf.Abs (transform.position.y - startPos.y) > 10) {
			return true;
		}
		return false;
	}

	public void OnTriggerStay2D (Collider2D collision) {

	}
	
	public void OnTriggerExit2D (Collider2D collision) {
		
	}
		
	public void OnTriggerEnter2D (Collider2D collision) {
	
	}

	public void OnCollisionStay2D (Collision2D collision) {
		
	}
	
	public void OnCollisionExit2D (Collision2D collision) {
		
	}
	
	public void OnCollisionEnter2D (Collision2D collision) {
		if (collision.collider.gameObject.tag == "Player" || collision.collider.gameObject.layer == LayerMask.NameToLayer("Ground")) {			
			// A platform with no delay falls on first contact.
			if(delay > 0) {
				startDelayCountdown ();
			}
			else {
				StartFalling ();
			}
		} 
		
	}

	private void startDelayCountdown() {
		delayRunning = true;
	}
}
