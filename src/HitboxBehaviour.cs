using UnityEngine;

/// <summary>
/// Carries no behaviour; it may serve only as a marker component.
/// </summary>
public class HitboxBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
