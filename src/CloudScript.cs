using UnityEngine;

public class CloudScript : MonoBehaviour {
    Vector3 startpos;
    public float direction = 1;
	// Use this for initialization
	void Start () {
        // Picks a random spin and sway direction of ±1 for each cloud.
        direction = Mathf.Sign(UnityEngine.Random.Range(-1.0f, 1.0f)); 
        startpos = transform.position;
    }
	
	// Update is called once per frame
	void Update () {

        transform.Rotate(new Vector3(0, 0, 0.1f * direction));
        // Sways around the start position by 0.1 in each axis and forces z to 0.
        transform.position = new Vector3(startpos.x + Mathf.Sin(Time.time * direction) * 0.1f, startpos.y + Mathf.Cos(Time.time) * 0.1f, 0);
    }
}
