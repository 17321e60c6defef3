/*
 * Base enemy that patrols the ground, attacks the player when close and dies on a hit. Each
 * physics step, if it is not dead and its vertical speed is about zero, it tries AttackBehaviour
 * and patrols only if no attack began. An attack already underway is driven by Attack instead.
 * Start caches the player, rigidbody and animator and registers the enemy in GameLoop's m list.
 */
using UnityEngine;

public class Enemy : Mob {

	public BalthazarController b;
	public Rigidbody2D r;

	public string attackAnimationStateName = string.Empty;

	public float speed = 0.1f;
	public float direction = 1;
	public bool attacking = false;
	public bool engageAttackCollider = false;
	public bool activeAttackCollider = false;

	private bool moving = true;
	public float attackThreshold = 0.8f;

	public bool dead = false;

	public virtual void Start() {
		b = GameObject.Find ("Balthazar").GetComponent<BalthazarController>();
		r = GetComponent<Rigidbody2D>();
		a = GetComponent<Animator>();
		GameObject.Find ("GameLoop").GetComponent<GameLoop>().m.Add (this);
	}

	public virtual void specialHitEffect(BalthazarController b) {

	}

	public virtual void FixedUpdate() {
		if (!dead) {
			if (Mathf.Abs (GetComponent<Rigidbody2D> ().velocity.y) <= 0.001f) {
				if (!attacking) {
					AttackBehaviour ();
					if (!attacking) {
						MoveBehaviour ();
					}
				} else {
					
					Attack ();
		
				}
			}
		}
	}

	/// <summary>
	/// Runs across several steps: stop, wait for the animator to enter attackAnimationStateName,
	/// and enable the AttackCollider child on the next step. It then waits until the animator
	/// leaves that state to disable the collider and clear the flags so patrol can resume.
	/// </summary>
	public virtual void Attack() {
		if (moving) {
			stopMoving();
		}
		if (!engageAttackCollider) {
			checkForAttackEngagingAnimation ();
		} else {
			if (!activeAttackCollider) {
				activeAttackCollider = true;
				enableAttackCollider();
			}
			else {
				waitForAttackToEnd();
			}
		}
	}

	public virtual void getHit(GameObject g) {
		// Dies toward the side away from the hitter, taken from the sign of the x offset from g to
		// this enemy.
		float dir = Mathf.Sign ((transform.position - g.transform.position).x);
		die (dir);
	}

	public override void die(float dir) {

		dead = true;
		applyEffect (new EnemyDied(this, dir));

	}



	private void waitForAttackToEnd() {
		if (!a.GetCurrentAnimatorStateInfo(0).IsName(attackAnimationStateName)) {
			resetAttackFlags();
			disableAttackCollider();
		}
	}
	
	private void disableAttackCollider() {
		foreach (Transform t in transform) {
			if (t.gameObject.name == "AttackCollider") {
				t.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			}
		}
	}

	private void resetAttackFlags() {
		attacking = false;
		activeAttackCollider = false;
		engageAttackCollider = false;
	}

	public virtual void checkForAttackEngagingAnimation() {
		if (a.GetCurrentAnimatorStateInfo (0).IsName (attackAnimationStateName)) {
			engageAttackCollider = true;
		}
	}

	private void stopMoving() {
		r.velocity = new Vector2 (0, r.velocity.y);
		a.SetFloat ("WalkingSpeed", 0);
		moving = false;
	}

	public virtual void MoveBehaviour() {

		// Walks on while ground lies ahead and no wall blocks; otherwise it turns around, once per
		// step.
		if (Mathf.Abs (r.velocity.y) < 0.001f) {
			if (thereIsAPlatform (direction) && !thereIsAWall (direction)) {
				move (direction);		
			} else {
				direction = direction * -1;
				Flip ();		
			}
		}
	}

	public virtual void AttackBehaviour() {

		float dist = distanceToBalthazar ();

		// Also requires the player to be less than 0.2 above this enemy (any amount below passes);
		// the enemy then turns to face the player and starts the attack.
		if (dist <= attackThreshold) {

			Vector3 diff = b.transform.position - transform.position;
			if(diff.y < 0.2f){
				if(Mathf.Sign(diff.x) != direction){
					Flip ();
					direction = Mathf.Sign(diff.x);
				}
				a.SetTrigger ("Attacking");
				attacking = true;
			}

		}
	}

	private void enableAttackCollider() {

		foreach (Transform t in transform) {
			if (t.gameObject.name == "AttackCollider") {
				t.gameObject.GetComponent<BoxCollider2D>().enabled = true;
			}
		}
	}

	private float distanceToBalthazar() {

		// Returns the square root of the distance, so the default threshold 0.8 is met within 0.64
		// units.
		return Mathf.Sqrt ((transform.position - b.transform.position).magnitude);
	}

	private bool thereIsAWall(float direction) {

		// A thin box, 0.1 wide and the collider's height, set half a unit ahead is cast 0.1
		// further against the Ground layer only.
		if(Physics2D.BoxCast(transform.position - new Vector3(-direction/2,0,0), new Vector2(0.1f,getColliderSizeY()), 0, new Vector2(direction, 0), 0.1f, 1<< LayerMask.NameToLayer("Ground")).collider != null) {
			return true;
		}
		return false;
	}
	private void Flip () {
		GetComponent<SpriteRenderer>().flipX = !GetComponent<SpriteRenderer>().flipX;
		foreach (Transform t in transform) {
			// Mirrors each child's x scale and sets its y and z scale to 1.
			t.localScale = new Vector3(t.localScale.x*-1,1,1);
		}
	}

	private void move (float direction) {
		r.velocity = new Vector2 (direction*speed, r.velocity.y);
		a.SetFloat ("WalkingSpeed", speed);
		moving = true;
	}

	private bool thereIsAPlatform (float direction) {

		// A 0.5 by 0.1 box, half a unit ahead and half the collider height plus 0.1 below the
		// position, is cast 0.1 forward on Ground; no hit means an edge.
		if(Physics2D.BoxCast(transform.position - new Vector3(-direction/2,getColliderSizeY()/2+0.1f,0), new Vector2(0.5f,0.1f), 0, new Vector2(direction, 0), 0.1f, 1<< LayerMask.NameToLayer("Ground")).collider != null) {
			return true;
		}
		return false;
	}



	private float getColliderSizeY() {
		return GetComponent<BoxCollider2D>().size.y;
	}
}
