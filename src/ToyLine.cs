/*
 * A line Balthazar can grab and hang from, which either spins constantly or swings as a pendulum.
 * Entering its trigger with smarts of at least 0.1 snaps him beside the line and parents him to
 * it, so the line's rotation carries him. While he hangs, FixedUpdate drains smarts and drops him
 * when they run out. Range checks and snapping both use the nearest point on the segment from the
 * line's pivot to its LineTip child.
 */
using UnityEngine;
using System;

public class ToyLine : Hangable {

    /* For now, this class has the ability to:
     *  - Make Balthazar hang on the line for an unlimited amount of time.
     *  - Make Balthazar dangerously hang on the line for an unlimited amount of time.
     */
    public float rotationSpeed = 3f;
    /// <summary>
    /// After exitRope the collider stays off until this countdown ends, so Balthazar is not caught
    /// again right after letting go.
    /// </summary>
    private float colliderDelay;
    private bool colliderDisabled;

    public bool pendulum;
    public float pendulumMaxAngle = 30;
    private float pendulumDirection = 1;

    public bool drain;
    public float attractFactorX = 1f;
    public float attractFactorY = 1f;


    public override void jumpOffHorizontally(float moveDir)
    {
        // Grabbing sets delayCounter to 0.3, so a jump is refused while it stays above 0; a jump
        // then sets it to 1.
        if(b.delayCounter <= 0) {
            exitRope();
            b.Jump(false);
            b.delayCounter = 1f;
        }
    }

    public override void fallOff()
    {
        exitRope();
    }

    private void exitRope() {

        // Release Balthazar.
        b.gameObject.transform.parent = GameObject.Find("Characters").transform;

        drain = false;
        b.hanging = false;
        b.hangedOnObject = null;
        b.a.SetBool("Hanging", false);
        b.r.gravityScale = 2;
        this.GetComponent<BoxCollider2D>().enabled = false;
        this.colliderDelay = 0.5f;
        this.colliderDisabled = true;
        
        // Grabbing copied the line's rotation onto Balthazar, so it is reset to upright here.
        b.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
        
    }

    public override void jumpOffVertically(float moveDir)
    {
        // Each call moves him 0.05 along the line's local y, only while he stays between the pivot
        // (y 0) and the tip's local y and smarts exceed 0.1; from -0.02, moving up would give 0.03
        // and is refused.
        if (Math.Abs(moveDir) > 0.5f)
        {
            Vector3 newPosition = b.transform.localPosition + new Vector3(0, Mathf.Sign(moveDir) * 0.05f, 0);
            if (newPosition.y < 0)
            {
                if (newPosition.y > getTipLocal().y)
                {
                    if (b.smarts > 0.1f)
                    {
                        b.transform.localPosition = newPosition;
                    }
                }
            }
        }
    }

    public void OnTriggerExit2D(Collider2D c)
    {

    }

    public void OnTriggerStay2D(Collider2D collision) {

    }
    public void OnTriggerEnter2D(Collider2D collision) {
       
        if (collision.gameObject.name == "Balthazar") {
            if (b.smarts >= 0.1f && !b.hanging)
            {
                drain = true;
                
                // Balthazar is turned to face the nearest point on the segment, with flipX true
                // when he is to its right.
                Vector3 r = getNearestPointToLine(b.transform.position);
                Vector3 diff = b.transform.position - r;
                Debug.Log(diff);
                if (b.transform.position.x > r.x){
                    if (!b.GetComponent<SpriteRenderer>().flipX) {
                        b.GetComponent<SpriteRenderer>().flipX = true;
                    }
                }
                else {
                    if (b.GetComponent<SpriteRenderer>().flipX) {
                        b.GetComponent<SpriteRenderer>().flipX = false;
                    }
                }

                float adjustmentX = 0;
                // Pushes him to at least 0.3 from the line horizontally, so diff.x 0.1 adds 0.2.
                // Mathf.Sign(0) is 1, so diff.x 0 moves him right. Only half the vertical offset
                // is removed.
                if(Mathf.Abs(diff.x) <= 0.3f)
                {
                    adjustmentX = (0.3f - Mathf.Abs(diff.x)) * Mathf.Sign(diff.x);
                }

                b.transform.position += new Vector3(adjustmentX, -diff.y/2, 0);
                if (b.holdingBall) {
                    float dir = 1;
                    if (b.GetComponent<SpriteRenderer>().flipX) {
                        dir = -1;
                    }
                    GameObject.Find("ToyBall").transform.localPosition = new Vector3(0.5f * dir, 0.2f, 0);
                }
                // Parenting lets the line's rotation carry him; gravity and velocity are zeroed so
                // physics does not pull him off.
                b.gameObject.transform.parent = this.transform;
                b.r.gravityScale = 0;
                b.r.velocity = new Vector2(0, 0);
                b.hanging = true;
                b.hangedOnObject = this;
                b.a.SetBool("Hanging", true);
                b.transform.rotation = this.transform.rotation;
                b.delayCounter = 0.3f;
            }
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void FixedUpdate()
    {
        if (colliderDisabled) {
            if (colliderDelay > 0) {
                colliderDelay -= Time.fixedDeltaTime;
            }
            else {
                this.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        if (drain && isInRange()) {
            drainSmarts(smartsDrainRate);

            if (b.smarts <= 0 && b.hanging) {
                exitRope();
            }
            wasInRange = true;
        }

        if (wasInRange && !isInRange()) {
            reverseAttraction();
        }
    }
    public override bool isInRange() {

        if (b.frozen) {
            return false;
        }

        Vector3 nearestPoint = this.getNearestPointToLine(b.transform.position);

        // In range means within the length of (xRange, yRange, zRange) of the segment; with 5, 5,
        // 1 that is about 7.14, compared squared.
        if ((b.transform.position - nearestPoint).sqrMagnitude > (new Vector3(this.xRange, this.yRange, this.zRange).sqrMagnitude))
        {
            return false;
        }

        return true;
    }

    public Vector3 getNearestPointToLine(Vector3 p)
    {
        Vector3 result;

        Vector3 A = this.transform.position;
        Vector3 B = getTip();

        float lengthAB = (A - B).sqrMagnitude;

        // If length of the line is 0, the area of the object is the same as the tip. Return tip co-ordinates.
        if (lengthAB == 0)
        {
            return B;
        }
        else
        {
            // t is the projection clamped to [0, 1], so points past either end map to the pivot or
            // tip. Example: pivot (0,0,0), tip (0,-4,0), p (1,-1,0) give t 0.25 and result
            // (0,-1,0).
            float t = Mathf.Max(0, Mathf.Min(1, Vector3.Dot(p - A, B - A) / lengthAB));
            result = A + t * (B - A);
        }

        return result;
    }

    public override void attractBalthazar(float d) {
        base.attractBalthazar(d);
    }

    public Vector3 getTip()
    {
        foreach (Transform n in this.transform)
        {
            if (n.gameObject.name == "LineTip")
            {
                return n.position;
            }
        }
        return new Vector3(0, 0, 0);
    }

    public Vector3 getTipLocal()
    {
        foreach (Transform n in this.transform)
        {
            if (n.gameObject.name == "LineTip")
            {
                return n.localPosition;
            }
        }
        return new Vector3(0, 0, 0);
    }

    void Update()
    {
        if (!pendulum)
        {
            this.transform.Rotate(new Vector3(0, 0, rotationSpeed));
        }
        else {

            // Convert current rotation to be between -180 and 180 instead of 0 to 360.
            float rot = this.transform.rotation.eulerAngles.z;
            // Maps eulerAngles.z from 0..360 to -180..180 so the limits compare as signed angles.
            if(rot > 180)
            {
                rot = rot - 360;
            }
            // Pendulum down swing.
            if (rot >= pendulumMaxAngle)
            {
                // The swing can pass a limit by up to one step: with limit 30 and speed 3, 29 goes
                // to 32, then turns back.
                pendulumDirection = -1;
            }
            // Pendulum up swing.
            if (rot <= -1 * pendulumMaxAngle)
            {
                pendulumDirection = 1;
            }

            float multiplier = 1f;
            this.transform.Rotate(new Vector3(0, 0, multiplier * rotationSpeed * pendulumDirection));
        }
    }

    public override void reverseAttraction()
    {
        base.reverseAttraction();
    }
}
