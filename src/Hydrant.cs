/*
 * Turns a hydrant into the saved checkpoint and shows whether a hydrant can be peed on.
 * peeOnCheckPoint switches the sprite, records this hydrant on GameLoop and saves. Outside boss
 * fights it also freezes Balthazar and plays the well-done message, then lights the hydrant.
 * Update then spins the bone child of a checkpoint hydrant each frame.
 */
using UnityEngine;

public class Hydrant : MonoBehaviour {

	public bool checkPoint;		// If this hydrant is the last checkpoint.
	public bool bossfight;		// Is this hydrant used for a boss segment.


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (checkPoint) {
			foreach (Transform child in this.transform) {
				if (child.gameObject.name == "HydrantBone") {
					// Rotates 1 degree per frame, so the spin speed follows the frame rate.
					child.Rotate(0, 0, 1);
				}
			}
		}
	}

	public void peeOnCheckPoint() {
		checkPoint = true;
		this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Devices/Hydrant/statechange");
        // Recorded before saveGame runs, so that call happens with this hydrant already set as the
        // last checkpoint.
        GameObject.Find("GameLoop").GetComponent<GameLoop>().lastCheckPoint = this;
		GameObject.Find("GameLoop").GetComponent<GameLoop>().saveGame();

		if (!bossfight) {
			animateWellDoneMessage();
		}


		foreach (Transform child in this.transform) {
			if (child.gameObject.name == "HydrantLight") {
				child.gameObject.GetComponent<Light>().intensity = 3;
			}
			if (child.gameObject.name == "HydrantBone") {
				child.gameObject.GetComponent<SpriteRenderer>().enabled = true;
			}
		}
	}

	void animateWellDoneMessage() {
		BalthazarController b = GameObject.Find("Balthazar").GetComponent<BalthazarController>();
		b.applyEffect(new FreezeEffect(1f));
		b.applyEffect(new AnimateWellDoneMessageEffect(3f));
	}

	internal void startAnimatingPeePossibility()
	{
		// Checkpoint hydrants are skipped here and in the stop method, so they keep their
		// checkpoint sprite and visible bone.
		if (!checkPoint) {
			this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Devices/Hydrant/hydrant");
			foreach (Transform child in this.transform) {
				if (child.gameObject.name == "HydrantBone") {
					child.gameObject.GetComponent<SpriteRenderer>().enabled = true;
				}
			}
		}
	}

	public void stopAnimatatingPeePossibility() {
		if (!checkPoint) {
			this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Devices/Hydrant/hydrant_simple");
			foreach (Transform child in this.transform) {
				if (child.gameObject.name == "HydrantBone") {
					child.gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
		}
	}
}
