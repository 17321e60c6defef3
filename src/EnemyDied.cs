/*
 * Enemy death: plays Dead, turns off the collider, launches the body and destroys its GameObject
 * after one second.
 */
using UnityEngine;
using DogCommon;

public class EnemyDied : Effect {

    Enemy e;
    float d;

    public EnemyDied(Enemy ee, float dir) {
        this.e = ee;
        this.d = dir;
        setDuration(1.0f);
    }
    override public void onApply() {
       e.GetComponent<Animator>().Play("Dead");
       base.onApply();
       e.dead = true;
       // elapsed is still 0 here, so the launch is (5*dir, 5).
       float targetX = d * (1 - elapsed / startDuration)*5;
       float targetY = (1 - elapsed / startDuration)*5;
       e.GetComponent<BoxCollider2D>().enabled = false;
       e.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(targetX,targetY);
    }
    override public void onEnd() {
        base.onEnd();
        if (e!=null)
            GameObject.Destroy(e.gameObject);
    }
    override public void onDuration() {
        base.onDuration();
    }

}
