/*
 * Makes a light flicker by moving it along z and varying its intensity and range. Each is a sine
 * around the value read in Start, with its own speed and amplitude.
 */
using UnityEngine;

public class Flicker : MonoBehaviour {
	private Light l;
	public float phase;
	public float intensityRange = 1;
	public float intensitySpeed = 1;
	public float moveRange = 1;
	public float moveSpeed = 1;
	private float startZDistance = -1;
	private float startIntensity = 1;
	private float startRange = 1;
	public float rangeRange = 1;
	public float rangeSpeed = 1;



	// Use this for initialization
	void Start () {
		l = GetComponent<Light> ();
		startRange = l.range;
		startIntensity = l.intensity;
		startZDistance = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		moveLight (l, phase);
		changeIntensity (l, phase);
		changeRange (l, phase);
	}

	private void changeRange (Light light, float phase) {
		float newRange = startRange;
		// The shared phase shifts all three waves in time, so lights with different phases flicker
		// out of step; e.g. range 5 with rangeRange 1 swings between 4 and 6.
		newRange += Mathf.Sin ((Time.time + phase) * rangeSpeed) * rangeRange;

		light.range = newRange;
	}

	private void moveLight (Light l, float phase) {
		float newPosition = startZDistance;
		newPosition += Mathf.Sin ((Time.time + phase) * moveSpeed)*moveRange;
		l.transform.position = new Vector3(l.transform.position.x, l.transform.position.y, newPosition);
	}

	private void changeIntensity (Light l, float phase) {
		float intensity = startIntensity;
		intensity += Mathf.Sin ((Time.time+phase) * intensitySpeed) * intensityRange;

		l.intensity = intensity;
	}
}
