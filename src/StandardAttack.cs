/*
 * Attack collider that, when the object named Balthazar enters, reports the hit with the Enemy on
 * its parent.
 */
using UnityEngine;

public class StandardAttack : MonoBehaviour {

	private BalthazarController b;

	// Use this for initialization
	public void Start() {
		b = GameObject.Find ("Balthazar").GetComponent<BalthazarController> ();
	}

	public void OnTriggerEnter2D (Collider2D collision) {
		if (collision.gameObject.name == "Balthazar") {
			b.ohNoesGotHit( transform.parent.GetComponent<Enemy>());
		}
	}
}
