/*
 * Once the bird sets animate, fades the logo in by 0.01 alpha per frame and then fades it out.
 * When alpha drops below 0.1, it points the camera at CameraAnchor and destroys the logo.
 */
using UnityEngine;

public class LogoScript : MonoBehaviour {
    public bool animate;
    public bool logoShown;
    bool logoDone;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (animate)
        {
            if (!logoShown)
            {
                GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 0.01f);
                
                // Starting from alpha 0, each direction of the fade takes about 100 frames.
                if (GetComponent<SpriteRenderer>().color.a >= 1)
                {

                    logoShown = true;

                }

            }
            else
            {
                GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.01f);
                if (GetComponent<SpriteRenderer>().color.a < 0.1f)
                {
                    logoDone = true;
                }
            }
        }

        if (logoDone)
        {
            GameObject.Find("MainCamera").GetComponent<IntroCamera>().objectToFollow = GameObject.Find("CameraAnchor");
            Destroy(gameObject);
        }

	}
}
