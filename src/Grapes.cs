/*
 * Hazard that spawns a GrapeProjectile child each time its counter passes grapeSpawnTime, counting
 * physics time, and hits Balthazar with factor 0 on contact.
 */
using UnityEngine;

public class Grapes : Hazard {

	public float grapeSpawnTime = 3f;
	public float grapeSpawnCounter;
	public Vector2 GrapeSpeed = new Vector2(0f,0f);
	public bool randomXSpeed;
	public bool randomSpawn;
	public bool affectedByGravity = true;

	public Grapes () {
	
	}

	public void OnCollisionExit2D (Collision2D collision) {
		if(collision.gameObject.name == "Balthazar"){
		}
	}

	public override void OnCollisionEnter2D (Collision2D collision) {
		if(collision.gameObject.name == "Balthazar"){
			collision.gameObject.GetComponent<BalthazarController>().getHit(this.gameObject, 0);
		}
	}

	public void FixedUpdate () {
		if (this.grapeSpawnCounter > this.grapeSpawnTime) {
			spawnGrape();
			if(this.randomSpawn){
				// A random restart shortens the next wait: restarting at 1.2 with grapeSpawnTime 3
				// leaves about 1.8 seconds before the next grape.
				this.grapeSpawnCounter = UnityEngine.Random.Range (0f, this.grapeSpawnTime);
			}else{
				this.grapeSpawnCounter = 0;
			}
		} else {
			this.grapeSpawnCounter += Time.fixedDeltaTime;		
		}
	}

	void spawnGrape () {
		GameObject p = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Hazards/GrapeProjectile"));
		p.transform.parent = transform;
		GrapeProjectile g = p.GetComponent<GrapeProjectile>();
		g.affectedByGravity = this.affectedByGravity;
		p.transform.localPosition = new Vector3 (0, -1f, 0);
		p.transform.rotation = transform.rotation;
		Vector2 gravity;
		if(this.randomXSpeed){
			gravity = new Vector2 (UnityEngine.Random.Range(-1.5f,1.5f), -6f);
		}else{
			gravity = new Vector2 (0, -6f);
		}
		// The velocity (x random in -1.5..1.5 or 0, y -6) is rotated into world space by this
		// object's rotation, so a rotated spawner fires along its own down; GrapeProjectile.Start
		// applies it.
		g.startVelocity = transform.TransformDirection(gravity);
	}
}
