using UnityEngine;

public class CatScript : Enemy {

	// Use this for initialization
	public override void Start () {
        // Runs the shared Enemy setup; CatScript adds none of its own.
        base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	}

}
