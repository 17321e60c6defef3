/*
 * Sets the mob's frozen flag and clears it when the duration runs out.
 */
using UnityEngine;
using DogCommon;

class FreezeEffect : Effect {

    public FreezeEffect(float d) {
        duration = d;
    }

    override public void onApply() {
        m.frozen = true;
    }

    override public void onEnd() {
        m.frozen = false;
    }

}
