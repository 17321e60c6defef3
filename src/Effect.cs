/*
 * Base for timed effects that are ticked once per frame. The first Tick runs onApply; after that,
 * duration counts down by Time.deltaTime and onDuration runs. Once duration drops below zero,
 * onEnd runs and delete is set.
 */
using UnityEngine;
using DogCommon;

public class Effect : Attributable {

    /// <summary>
    /// A sentinel duration: the effect never counts down and never ends by itself.
    /// </summary>
    public static float FOREVER = -666f;
    public bool start;
    public Mob m;
    public bool delete;
    public float duration = FOREVER;
    public float startDuration = FOREVER;
    public bool forever;
    public float elapsed;
    public string description = "effect";
    public int type;

    public static int CriticalEffect;

    public void setDuration(float d) {
        duration = d;
        startDuration = d;
    }

    public void Tick() {
        if (!start) {
            onApply(); 
            start = true;
        }
        if (duration != FOREVER) {
            duration = duration - Time.deltaTime;
        }
        elapsed = elapsed + Time.deltaTime;
        if (duration>0 || duration == FOREVER) {
            onDuration();
        } 
        if (duration<0 && duration != FOREVER) {
           onEnd();
           delete = true;
        }
    }

	virtual public void onApply() { }
    virtual public void onDuration() { }
    virtual public void onEnd() { }
    virtual public string getID() { return "GenericEffect"; }

    internal void cancelEffect() {
        duration = -1;
        delete = true;
    }

}
