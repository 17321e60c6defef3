/*
 * Slides the table toward a fixed point and triggers the eating animation on BalAndDus once the
 * table arrives. The preloaded EightScene activates after 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FoodTable : MonoBehaviour {
    AsyncOperation a;
    public float sceneTime;

    IEnumerator loadScene()
    {
        a = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("EightScene");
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
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(0, -2.76f, -5), 0.1f);
        
        // The Eat trigger is set again on every frame the table rests at the target.
        if (transform.position == new Vector3(0, -2.76f, -5))
        {
            GameObject.Find("BalAndDus").GetComponent<Animator>().SetTrigger("Eat");
        }

        if (sceneTime > 2.5f)
        {
            a.allowSceneActivation = true;
        }
	}
}
