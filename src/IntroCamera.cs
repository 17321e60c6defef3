/*
 * Moves the intro camera and ends the first intro scene. SecondIntroScene starts loading at Start
 * with activation held. Until zoomAndShade is set, the camera tracks objectToFollow; after that it
 * moves toward a fixed zoom point. Within 3 units of that point it starts twirling the image, and
 * it releases the scene once the twirl radius reaches 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class IntroCamera : MonoBehaviour {
    public GameObject objectToFollow;
    public float cameraSpeed;
    public Vector3 zoom = new Vector3(14.74f, -8.49f, -5);
    /// <summary>
    /// DustinScript clears this so the camera keeps its current height while still tracking x.
    /// </summary>
    internal bool followY = true;
    internal bool zoomAndShade;
    AsyncOperation a;
    public bool startTwirl;

    IEnumerator loadScene()
    {        
        a = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("SecondIntroScene");
        a.allowSceneActivation = false;
        yield return a;
    }



	// Use this for initialization
	void Awake () {
        Cursor.visible = false;
        Application.targetFrameRate = 60;
    }
    void Start()
    {
        cameraSpeed = 0.3f;
        StartCoroutine("loadScene");
    }
	// Update is called once per frame
	void Update () {
		if (!zoomAndShade)
        {
            followObject();
        }
        else
        {
            zoomOnScene();
        }
    }

    private void zoomOnScene()
    {
        var f = Vector3.MoveTowards(transform.position, zoom, cameraSpeed);
        transform.position = f;

        // startTwirl is not cleared here, so the twirl keeps running once it has started.
        if ((f - zoom).magnitude < 3)
        {
            startTwirl = true;
        }

        if (startTwirl)
        {
            GetComponent<UnityStandardAssets.ImageEffects.Twirl>().angle += 1.2f;
            if (GetComponent<UnityStandardAssets.ImageEffects.Twirl>().radius.x < 2)
            {
                // From a radius of 0, growth of 0.012 per frame reaches 2 in about 167 frames,
                // roughly 2.8 seconds at the 60 fps target.
                GetComponent<UnityStandardAssets.ImageEffects.Twirl>().radius += new Vector2(0.012f, 0.012f);
            }
            else
            {
                a.allowSceneActivation = true;
            }
        }
        
        

    }

    private void followObject()
    {
        if (objectToFollow != null)
        {

            float y = 0;

            if (followY)
            {
                y = objectToFollow.transform.position.y;
            }
            else
            {
                y = transform.position.y;                
            }

            var f = Vector3.MoveTowards(transform.position, new Vector3(objectToFollow.transform.position.x, y, transform.position.z), cameraSpeed);
            transform.position = f;
        }
    }
}
