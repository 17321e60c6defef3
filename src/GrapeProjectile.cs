/*
 * Projectile fired by Grapes. Start applies the velocity and gravity choice set by the spawner. A
 * hit on Balthazar, the ground or another hazard triggers the "Hit" animation, and FixedUpdate
 * destroys the projectile once the animator reaches "Done" or once it is more than 15 units from
 * where it started.
 */
using UnityEngine;

public class GrapeProjectile : Hazard {

	public Vector2 startVelocity;
	public Rigidbody2D r;
	public Vector3 startPosition;
	public bool affectedByGravity = true;
	private bool beingDestroyed = false;
	public GrapeProjectile () {

	}

	public void Start (){
		r = GetComponent<Rigidbody2D>();
		startPosition = transform.position;
		r.velocity = this.startVelocity;
		if (!this.affectedByGravity) {
			this.r.gravityScale = 0;		
		}
	}

	public void OnCollisionExit2D (Collision2D collision) {
		if(collision.gameObject.name == "Balthazar"){
		}
	}

	public override void OnCollisionEnter2D (Collision2D collision) {
		if(collision.gameObject.name == "Balthazar"){
			// Damage factor 0, unlike the base Hazard default of 5.
			collision.gameObject.GetComponent<BalthazarController>().getHit(this.gameObject, 0);
			GetComponent<Animator>().SetTrigger("Hit");
			this.beingDestroyed = true;
		}
		if(collision.gameObject.layer == LayerMask.NameToLayer("Ground") || collision.gameObject.layer == LayerMask.NameToLayer("Hazards")){
			GetComponent<Animator>().SetTrigger("Hit");
			this.beingDestroyed = true;
		}
	}

	public void FixedUpdate () {
		if (this.beingDestroyed) {
			if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Done")) {
				Destroy(this.gameObject);
			}
		}
		// Gravity is reapplied from the flag on every physics step.
		if (this.affectedByGravity) {
			r.gravityScale = 1;
		}else{
			r.gravityScale = 0;		
		}
		if (Mathf.Sqrt ((this.startPosition - transform.position).sqrMagnitude) > 15f) {
			Destroy(this.transform.gameObject);
		}
	}
}
