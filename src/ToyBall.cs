using UnityEngine;

public class ToyBall : Attraction {

	/* Summary:
	 * 	This is the ball object that is capable of moving towards Balthazar when he is nearby.
	 *  Its strength of attraction depends on its distance from Balthazar.
	 *  Balthazar can hold the ball and throw it.
	 *  The ball's speed is capped on both axes.
	 *  There is a friction effect on the ball.
	 *  The ball bounces off of any object with which it collides.
	 *  The ball is able to damage enemies.
	 */

	public float speedCapX = 10f;
	public float speedCapY = 10f;
	Rigidbody2D r;
	public bool ballReached;
	public bool held;
	public bool grabbedFlag;
	public float attractionFactor = 1f;

	// Use this for initialization
	public override void Start () {
		base.Start();
		r = this.GetComponent<Rigidbody2D>();
	}

	/// <summary>
	/// GetKeyUp is read once per rendered frame, so it is polled here rather than in FixedUpdate,
	/// where a key-up frame could be missed.
	/// </summary>
	void Update() {
		checkForKeyRelease();
	}

	// Perform physics calculations in this method.
	// Update is for the system.
	// FixedUpdate is for game objects.
	public override void FixedUpdate () {
		base.FixedUpdate();

		
		// Capping runs before friction, so a capped speed is then reduced by 1%.
		capBallSpeed();
		applyFriction();
	}

	private void checkForKeyRelease() {

		// grabbedFlag blocks another grab or release until the key is let go, so a held key cannot
		// toggle the ball every tick.
		if (grabbedFlag) {
			if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.Joystick1Button2))
				grabbedFlag = false;
		}
	}

	public override bool isInRange() {
		// Do this if held = true.
		if (held)
			return false;
		
		return base.isInRange();
	}

	// Called when ball gets touched by another collider2D.
	public void OnCollisionEnter2D(Collision2D collision) {

		if (collision.gameObject.layer == LayerMask.NameToLayer("Enemies")) {
			// The cat boss is hit only when not Wounded, not invincible and Balthazar is alive,
			// and the ball is then destroyed; other enemies are hit on every collision and the
			// ball stays.
			if (collision.gameObject.name == "LinuxTheFatCat") {
				if (!collision.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Wounded") && !collision.gameObject.GetComponent<CatBoss>().invincible && !b.dead) {
					collision.gameObject.GetComponent<Enemy>().getHit(this.gameObject);
					reverseAttraction();
					Destroy(this.gameObject);
				}
			}
			else {
				collision.gameObject.GetComponent<Enemy>().getHit(this.gameObject);
			}
		}
	}

	// When Balthazar grabs or releases the ball.
	public void OnTriggerStay2D(Collider2D collision) {
		
		if (collision.gameObject.name == "Balthazar") {
			// Shadows the field b with the same lookup.
			BalthazarController b = GameObject.Find("Balthazar").GetComponent<BalthazarController>();

			if (!b.holdingBall) {
				if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.Joystick1Button2)) {
					if (!grabbedFlag && !b.hanging)
						balthazarGrabsBall();
				}
			}
			else {
				if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.Joystick1Button2)) {
					if (!grabbedFlag && !b.hanging)
						balthazarReleasesBall();
				}
			}

		}
	}


	// Description:
	// Releases ball from balthazar's control.
	public void balthazarReleasesBall() {
		this.GetComponent<CircleCollider2D>().enabled = true;
		r.isKinematic = false;
		r.gravityScale = 1;
		// Parented back to Characters so the ball stops following Balthazar.
		this.transform.parent = GameObject.Find("Characters").transform;
		b.holdingBall = false;
		held = false;
		grabbedFlag = true;
		// Throws with Balthazar's velocity plus 1 sideways and 1 up: (3, 0) gives (4, 1).
		// Mathf.Sign(0) is 1, so standing still throws right.
		this.GetComponent<Rigidbody2D>().velocity = b.r.velocity + new Vector2(Mathf.Sign(b.r.velocity.x) * 1f, 1f);
	}

	// Description:
	// Grab ball.
	void balthazarGrabsBall() {
		grabbedFlag = true;
		// Collider off and kinematic with no gravity, so the carried ball neither hits Balthazar
		// nor falls.
		this.GetComponent<CircleCollider2D>().enabled = false;
		this.transform.parent = b.transform;
		r.velocity = new Vector2(0, 0);
		r.isKinematic = true;
		r.gravityScale = 0;
		b.holdingBall = true;
		// Placed on the side he faces, 0.453 out and 0.04 up.
		if (!b.gameObject.GetComponent<SpriteRenderer>().flipX) {
			this.transform.localPosition = new Vector3(0.453f, 0.04f, 0);
		}
		else {
			this.transform.localPosition = new Vector3(-0.453f, 0.04f, 0);
		}
		held = true;
	}


	void applyFriction() {
		// Removes 1% per physics step; at 50 steps per second, about 60% of the speed remains
		// after one second.
		r.velocity = r.velocity * 0.99f;

		r.angularVelocity = r.angularVelocity * 0.99f;
	}

	void capBallSpeed() {
		Vector2 v = r.velocity;
		// Each component is clamped to its cap in both directions.
		if (Mathf.Abs(r.velocity.y) > this.speedCapY) {
			v.y = speedCapY * Mathf.Sign(r.velocity.y);
		}
		if (Mathf.Abs(r.velocity.x) > this.speedCapX) {
			v.x = speedCapX * Mathf.Sign(r.velocity.x);
		}
		r.velocity = v;
	}

	public override void attractBalthazar(float d) {
		if (!held) {
			Vector3 moveDirection = (this.b.transform.position - this.transform.position).normalized;
			// Zeroing y after normalising shortens the pull: an offset of (3, 4) gives 0.6 times
			// attractionFactor.
			moveDirection.y = 0;
			// Negated, so the force points from Balthazar toward the ball.
			b.applyExternalForce(-moveDirection * this.attractionFactor);
		}
	}
}
