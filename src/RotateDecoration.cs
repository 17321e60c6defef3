/*
 * Turns the object each physics step by range × sin(deltaTime) degrees per axis; at a 0.02-second
 * step that is about 0.02 × range.
 */
using UnityEngine;

public class RotateDecoration : MonoBehaviour {
	public Vector3 originalRotation = new Vector3(0,0,0);
	public float rotateXRange;
	public float rotateYRange;
	public float rotateZRange;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		transform.Rotate (new Vector3(rotateXRange*Mathf.Sin(Time.deltaTime),rotateYRange*Mathf.Sin(Time.deltaTime),rotateZRange*Mathf.Sin(Time.deltaTime)));
	}
}
