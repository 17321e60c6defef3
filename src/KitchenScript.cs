/*
 * Waits until DustinAndMom's animator reaches EndState, then fades this sprite in and activates
 * the preloaded FourthIntroScene 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class KitchenScript : MonoBehaviour {
    public bool giftGiven;
    AsyncOperation a;
    public float timePassed;

    IEnumerator loadScene()
    {
        a = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("FourthIntroScene");
        a.allowSceneActivation = false;
        yield return a;
    }

	// Use this for initialization
	void Start () {
        StartCoroutine("loadScene");
    }
	
	// Update is called once per frame
	void Update () {
        if (!giftGiven)
        {
            giftGiven = waitForAnimationEnd();
        }
        else
        {
            // Alpha rises by 0.1 per frame, so the sprite is opaque within about ten frames, long
            // before the wait ends.
            GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 0.1f);

            // timePassed counts only after the animation ends, so the 1.5 seconds start from that
            // point.
            if (timePassed > 1.5f)
            {
                a.allowSceneActivation = true;

            }
            else
            {
                timePassed += Time.deltaTime;
            }

        }
	}

    private bool waitForAnimationEnd()
    {
        return GameObject.Find("DustinAndMom").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EndState");
    }
}
