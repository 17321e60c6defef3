/*
 * Fades in the sprite of the effect's target by raising its alpha on each onDuration call.
 */
using UnityEngine;

public class AppearEffect : Effect {

    public AppearEffect(float d)
    {
        setDuration(d);
    }

    public override void onDuration()
    {
        Color temp = this.m.gameObject.GetComponent<SpriteRenderer>().color;
        float alpha = 0;

        if(duration > 0) {
            // Adding deltaTime/startDuration each frame raises alpha by 1 over the effect's duration.
            alpha = Time.deltaTime / this.startDuration;
        }
        else {
            // When duration is not above 0, alpha instead rises by a fixed 0.1 per call.
            alpha = 0.1f;
        }
        
        temp.a += alpha;
        this.m.gameObject.GetComponent<SpriteRenderer>().color = temp;
    }
}
