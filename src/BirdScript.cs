/*
 * Moves the bird left along a sine bob around its starting height, and the first time it passes
 * RightBirdAnchor it starts the logo fade.
 */
using UnityEngine;


public class BirdScript : MonoBehaviour {
    public bool flown;
    public bool logoAnimating = false;
    public float originalY;
	// Use this for initialization
	void Start () {
        originalY = transform.localPosition.y;	
	}
	
	// Update is called once per frame
	void Update () {
        if (!flown)
        {
            transform.localPosition += new Vector3(-0.1f, 0, 0);
            // Height is replaced each frame rather than added to, so the bob stays within 0.5 of
            // originalY.
            transform.localPosition = new Vector3(transform.localPosition.x, originalY + Mathf.Sin(Time.time) * 0.5f, 0);
            if (transform.position.x < GameObject.Find("RightBirdAnchor").transform.position.x)
            {
                if (!logoAnimating)
                {
                    logoAnimating = true;
                    GameObject.Find("Logo").GetComponent<LogoScript>().animate = true;
                }
            }
        }
    }
}
