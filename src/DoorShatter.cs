/*
 * Setting shatter to true flings every child once: gravity is turned on and each child gets
 * shatterDir plus a small random horizontal jitter and a mostly upward one. After that, each child
 * spins by a random 0–4 degrees every frame.
 */
using UnityEngine;

public class DoorShatter : MonoBehaviour {

    public bool shatter;
    bool shattered;
    public Vector3 shatterDir = new Vector3(10, 3, 0);
    

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // shatter is reset after one frame while shattered stays true, so the fling happens once
        // and the spinning continues. Every child needs a Rigidbody2D.
        if (shatter)
        {
            shattered = true;

            foreach (Transform child in transform)
            {
                
                Rigidbody2D r = child.gameObject.GetComponent<Rigidbody2D>();
                r.gravityScale = 1;
                r.velocity = shatterDir + new Vector3(Random.Range(-.2f, .2f), Random.Range(-.2f, 5f),0);
                

            }
            shatter = false;
        }
        if (shattered)
        {
           
            foreach (Transform child in transform)
            {

                child.Rotate(new Vector3(0, 0, Random.Range(0f, 4f)));


            }
        }
    }
}
