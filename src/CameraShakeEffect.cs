/*
 * After waiting delay seconds, starts one shake of the main camera at the given severity and stops
 * it when the effect ends. The total duration is the shake time plus the delay.
 */
using UnityEngine;

class CameraShakeEffect : Effect {

    public float severity;
    FollowPlayerCamera c;
    public bool shaken;

    public float delay;

    public CameraShakeEffect(float duration, float severity, float delay) {
        this.duration = duration + delay;
        this.severity = severity;
        this.delay = delay;
    }

    override public void onApply() {
        base.onApply();
    }

    override public void onEnd() {
        base.onEnd();
        if (c!=null) {
            c.stopShaking();
        }

    }

    override public void onDuration() {
        base.onDuration();
        if (elapsed>delay && !shaken) {
            c = GameObject.Find("MainCamera").GetComponent<FollowPlayerCamera>();
            c.shakeIt(severity);
            shaken = true;
        }
    }
}
