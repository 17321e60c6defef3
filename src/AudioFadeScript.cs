/*
 * Each frame, while fadeIn or fadeOut is set, moves the attached AudioSource volume by 0.01 and
 * clears that flag once the volume nears 1 or 0.
 */
using UnityEngine;

public class AudioFadeScript : MonoBehaviour {

	public bool fadeOut = false;
	public bool fadeIn = false;


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (fadeIn == true) {
			fadeMusicIn();		
		}
		if (fadeOut == true) {
			fadeMusicOut();
		}
	}

	void fadeMusicOut () {
		AudioSource aS = this.GetComponent<AudioSource> ();
		// A full fade from 1 down to 0.01 takes about 99 frames.
		aS.volume -= 0.01f;
		if (aS.volume <= 0.01f) {
			fadeOut = false;
		}
	}

	void fadeMusicIn () {
		AudioSource aS = this.GetComponent<AudioSource> ();
		aS.volume += 0.01f;
		if (aS.volume >= 0.99f) {
			fadeIn = false;
		}
	}

}
