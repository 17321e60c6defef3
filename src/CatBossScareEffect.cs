/*
 * Boss scare attack: it plays the boss's sound, and after delay it turns on wave emission and
 * drains Balthazar's smarts by 0.22 each tick. Once smarts is at or below 0.01 it is zeroed and he
 * is pushed away every tick. At the end it triggers EndScare, stops emission and shrinks each wave
 * to zero.
 */
using UnityEngine;
using DogCommon;

class CatBossScareEffect : Effect {

    public float severity;
    BalthazarController b;
    public float delay;
    CatBoss c;

    public CatBossScareEffect(float dur, float sev, float del) {
        duration = dur;
        severity = sev;
        delay = del;
    }

    override public void onApply() {
        b = GameObject.Find("Balthazar").GetComponent<BalthazarController>();
        c = GameObject.Find("LinuxTheFatCat").GetComponent<CatBoss>();
        base.onApply();
        c.GetComponent<AudioSource>().Play();
    }

    override public void onDuration() {
        base.onDuration();
        GameObject.Find("LinuxTheFatCat").GetComponent<CatBoss>().reactionTimeCounter = 0;
        if (elapsed > delay) {
            c.emitting = true;
            if (b.smarts <= 0.01f) {
                scareBalthazar();
                b.smarts = 0;
            } else {
                b.smarts -= 0.22f;
            }
        }
    } 

    void scareBalthazar() {
        //Direction
        Vector3 dir = (b.transform.position - GameObject.Find("LinuxTheFatCat").transform.position).normalized;

        // Only the sign of the horizontal offset counts, so with the boss on his right the push is
        // (-severity, 0).
        b.applyExternalForce(new Vector2(Mathf.Sign(dir.x)*severity,0f));
    }

    override public void onEnd() {
        CatBoss c = GameObject.Find("LinuxTheFatCat").GetComponent<CatBoss>();
        if (c != null) {
            c.GetComponent<Animator>().SetTrigger("EndScare");
        }
        base.onEnd();
        c.emitting = false;
        foreach (GameObject g in c.waves) {
            g.transform.localScale = new Vector3(0, 0, 1);
        }
    }


}
