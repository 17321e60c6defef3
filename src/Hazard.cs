/*
 * Base contact hazard: when an object named Balthazar collides, calls its getHit with this object
 * and smartsHitFactor, which defaults to 5.
 */
using UnityEngine;

public class Hazard : MonoBehaviour {

	public float smartsHitFactor = 5f;
	public Hazard () {

	}

	public virtual void OnCollisionEnter2D (Collision2D collision) {
		if(collision.gameObject.name == "Balthazar"){
			collision.gameObject.GetComponent<BalthazarController>().getHit(this.gameObject, smartsHitFactor);
		}
	}
}
