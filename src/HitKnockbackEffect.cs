/*
 * For half a second, freezes Balthazar's controls and pushes him along dir and upward every frame.
 */
using UnityEngine;

public class HitKnockbackEffect : Effect {

    BalthazarController b;
    public float dir;

    public HitKnockbackEffect(BalthazarController bb, float direction) {
        setDuration(0.5f);
        this.dir = direction;
        this.b = bb;
    }
    override public void onApply() {
        base.onApply();
        b.frozenControls = true;
    }

    override public void onDuration() {
        b.applyExternalForce(new Vector2(dir*0.1f,0.5f));
    }

    override public void onEnd() {
        base.onEnd();
        b.frozenControls = false;
    }

}
