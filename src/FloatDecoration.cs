/*
 * Floats an object around its start position: x and z follow sin(time) and y follows cos(time),
 * tracing an ellipse that repeats about every 6.28 seconds.
 */
using UnityEngine;

public class FloatDecoration : MonoBehaviour {
	public Vector3 startPos;
	public float floatXRange;
	public float floatYRange;
	public float floatZRange;
	public float floatSpeed;


	// Use this for initialization
	void Start () {
		startPos = transform.position;
	}
	
	void FixedUpdate () {
		Vector3 pos = transform.position;
		pos.x = startPos.x + floatXRange*Mathf.Sin(Time.time);
		pos.y = startPos.y + floatYRange*Mathf.Cos(Time.time);
        pos.z = startPos.z + floatZRange * Mathf.Sin(Time.time);
        transform.position = pos;
		
	}
}
