/*
 * Drives the crash overlay. While crash is set, the sprite fades in; at full opacity it swaps the
 * scene to its after-crash state and hands the camera over to zoomAndShade. It then fades itself
 * out and is destroyed. DustinScript sets crash.
 */
using UnityEngine;

public class CrashBG : MonoBehaviour {
    public bool crash;
    public bool crashDone;
    SpriteRenderer r;

	// Use this for initialization
	void Start () {
        r = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        if (crash)
        {
            r.color += new Color(0, 0, 0, 0.01f);
            if (r.color.a > 0.99f)
            {
                // Dustin may already have destroyed itself by this point, so that lookup is
                // null-checked.
                if (GameObject.Find("Dustin") != null)
                {
                    GameObject.Find("Dustin").GetComponent<SpriteRenderer>().enabled = false;
                }

                GameObject.Find("DustinAfter").GetComponent<SpriteRenderer>().enabled = true;
                GameObject.Find("BalthazarSniffing").GetComponent<SpriteRenderer>().enabled = true;
                GameObject.Find("BalthazarSniffing").GetComponent<Animator>().SetTrigger("Sniffing");
                GameObject.Find("Van").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Intro/van_opened");
                GameObject.Find("MainCamera").GetComponent<IntroCamera>().cameraSpeed = 0.04f;
                GameObject.Find("MainCamera").GetComponent<IntroCamera>().zoomAndShade = true;

                crash = false;
                crashDone = true;
            }
        }

        if (crashDone)
        {
            // Restores normal game time, which DustinScript had slowed toward zero.
            Time.timeScale = 1;
            r.color -= new Color(0, 0, 0, 0.005f);
            if (r.color.a < 0.01f)
            {
                Destroy(gameObject);
            }
        }
	}
}
