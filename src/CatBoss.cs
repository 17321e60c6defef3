/*
 * Drives the cat boss fight, and its FixedUpdate replaces Enemy's patrol loop. While
 * fightInitialized is set, a timer runs toward reactionTime minus a bonus that grows with lost
 * health. When it runs out, takeAction picks at random between throwing two arcing cats, starting
 * a CatBossJump and scaring with a camera shake, and it sets the next reactionTime. getHit counts
 * health down from originalHealth, starts a second phase with a doubled cat limit when the last
 * point goes, and ends the fight on a hit at 0.
 */
using UnityEngine;
using XInputDotNetPure;
using UnityEngine.UI;
using System.Collections.Generic;

public class CatBoss : Enemy {
	public int health = 3;
	public float reactionTime = 4.0f;
	public float reactionTimeCounter;

	public List<GameObject> waves;
	public float scareRange = 5f;
	public float waveSpeed = 0.05f;

	public bool fightInitialized;
	public bool invincible;
	public bool defeated;

	public bool emitting;
	/// <summary>
	/// Never reset, so once 1.5 seconds of emitting have passed, all four waves grow on every call.
	/// </summary>
	private float emitCycleCounter;

	public float projectileCatSpeed = 1f;
	public float catLimit = 9f;
	/// <summary>
	/// Cats in flight: spawnCat adds one and each CatProjectile subtracts one when it is destroyed.
	/// </summary>
	public float catCount;

	public Vector3 originalPosition;

	private float lostHealthParam;

	public int originalHealth = 3;

	public override void Start() {

		base.Start ();
		originalPosition = transform.position;
		waves = new List<GameObject> ();
		waves.Add (GameObject.Find("CatWaveEffect"));
		waves.Add (GameObject.Find("CatWaveEffect1"));		
		waves.Add (GameObject.Find("CatWaveEffect2"));		
		waves.Add (GameObject.Find("CatWaveEffect3"));
		health = originalHealth;
	}

	/// <summary>
	/// Wave i grows only after emitCycleCounter passes 0.5*i, so the rings start half a second
	/// apart in list order. A wave wider than scareRange restarts at 0.01; with waveSpeed 0.05 and
	/// scareRange 5 that happens after 100 physics steps, at 5.01.
	/// </summary>
	public void emitScareWaves() {
		emitCycleCounter += Time.deltaTime;
		float diff = 0.0f;
		foreach (GameObject wave in waves) {
			if (emitCycleCounter > diff) {
				wave.transform.localScale += new Vector3 (waveSpeed, waveSpeed, 0.01f);
			}
			if (wave.transform.localScale.x > scareRange) {
				wave.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
			}
			diff += 0.5f;
		}
	}

	public void OnTriggerEnter2D (Collider2D collision) {
		if (collision.gameObject.name == "Door") {
			collision.gameObject.GetComponent<DoorShatter>().shatter = true;
		}
	}

	public void OnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.layer == LayerMask.NameToLayer("Ground")) {
			r.velocity = new Vector2(0,0);
		}
	}

	private void spawnCat() {

		Vector3 v = b.transform.position - transform.position;

		float distance = v.magnitude;

		float accelY = -5; 
		float dY = v.y;

		float gravity = Mathf.Abs(Physics2D.gravity.y);
		float dX = Mathf.Abs (v.x);

		v.x += Random.Range (-2.0f, 2.0f);
		v.y += Random.Range (-1.0f, 1.0f);

		float vY = 0;
		float time = 0;

		// Above the boss, vY = sqrt(2g·dY + 25) makes the cat reach the player's height already
		// falling at speed 5, after (vY + 5)/g seconds. Level or below, it launches at 4 and the
		// time is the usual fall time (4 + sqrt(16 + 2g·|dY|))/g, where the 2·8 gives that 16.
		if (dY > 0) {
			vY = Mathf.Sqrt(2 * gravity * dY + Mathf.Pow(accelY, 2));
			time = Mathf.Abs((vY - accelY) / gravity);
		} else {
			vY = 4;
			time = ((4 + Mathf.Sqrt(2 * (gravity*Mathf.Abs(dY) + 8)))/ gravity);
		}


		// E.g. g 9.81, dY 2 and a jittered x offset of 6 give vY ≈ 8.02, time ≈ 1.33 and vX ≈
		// 4.52.
		float vX = v.x/time;

		GameObject cat = Instantiate(Resources.Load("Prefabs/Enemies/CatProjectile")) as GameObject;
		cat.transform.position = transform.position;
		cat.transform.parent = GameObject.Find ("BossCats").transform;
		cat.GetComponent<Rigidbody2D>().velocity = new Vector2(vX,vY); 
		catCount++;
	}

	/// <summary>
	/// Branches on health before it is lowered. At 2 and at 1 the next life heart gets the empty
	/// sprite. At 1 the boss also drops to 0, ends and clears its effects, sets invincible, hides
	/// the jump indicator, starts a CatBossJump and doubles catLimit. A hit at 0 empties LifeHeart3
	/// and applies the defeat effect.
	/// </summary>
	public override void getHit(GameObject g) {
		r.velocity = new Vector2 (0, 0);
		// Each lost point shortens the reaction delay by 0.2 seconds, e.g. one hit on 3 health
		// takes 0.2 off; this hit's point counts, though health drops below.
		lostHealthParam = (originalHealth - health + 1) * 0.2f;
		if (health == 2) {
			GameObject.Find("LifeHeart1").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Enemies/CatBoss/catboss_nolife"); 
		}
		if (health == 1) {
			GameObject.Find("LifeHeart2").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Enemies/CatBoss/catboss_nolife");
		}
		if (health == 0) {
			GameObject.Find("LifeHeart3").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Enemies/CatBoss/catboss_nolife"); 
		}
		if (health > 1) {
			health = health - 1;
			a.Play ("Wounded");
		}
		else if(health == 1) {
			health = health - 1;
			a.Play ("Wounded");
			for (int i = 0; i < activeEffects.Count; i++) {
				activeEffects[i].onEnd();
			}
			activeEffects.Clear();
			invincible = true;
			GameObject.Find("JumpIndicator").GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("JumpIndicatorShadow").GetComponent<SpriteRenderer>().enabled = false;
			applyEffect(new CatBossJump(3f, 1.5f, true));


			catLimit *= 2;
		}
		else if(health == 0) {
			foreach (Effect e in activeEffects) {
				e.onEnd();
			}
			fightInitialized = false;
			emitting = false;
			activeEffects.Clear();
			applyEffect(new CatBossDefeatedEffect());
		}
	}

	void Update() {

	}

	/// <summary>
	/// Does not call Enemy.FixedUpdate, so the base patrol and attack logic never runs for the
	/// boss.
	/// </summary>
	public override void FixedUpdate() {

		// KillZone is enabled only in the JumpMiddle or JumpEnd state while the boss is moving
		// down.
		if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("JumpEnd") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("JumpMiddle")) {
			if (r.velocity.y < 0) {
				GameObject.Find("KillZone").GetComponent<PolygonCollider2D>().enabled = true;
			} else {
				GameObject.Find("KillZone").GetComponent<PolygonCollider2D>().enabled = false;
			}
		} else {
			GameObject.Find("KillZone").GetComponent<PolygonCollider2D>().enabled = false;
		}

		if (emitting) {
			emitScareWaves();
		} 
		if (fightInitialized) {
			moveCatArrow();
			
			// The timer neither advances nor fires during the Wounded animation. E.g. after two
			// hits the bonus is 0.4, so a reactionTime of 3 fires after 2.6 seconds.
			if (reactionTimeCounter < reactionTime - lostHealthParam) {
				if (!a.GetCurrentAnimatorStateInfo(0).IsName("Wounded")) {
					reactionTimeCounter += Time.deltaTime;
				}
			} else {
				if (!a.GetCurrentAnimatorStateInfo(0).IsName("Wounded")) {
					reactionTimeCounter = 0;
					takeAction ();
				}
			}
		}
	}

	/// <summary>
	/// x is drawn in [0,1]. Above 0.66 it throws if catCount is under catLimit, otherwise it jumps
	/// while health is above 0 or scares at 0. Above 0.33 it scares. Above 0 it jumps, or at 0
	/// health it throws without checking catLimit. A top-roll throw waits 3, a low-roll throw 1,
	/// and everything else 2.
	/// </summary>
	private void takeAction() {
		float x = Random.Range (0.0f, 1.0f);
		if(x > 0.66){
			if(catCount < catLimit){
				ThrowCatsAtBalthazar ();
				reactionTime = 3;
			}
			else if(health > 0){
				DestroyPlatform ();
				reactionTime = 2;
			}
			else{
				ScareAndShake();
				reactionTime = 2;
			}
		}
		else if(x > 0.33){
			ScareAndShake();
			reactionTime = 2;
		}
		else if(x > 0){
			if(health > 0){
				DestroyPlatform ();
				reactionTime = 2;
			}else{
				ThrowCatsAtBalthazar();
				reactionTime = 1;
			}
		}
	}

	private void SpawnPilotCat(){
		GameObject pc = Instantiate (Resources.Load ("Prefabs/Enemies/CatPilot")) as GameObject;
		pc.transform.position = transform.position + new Vector3(0,1,0);
	}

	/// <summary>
	/// Off screen, the arrow sits at 95% of the half-screen size along the player-to-boss
	/// direction, divided by the canvas scaleFactor to get canvas units. It is turned by -atan2(x,
	/// y) degrees, so a boss due right gives -90.
	/// </summary>
	private void moveCatArrow() {
		GameObject catArrow = GameObject.Find ("CatArrow");
		if (!isCatOnScreen ()) {
			float s = GameObject.Find("Canvas").GetComponent<Canvas>().scaleFactor;
			catArrow.GetComponent<SpriteRenderer>().enabled = true;
			Vector3 v = this.transform.position - b.transform.position;
			v = v.normalized;

			Camera cam = GameObject.Find ("MainCamera").GetComponent<Camera> ();

			Vector3 newPos = new Vector3 (v.x*0.95f/s*Screen.width/2, v.y*0.95f/s*Screen.height/2, 0);

			catArrow.GetComponent<RectTransform> ().localPosition = newPos;
			catArrow.transform.localRotation = Quaternion.Euler(0, 0, -Mathf.Atan2 (v.x, v.y) * Mathf.Rad2Deg);
		} else {
			GameObject.Find("HelpText").GetComponent<Text>().enabled = false;
			catArrow.GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	private bool isCatOnScreen() {
		return GetComponent<SpriteRenderer> ().isVisible;
	}

	public void ThrowCatsAtBalthazar() {
		a.SetTrigger ("Throw");
		spawnCat ();
		spawnCat ();
	}

	public void ScareAndShake() {

		float shakeMagnitude = 0.1f;
		float scareMagnitude = 3f;
		initializeMeowAnimation ();
		applyEffect (new CameraShakeEffect (3f, shakeMagnitude, 0.5f));
		applyEffect (new CatBossScareEffect(3f, scareMagnitude, 0.5f));
	}

	private void initializeMeowAnimation() {
		a.SetTrigger("Scare");
	}

	public void DestroyPlatform() {
		applyEffect (new CatBossJump (3f, 0.5f, false));
	}


}
