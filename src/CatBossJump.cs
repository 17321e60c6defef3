/*
 * Runs one jump of the cat boss. After delay, once the animator is in JumpMiddle, it picks a
 * landing point, solves a ballistic launch to reach it and sets the effect's duration to the
 * flight time. When it lands, the collider comes back, Landing plays, the camera shakes, the jump
 * indicator is hidden and invincibility is cleared.
 */
using UnityEngine;
using DogCommon;

class CatBossJump : Effect {

    public CatBoss c;
    public float delay;
    public Vector3 target;

    public bool final;

    public bool jumped;

    public CatBossJump(float dur, float del, bool final) {
        duration = dur;
        delay = del;
        this.final = final;
        
    }

    override public void onApply() {
        base.onApply();
        c = GameObject.Find("LinuxTheFatCat").GetComponent<CatBoss>();
        c.GetComponent<Animator>().SetTrigger("Jumping");
    }

    /// <summary>
    /// A final jump goes to FinalJump. Otherwise a linear scan keeps the JumpTargets child nearest
    /// Balthazar, and that child's Marker places the indicator.
    /// </summary>
    public Vector3 chooseTarget() {
        if (final) {
            GameObject targets = GameObject.Find("FinalJump");
            return targets.transform.position;
        } else {
            //How far are we from the closest target point?
            GameObject targets = GameObject.Find("JumpTargets");
            BalthazarController b = GameObject.Find("Balthazar").GetComponent<BalthazarController>();
            float minDistance = 1000000;
            Vector3 targetNow = new Vector3(0f, 0f, 0f);
            Transform toTune = null;
            foreach (Transform t in targets.transform) {
                Vector3 diffNow = t.position - b.transform.position;
                float mag = diffNow.magnitude;
                if (mag < minDistance) {
                    toTune = t;
                    targetNow = t.position;
                    minDistance = mag;
                }
            }
            foreach (Transform t in toTune) {
                if (t.gameObject.name == "Marker") {
                    GameObject.Find("JumpIndicator").GetComponent<SpriteRenderer>().enabled = true;
                    GameObject.Find("JumpIndicatorShadow").GetComponent<SpriteRenderer>().enabled = true;
                    // The shadow restarts small and onDuration grows it by 0.005 each frame while
                    // the boss is in the air.
                    GameObject.Find("JumpIndicatorShadow").transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
                    GameObject.Find("JumpIndicator").transform.position = t.position;
                    GameObject.Find("JumpIndicatorShadow").transform.position = t.position;
                }
            }
            return targetNow;
        }
        
    }

    override public void onEnd() {
        base.onEnd();
        c.GetComponent<BoxCollider2D>().enabled = true;
        c.GetComponent<Animator>().SetTrigger("Landing");
        c.applyEffect(new CameraShakeEffect(0.5f, 0.3f, 0f));
        GameObject.Find("JumpIndicator").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.Find("JumpIndicatorShadow").GetComponent<SpriteRenderer>().enabled = false;
        c.invincible = false;
    }

    override public void onDuration() {
        base.onDuration();
        c.reactionTimeCounter = 0;
        GameObject.Find("JumpIndicatorShadow").transform.localScale += new Vector3(0.005f, 0.005f, 0f);
        if (!jumped && elapsed >= delay) {
            if (c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("JumpMiddle")) {
                target = chooseTarget();
                float g = -UnityEngine.Physics2D.gravity.y;
                float d = 0;
                float t = 0;
                // The launch's vertical speed v is the height difference plus 6. The flight time
                // is the later root of the height equation: for a drop of d, t = (v + sqrt(v² +
                // 2gd))/g; for a rise, t = (v + sqrt(v² - 2gd))/g. With a level target and g =
                // 9.81, v = 6 and t = 12/9.81 ≈ 1.22 s, so a 12-unit gap gives a horizontal speed
                // of about 9.8.
                float initialH = (target.y - c.transform.position.y) + 6;
                if (c.transform.position.y > target.y) {
                    d = (c.transform.position.y - target.y);
                    t = (initialH + Mathf.Sqrt(Mathf.Pow(initialH,2)+2*g*d))/g;
                } else {
                    d = (target.y - c.transform.position.y);
                    t = (initialH + Mathf.Sqrt(Mathf.Pow(initialH, 2) - 2 * g * d)) / g;
                }
                // From here the effect lasts t more seconds, so onEnd runs when the boss lands.
                duration = t;
                float velX = -((c.transform.position.x - target.x) / t);
                Vector3 finalVel = new Vector2(velX, initialH);
                c.GetComponent<Rigidbody2D>().velocity = finalVel;
                // The collider stays off while the boss is in the air; onEnd turns it back on.
                c.GetComponent<BoxCollider2D>().enabled = false;
                jumped = true;
            }
        }
    }
}
