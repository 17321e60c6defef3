/*
 * Opens the fridge portal once Balthazar comes close and plays the well-done message. It then
 * brightens the light until the opening animation reaches its Open state. After that, each frame
 * spins the whirl, pulses the light and shows the victory button.
 */
using UnityEngine;
using UnityEngine.UI;

public class FridgePortal : MonoBehaviour {

	private bool open;
	private bool whirlInitialized;


	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Returns the squared distance, so the threshold of 5 below means within about 2.24 units.
	/// </summary>
	public float getDistanceFromBalthazar() {
		Vector3 balthazarPosition = GameObject.Find("Balthazar").transform.position;
		return (this.transform.position - balthazarPosition).sqrMagnitude;
	}

	void FixedUpdate() {
		if (getDistanceFromBalthazar() < 5) {
			// open latches, so the trigger and the message fire only once.
			if (!open) {
				this.GetComponent<Animator>().SetTrigger("Opening");
				open = true;
				GameObject.Find("Balthazar").GetComponent<BalthazarController>().applyEffect(new AnimateWellDoneMessageEffect(3f));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (open) {
			// Grows by 0.01 per frame until the Open state sets it to 4.
			GameObject.Find("FridgePortalLight").GetComponent<Light>().intensity += (0.01f);
		}
		if (open) {
			if (!whirlInitialized) {
				if (this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open")) {
					GameObject.Find("FridgePortalWhirl").GetComponent<SpriteRenderer>().enabled = true;
					GameObject.Find("FridgePortalLight").GetComponent<Light>().intensity = 4;
					whirlInitialized = true;
				}
			}
		}

		if (whirlInitialized) {
			GameObject.Find("FridgePortalWhirl").transform.Rotate(new Vector3(0, 0, 1));
			// The absolute sine keeps intensity between 2 and 5.
			GameObject.Find("FridgePortalLight").GetComponent<Light>().intensity = 2 + 3 * Mathf.Abs(Mathf.Sin(Time.time * 2));
			Cursor.visible = true;
			GameObject.Find("ButtonText").GetComponent<Text>().enabled = true;
			GameObject.Find("VictoryButton").GetComponent<Button>().enabled = true;
			GameObject.Find("VictoryButton").GetComponent<Shadow>().enabled = true;
			GameObject.Find("VictoryButton").GetComponent<Outline>().enabled = true;
			GameObject.Find("VictoryButton").GetComponent<Image>().enabled = true;
		}
	}
}
