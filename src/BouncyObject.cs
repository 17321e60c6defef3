/*
 * Bounces Balthazar when his trigger contact begins while he has any vertical speed. It cancels
 * his rotation effects, resets him upright and plays this object's Bounce animation. It then adds
 * an upward push to his external forces and starts a rotation effect that lasts twice the time
 * gravity takes to stop a rise at his vertical speed cap.
 */
using UnityEngine;

public class BouncyObject : MonoBehaviour {

    public float bounceFactor = 3f;
   

    public BouncyObject()
    {

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "Balthazar")
        {
            BalthazarController b = collision.gameObject.GetComponent<BalthazarController>();

            // A contact with zero vertical speed, such as walking in level, does not bounce him.
            if (Mathf.Abs(b.r.velocity.y) > 0)
            {
                BounceBalthazar(b);
                PlayBounceSound(b);
            }
        }
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        
    }

    void PlayBounceSound(BalthazarController b)
    {

    }

    void BounceBalthazar(BalthazarController b)
    {
        PurgeRotatingEffects(b);
        // bounceForce is built before the clamp, so the push stays speedCapY × bounceFactor (3×
        // the cap by default). Only time uses the clamped value.
        float yForce = b.speedCapY * bounceFactor;
        Vector2 bounceForce = new Vector2(0, yForce);
        if (Mathf.Abs(yForce) > b.speedCapY) { yForce = b.speedCapY; }
        // time = v / |gravity·gravityScale|. For example, a cap of 10, gravity of -9.81 and a
        // scale of 2 give about 0.51 s, so the rotation lasts about 1.02 s.
        float time = Mathf.Abs(yForce / (Physics2D.gravity.y * b.r.gravityScale));

        Animator a = GetComponent<Animator>();
        a.SetTrigger("Bounce");

        b.applyEffect(new RotatingEffect(2 * time, b));
        b.grounded = false;
        b.externalForces += bounceForce;

    }


    void PurgeRotatingEffects(BalthazarController b)
    {
        foreach (Effect e in b.activeEffects)
        {
            if (e.getID() == "RotationEffect") {
               
                e.cancelEffect();
            }
        }
        // The rotation is reset after cancelling, so the new spin starts from upright.
        b.transform.rotation = Quaternion.Euler(0, 0, 0);
        
    }
     // Use this for initialization
     void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
