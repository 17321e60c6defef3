/*
 * Spins the mob two full turns over the given time in a random direction. It stops early when
 * Balthazar is grounded or hanging, and rotation is reset at the end.
 */
using UnityEngine;
using DogCommon;

public class RotatingEffect : Effect {

    float rotationSpeed;
    float sumChange = 0;
    float momentaryRotationSpeed;
    float direction = 1;
    float degrees = 720;
    BalthazarController b;

    public RotatingEffect(float time, BalthazarController b) {
        setDuration(time);
        rotationSpeed = degrees / time;
        // Integer Random.Range gives -1 or 0, which Mathf.Sign turns into -1 or 1.
        direction = Mathf.Sign(Random.Range(-1, 1));
        this.b = b;
    }

    override public void onDuration() {
        if (sumChange < degrees) {
            // A per-frame step of 720*dt/time, so the full two turns take the effect's time.
            momentaryRotationSpeed = rotationSpeed * Time.deltaTime;
            sumChange += momentaryRotationSpeed;
            m.transform.Rotate(new Vector3(0, 0, momentaryRotationSpeed * direction));
        }
        if (b.grounded || b.hanging) {
            // A negative duration makes this same Tick run onEnd right after this call.
            duration = -1;
        }
    }

    override public void onEnd() {
        m.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    override public string getID() {
        return "RotationEffect";
    }

}
