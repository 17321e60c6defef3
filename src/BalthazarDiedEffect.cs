/*
 * Plays Balthazar's death: for one second it shows the retry sprite, freezes his controls, stops
 * the camera following him and knocks him along dir and upward, while the sprite fades in and
 * moves back in depth. When the second is up it respawns him, restores his controls, hides the
 * sprite, clears the boss fight and removes a ToyBall that has reached its goal.
 */
using UnityEngine;
using DogCommon;

public class BalthazarDiedEffect : Effect {

    BalthazarController b;
    float d;
    SpriteRenderer r;
    bool displayed;

    public BalthazarDiedEffect(BalthazarController bb, float dir) {
        this.b = bb;
        this.d = dir;
        setDuration(1.0f);
        r = GameObject.Find("RetrySprite").GetComponent<SpriteRenderer>();
    }
    override public void onApply() {
       base.onApply();
       r.enabled = true;
       b.frozenControls = true;
       // Tick runs onApply before elapsed first grows, so elapsed is 0 here and the push is
       // (5*dir, 5), e.g. dir -1 gives (-5, 5).
       float targetX = d * (1 - elapsed / startDuration) * 5;
       float targetY = (1 - elapsed / startDuration) * 5;
       GameObject.Find("MainCamera").GetComponent<FollowPlayerCamera>().enabled = false;
       b.applyExternalForce(new Vector2(targetX, targetY));
    }
    override public void onEnd() {
        base.onEnd();
        b.respawnBalthazar();
        b.frozenControls = false;
        r.enabled = false;
        b.cleanBossFight();
        b.dead = false;  
        if (GameObject.Find("ToyBall") != null && GameObject.Find("ToyBall").GetComponent<ToyBall>().ballReached) {
            GameObject.Destroy(GameObject.Find("ToyBall"));
        }

    }
    override public void onDuration() {
        base.onDuration();
        if (!displayed) {
            Color c = r.color;
            c.a = elapsed / startDuration;
            r.color = c;
            if (c.a >= 1.0f) {
                displayed = true;
            }
            Vector3 p = r.gameObject.transform.localPosition;
            // z = 0.5 + 1000*elapsed/startDuration, so halfway through the z value is 500.5.
            p.z = 0.5f - (elapsed/startDuration*2f)*-500;
            r.gameObject.transform.localPosition = p;
        } else {
            Color c = r.color;
            c.a -= 0.02f;
            r.color = c;
        }
    }
}
