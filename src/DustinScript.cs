/*
 * Runs Dustin through the intro, with the numbered flags marking stages. When the camera reaches
 * CameraAnchor's height he throws; the frisbee and Balthazar start once the throw animation ends.
 * When the camera returns he runs right, which triggers the van. Past TimeScaleAnchor he slows
 * game time in proportion to his remaining distance to the van, which then sets off CrashBG and
 * finally destroys him.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DustinScript : MonoBehaviour {
    public AsyncOperation a;
    public bool arrivedOnScene; // 1
    private float speed = 0.15f;
    public bool frisbeeThrown; // 2
    public bool cameraBackFromFrisbee; //3
    public bool startedRunning; //4
    public bool slowTime; //5
    public bool hitByAVan; //6
    public bool birdHasFlown; //7
    public float timeSinceSlow;
    public bool frisbeeInitialized;
    public float startingVanDistance;
    private float dtoVan;
    private float scale = 1;
    
	// Use this for initialization
	void Start () {
        // This is the full distance from the slowdown anchor to a point 1.5 units before the van.
        // slowTheTime divides by it, so the time scale starts near 1.
        startingVanDistance = Mathf.Abs(GameObject.Find("TimeScaleAnchor").transform.position.x - (GameObject.Find("Van").transform.position.x - 1.5f));
    }
	
	// Update is called once per frame
	void Update () {

        // The crash overlay starts when time has almost stopped or after 5 real seconds of
        // slowdown, whichever comes first.
        if (scale < 0.015f || timeSinceSlow >= 5)
        {
            if (!GameObject.Find("CrashBG").GetComponent<CrashBG>().crash)
            {
                GameObject.Find("CrashBG").GetComponent<CrashBG>().crash = true;
            }
        }

        if (scale < 0.001f || timeSinceSlow >= 6.453606f)
        {
            //destruction of element from scene after exorbitant time-scale is reached
            Destroy(gameObject);
        }


        if (slowTime)
        {
            slowTheTime();
        }
        else
        {
            if (transform.position.x >= GameObject.Find("TimeScaleAnchor").transform.position.x)
            {
                slowTime = true;
            }
        }

        // The exact equality depends on MoveTowards placing the camera exactly on the target
        // height.
        if (GameObject.Find("MainCamera").transform.position.y == GameObject.Find("CameraAnchor").transform.position.y)
        {
            if (!birdHasFlown)
            {

                GameObject.Find("MainCamera").GetComponent<IntroCamera>().followY = false;
                var anim = GetComponent<Animator>();
                anim.SetTrigger("Throw");
            }
            birdHasFlown = true;
           
        }

        if (birdHasFlown)
        {
            if (!frisbeeThrown)
            {
                // Stays false while ThrowingAnim or IdiotState plays, so the frisbee launches on
                // the first frame the animator is in any other state.
                frisbeeThrown = waitForAnimationToEnd("ThrowingAnim");
            }
            else if (!frisbeeInitialized)
            {
                throwFrisbee();
                startBalthazar();
                frisbeeInitialized = true;                
            }




            if (cameraBackFromFrisbee)
            {
                transform.position += new Vector3(speed, 0, 0);
                GetComponent<Animator>().SetBool("Running", true);
                //Camera follows to middle of the screen
                if (transform.position.x > GameObject.Find("CameraAnchor").transform.position.x)
                {
                    GameObject.Find("MainCamera").GetComponent<IntroCamera>().objectToFollow = gameObject;
                }
                if (transform.position.x > GameObject.Find("VanCameraAnchor").transform.position.x)
                {
                    GameObject.Find("Van").GetComponent<VanComing>().startComing = true;
                }
            }   
        }
	}

    private void slowTheTime()
    {
        // For example, with a starting distance of 20 and 5 units left, scale is 0.25, so
        // Time.timeScale and the per-frame run step both drop to a quarter. timeSinceSlow counts
        // unscaled time, so its limits still pass in real seconds.
        dtoVan = Mathf.Abs(transform.position.x - (GameObject.Find("Van").transform.position.x - 1.5f));
        scale = dtoVan / startingVanDistance;
        speed = 0.15f * scale;
        
        Time.timeScale = scale;
        timeSinceSlow += Time.unscaledDeltaTime;
        Debug.Log(timeSinceSlow);
    }

    private void startBalthazar()
    {
        var bal = GameObject.Find("Balthazar").GetComponent<BalthazarScript>();
        bal.fetch = true;
    }

    private void throwFrisbee()
    {
        var frisbee = GameObject.Find("Frisbee").GetComponent<FrisbeeScript>();
        frisbee.gameObject.GetComponent<SpriteRenderer>().enabled = true;
        frisbee.thrown = true;
    }

    public bool waitForAnimationToEnd(string animationName)
    {
        Animator anim = GetComponent<Animator>();
        if (anim.GetCurrentAnimatorStateInfo(0).IsName(animationName) || anim.GetCurrentAnimatorStateInfo(0).IsName("IdiotState"))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
