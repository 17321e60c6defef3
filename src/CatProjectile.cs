/*
 * Spins a thrown cat until it is falling faster than 1 unit per second within 3 units of the
 * player. It then enables its box collider, swaps to the plain cat sprite and stands upright.
 * Destroying it lowers the boss's catCount.
 */
using UnityEngine;

public class CatProjectile : MonoBehaviour {
	public bool landed;
	public Rigidbody2D r;


	public void OnDestroy () {
		if (GameObject.Find ("LinuxTheFatCat") != null) {
			GameObject.Find ("LinuxTheFatCat").GetComponent<CatBoss> ().catCount--;
		}
	}

	// Use this for initialization
	void Start () {
		r = GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!landed) {
			transform.Rotate(new Vector3(0,0,4));
			Vector3 diff = transform.position - GameObject.Find("Balthazar").transform.position;
			if(r.velocity.y < -1 && diff.magnitude <3) {
				GetComponent<BoxCollider2D>().enabled = true;
				GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Enemies/cat");
				transform.rotation = Quaternion.Euler (0, 0, 0);
				landed = true;
			}
		}
	}
}
