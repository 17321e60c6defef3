/*
 * Starts loading the main menu in the background with activation held, twirls the camera image
 * after 1.5 seconds of scene time, and lets the menu activate after 3.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DustinRoomScene : MonoBehaviour {
    AsyncOperation a;
    public float sceneTime;

    IEnumerator loadScene()
    {
        a = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("MainMenu");
        a.allowSceneActivation = false;
        yield return a;
    }

	// Use this for initialization
	void Start () {
        StartCoroutine("loadScene");
	}
	
	// Update is called once per frame
	void Update () {
        sceneTime += Time.deltaTime;

        if (sceneTime > 1.5f)
        {
            GetComponent<UnityStandardAssets.ImageEffects.Twirl>().angle += 1;
        }

        if (sceneTime > 3.5f)
        {
            a.allowSceneActivation = true;
        }
	}
}
