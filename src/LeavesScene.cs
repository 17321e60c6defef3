/*
 * Preloads SixthScene with activation held and lets it switch in after 3 seconds of scene time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LeavesScene : MonoBehaviour {
    AsyncOperation a;
    public float sceneTime;

    IEnumerator loadScene()
    {
        a = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("SixthScene");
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

        if (sceneTime > 3.0f)
        {
            // a is already assigned at this point, because the coroutine runs to its first yield
            // inside Start, before any Update.
            a.allowSceneActivation = true;
        }

	}
}
