/*
 * Eases the camera toward the object named Balthazar on each physics step, optionally adds random
 * shake, then clamps x and y to a box. shakeIt and stopShaking toggle the shake, and constrainYmin
 * starts at the GameLoop ground level.
 */
using System;
using UnityEngine;

public class FollowPlayerCamera : MonoBehaviour
{
    public GameObject objectToFollow;
    private float distanceToPlane = -10f;
    public float constrainXmin = 3.171f;
    public float constrainXmax = 100000f;
    public float constrainYmin = 8f;
    public float constrainYmax = 100000f;

    public bool shaking = false;
    public float shakeSeverity = 0f;

    public void resetConstrains()
    {
        // Restores fixed defaults; constrainYmin becomes 8 rather than the ground level that Start
        // read.
        constrainXmin = 3.171f;
        constrainXmax = 100000f;
        constrainYmin = 8f;
        constrainYmax = 100000f;
    }

    private void Start()
    {
        objectToFollow = GameObject.Find("Balthazar");
        constrainYmin = GameObject.Find("GameLoop").GetComponent<GameLoop>().groundLevel;
    }

    public void FixedUpdate()
    {
        if (objectToFollow != null) { 
            Vector3 targetPos = objectToFollow.transform.position;
            targetPos.z = distanceToPlane;

            Vector3 distToTarget = transform.position - targetPos;

            // Closes 10% of the remaining gap each step, so a 10-unit gap becomes 9, then 8.1.
            transform.position -= distToTarget*0.1f;

            if (shaking)
            {
                // Jitter comes after easing and before clamping, so it cannot push x or y past the
                // bounds, and the next step's easing pulls it back; z jitter is not clamped.
                transform.position += new Vector3(UnityEngine.Random.Range(-shakeSeverity, shakeSeverity),
                                                UnityEngine.Random.Range(-shakeSeverity, shakeSeverity),
                                                    UnityEngine.Random.Range(-shakeSeverity, shakeSeverity));
            }


            if (transform.position.y < constrainYmin)
            {
                transform.position = new Vector3(transform.position.x, constrainYmin, transform.position.z);
            }
            if (transform.position.x < constrainXmin)
            {
                transform.position = new Vector3(constrainXmin, transform.position.y, transform.position.z);
            }
            if (transform.position.y > constrainYmax)
            {
                transform.position = new Vector3(transform.position.x, constrainYmax, transform.position.z);
            }
            if (transform.position.x > constrainXmax)
            {
                transform.position = new Vector3(constrainXmax, transform.position.y, transform.position.z);
            }
        }
    }

    internal void stopShaking()
    {
        shaking = false;
    }

    internal void shakeIt(float s)
    {
        this.shaking = true;
        this.shakeSeverity = s;
    }
}
