/*
 * Once thrown, moves the frisbee toward x = 40 at 0.2 units per frame, and the camera follows it
 * after it passes x = -1.4. Past x = 15 the camera is sent back to CameraAnchor at full speed.
 * When the camera's x equals the anchor's, DustinScript is told to start running.
 */
using UnityEngine;

public class FrisbeeScript : MonoBehaviour {
    public bool thrown;
    public bool cameraInitialized;
    Vector3 destination;

    // Use this for initialization
    void Start () {
        destination = new Vector3(40, transform.position.y, 0);
	}
	
	// Update is called once per frame
	void Update () {
        if (thrown)
        {
            if (!cameraInitialized)
            {
                if (transform.position.x > -1.4f)
                {
                    GameObject.Find("MainCamera").GetComponent<IntroCamera>().objectToFollow = gameObject;
                    cameraInitialized = true;
                }
            }
            if (cameraInitialized)
            {
                if (transform.position.x > 15)
                {
                    GameObject.Find("MainCamera").GetComponent<IntroCamera>().objectToFollow = GameObject.Find("CameraAnchor");

                    // A speed of 1 per frame returns the camera quickly. MoveTowards lands exactly
                    // on the anchor, which the equality check below needs.
                    GameObject.Find("MainCamera").GetComponent<IntroCamera>().cameraSpeed = 1;
                    if (GameObject.Find("MainCamera").transform.position.x == GameObject.Find("CameraAnchor").transform.position.x)
                    {
                        GameObject.Find("Dustin").GetComponent<DustinScript>().cameraBackFromFrisbee = true;
                    }
                }
            }


            transform.position = Vector3.MoveTowards(transform.position, destination, 0.2f);

        }
	}
}
