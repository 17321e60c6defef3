/*
 * Starts the boss fight once, when the object named Balthazar enters this trigger. It marks the
 * player controller as fighting a boss and gives it taunt and camera shake effects, crossfades
 * from the level music to the boss music, and clamps the camera to the arena. It then shows the
 * boss life UI, calls peeOnCheckPoint on the hydrant and destroys itself so the trigger cannot
 * fire again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatBossInitializer : MonoBehaviour {
	
	public void OnTriggerEnter2D (Collider2D collision) {
		if (collision.gameObject.name == "Balthazar") {

			BalthazarController b = collision.gameObject.GetComponent<BalthazarController>();
			b.fightingBoss = true;
			b.applyEffect(new BossTauntEffect(b));
			b.applyEffect(new CameraShakeEffect(1f, 0.03f, 0f));

			GameObject.Find ("BossFightMusic").GetComponent<AudioFadeScript>().fadeIn = true;
			// A pending fade-in on the level music is cancelled first so it does not run against
			// the fade-out set next.
			if(GameObject.Find ("MusicManager").GetComponent<AudioFadeScript>().fadeIn)
			{
				GameObject.Find ("MusicManager").GetComponent<AudioFadeScript>().fadeIn = false;
			}
			GameObject.Find("MusicManager").GetComponent<AudioFadeScript>().fadeOut = true;
			GameObject.Find("BossFightMusic").GetComponent<AudioSource>().Play();

			setCameraConstrains();

			activateUIBossElements();
			GameObject.Find("BossFightHydrant").GetComponent<Hydrant>().peeOnCheckPoint();
			Destroy(gameObject);
		}
	}

	private void setCameraConstrains() {

		FollowPlayerCamera cameraController = GameObject.Find ("MainCamera").GetComponent<FollowPlayerCamera>();
		// Only these three bounds are set; the others keep their values.
		cameraController.constrainXmin = 348.0001f;
		cameraController.constrainYmax = 20.39f;
		cameraController.constrainXmax = 365.4501f;
	}

	private void activateUIBossElements() {
		GameObject.Find ("LifeHeart1").GetComponent<SpriteRenderer> ().enabled = true;
		GameObject.Find ("LifeHeart2").GetComponent<SpriteRenderer> ().enabled = true;
		GameObject.Find ("LifeHeart3").GetComponent<SpriteRenderer> ().enabled = true;
		GameObject.Find ("BossLabel").GetComponent<Text> ().enabled = true;
		GameObject.Find ("LifeBox").GetComponent<SpriteRenderer> ().enabled = true;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
