/*
 * Hazard whose collision entry uses the base Hazard damage with smartsHitFactor.
 */
using UnityEngine;

public class ChocolateBlock : Hazard {

	// Use this for initialization
	public ChocolateBlock () {
	
	}

	public void OnCollisionExit2D (Collision2D collision) {
		if(collision.gameObject.name == "Balthazar"){

		}
	}

	public override void OnCollisionEnter2D (Collision2D collision) {
		base.OnCollisionEnter2D (collision);
	}

}
