/*
 * Boss introduction: for six seconds the camera follows the cat boss, Balthazar is frozen and
 * stopped, a name sound plays and two labels slide toward x = 0. At the end the camera goes back
 * to Balthazar, he is unfrozen, the labels are hidden and the boss fight is marked initialized.
 */
using UnityEngine;
using DogCommon;

class BossTauntEffect : Effect {

    BalthazarController b;
    bool shakeApplied;

    public BossTauntEffect(BalthazarController ba) {
        duration = 6f;
        b = ba;
    }

    override public void onApply() {
        base.onApply();
        GameObject.Find("GeneralSounds").GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/MonsterName");
        GameObject.Find("GeneralSounds").GetComponent<AudioSource>().Play();
        GameObject.Find("MainCamera").GetComponent<FollowPlayerCamera>().objectToFollow = GameObject.Find("LinuxTheFatCat");
        b.frozen = true;
        b.r.velocity = new Vector2(0f,0f);
        GameObject.Find("LinuxLabel").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.Find("LinuxUnderLabel").GetComponent<SpriteRenderer>().enabled = true;
    }

    override public void onEnd() {
        base.onApply();
        GameObject.Find("MainCamera").GetComponent<FollowPlayerCamera>().objectToFollow = b.gameObject;
        b.frozen = false;
        GameObject.Find("LinuxTheFatCat").GetComponent<CatBoss>().fightInitialized = true;
        GameObject.Find("LinuxLabel").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.Find("LinuxUnderLabel").GetComponent<SpriteRenderer>().enabled = false;

    }

    override public void onDuration() {
        base.onDuration();
        // MoveTowards moves the label at most 30 units per frame toward x = 0 and keeps its y.
        GameObject.Find("LinuxLabel").transform.localPosition = Vector3.MoveTowards(GameObject.Find("LinuxLabel").transform.localPosition, new Vector3(0f, GameObject.Find("LinuxLabel").transform.localPosition.y, 0f), 30f);
        // The under-label starts sliding one second after the main label.
        if (elapsed > 1) {
            GameObject.Find("LinuxUnderLabel").transform.localPosition = Vector3.MoveTowards(GameObject.Find("LinuxUnderLabel").transform.localPosition, new Vector3(0f, GameObject.Find("LinuxUnderLabel").transform.localPosition.y, 0f), 30f);
        }
        // x stays below 30 once the label arrives, so shakeApplied limits the delayed camera shake
        // and the boss's ScareAndShake to one trigger.
        if (GameObject.Find("LinuxUnderLabel").transform.localPosition.x < 30f && !shakeApplied) {
            b.applyEffect(new CameraShakeEffect(1,0.03f,1.5f));
            shakeApplied = true;
            GameObject.Find("LinuxTheFatCat").GetComponent<CatBoss>().ScareAndShake();
        }
    }
}
