/*
 * Scare whose emission pushes Balthazar away and animates two child wave sprites. Start finds the
 * WaveEffect and WaveEffect1 children and records the sprite width used to scale them.
 * startEmitting shows the waves, Emit sizes them from the emission counter and scrolls their noise
 * texture, and endEmission hides and shrinks them. Contact hits Balthazar with factor 0.
 */
using UnityEngine;

public class HotBath : Scare {

	private float waveEffectSize;
	private GameObject WaveEffect;
	private GameObject WaveEffect1;

	public Vector2 offset;
	public float scareFactorX = 1f;
	public float scareFactorY = 0.2f;

	public HotBath () {

	}
	
	public override void Start () {
		base.Start ();
		foreach(Transform child in transform) { 
			if(child.gameObject.name == "WaveEffect"){
				WaveEffect = child.gameObject;
			}
			if(child.gameObject.name == "WaveEffect1"){
				WaveEffect1 = child.gameObject;
			}
		}
		// A child named WaveEffect with a sprite must exist, or this line throws.
		waveEffectSize = WaveEffect.GetComponent<SpriteRenderer> ().sprite.bounds.size.x;
		this.offset = new Vector2 (0, 0);
	}
	public void OnCollisionExit2D (Collision2D collision) {
		if(collision.gameObject.name == "Balthazar"){
		}
	}
	
	public void OnCollisionEnter2D (Collision2D collision) {
		if(collision.gameObject.name == "Balthazar"){
			collision.gameObject.GetComponent<BalthazarController>().getHit(this.gameObject, 0f);
		}
	}

	public override void FixedUpdate () {
		base.FixedUpdate ();
	}

	public override void scareBalthazar(float v){
		base.scareBalthazar (v);
		//only applies to player, makes them blow backwards
		float xDirection = Mathf.Sign (b.transform.position.x - transform.position.x);
		float yDirection = Mathf.Sign (b.transform.position.y - transform.position.y);
		// The push points away from the bath on each axis, and the vertical part only applies when
		// Balthazar is already rising at 0.2 or more; at velocity.y 0.1 the force is
		// (±scareFactorX, 0).
		float possibilityOfJumpY = 1f;
		if (b.r.velocity.y < 0.2f) {
			possibilityOfJumpY = 0;		
		}
		Vector2 forceExerted = new Vector2 (xDirection * scareFactorX, yDirection * scareFactorY * possibilityOfJumpY);
		b.applyExternalForce (forceExerted);
	}

	public void Update () {
		if (offset.y > 0.5f) {
			offset.y = 0;		
		}
		offset += new Vector2 (0, 0.001f);
	}

	public override void Emit () {
		base.Emit ();
		// Sizes shrink as emitCounter rises: with emitTime 4 and emitCounter 1, percentageSize is
		// 0.75 and percentageSize1 is 0.8, so the second wave trails slightly.
		float percentageSize = 1-(emitCounter / emitTime);
		float percentageSize1 = 1-(emitCounter / (emitTime+1));

		// At this scale one sprite width spans the full 2 * xRange.
		float totalSize = ((xRange*2) / waveEffectSize);
		float absoluteSize = totalSize * percentageSize;
		float absoluteSize1 = totalSize * percentageSize1;
		if (offset.x > 0.1f) {
			offset.x = 0;		
		}
		if (offset.y > 0.1f) {
			offset.y = 0;		
		}
		offset += new Vector2 (0.01f, 0.01f);
		// sharedMaterial is changed, so every renderer using that material scrolls too.
		WaveEffect.GetComponent<SpriteRenderer>().sharedMaterial.SetTextureOffset("_NoiseTex", offset);
		WaveEffect1.GetComponent<SpriteRenderer>().sharedMaterial.SetTextureOffset("_NoiseTex", offset);
		WaveEffect.transform.localScale = new Vector3 (absoluteSize, absoluteSize, absoluteSize);
		WaveEffect1.transform.localScale = new Vector3 (absoluteSize1, absoluteSize1, absoluteSize1);
	}

	public override void startEmitting (){
		base.startEmitting ();
		WaveEffect.GetComponent<SpriteRenderer> ().enabled = true;
		WaveEffect1.GetComponent<SpriteRenderer> ().enabled = true;
	}

	public override void endEmission () {
		base.endEmission ();
		WaveEffect.GetComponent<SpriteRenderer> ().enabled = false;
		WaveEffect.transform.localScale = new Vector3 (.01f, .01f, .01f);
		WaveEffect1.GetComponent<SpriteRenderer> ().enabled = false;
		WaveEffect1.transform.localScale = new Vector3 (.01f, .01f, .01f);
	}
}
