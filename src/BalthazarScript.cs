using UnityEngine;

public class BalthazarScript : MonoBehaviour {
    public bool fetch;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (fetch)
        {

            GetComponent<Animator>().SetBool("Running", true);
            // Runs right toward x = 40 at 0.2 units per frame, keeping the current height.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(40, transform.position.y), 0.2f);
        }
	}
}
