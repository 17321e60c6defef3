using UnityEngine;

/// <summary>
/// Spot where pressing up spawns a toy ball, replacing any existing one.
/// </summary>
public class BallHidingPlace : MonoBehaviour {

    public bool ballSpawned;
    bool balthazarInside;

    public BallHidingPlace()
    {

    }
	
	// Update is called once per frame
	public void Update () {
        moveBall();
        // The key is read here, once per rendered frame: a physics callback misses a press made in
        // a frame with no physics step. While the quit menu has time stopped, the press is ignored.
        if (balthazarInside && Time.timeScale > 0 && (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.Joystick1Button3)))
        {
            if(!ballExists())
            {
                spawnBall();
            }
            else
            {
                // Old balls reverse their attraction before Destroy, so the player does not
                // stay excited by a ball that is gone.
                destroyExistingBall();
                spawnBall();
            }
        }
	}

    void moveBall() {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name == "BallIndicator")
            {
                // Spins the indicator one degree per frame, so its speed follows the frame rate.
                child.Rotate(new Vector3(0, 0, 1));
            }
        }
    }

    public void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Balthazar")
        {
            balthazarInside = true;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Balthazar")
        {
            balthazarInside = false;
        }
    }

    void spawnBall()
    {
    
        GameObject ball = (GameObject)Instantiate(Resources.Load("Prefabs/Devices/ToyBall"));
        // Naming the clone "ToyBall" lets ballExists and BallTutorialScene find it by name.
        ball.name = "ToyBall";
        ball.transform.position = transform.position;
    }
    
    void destroyExistingBall()
    {
        foreach(GameObject g in GameObject.FindGameObjectsWithTag("Ball"))
        {
            // A held ball is let go first, so Balthazar stops holding it.
            if (g.GetComponent<ToyBall>().held) g.GetComponent<ToyBall>().balthazarReleasesBall();
            g.GetComponent<ToyBall>().reverseAttraction();
            Destroy(g);
        }
    }

    bool ballExists()
    {
        if (GameObject.Find("ToyBall") != null)
        { return true; }
        return false;
    }
}
