/*
 * Runs the cat boss's defeat: it marks the boss defeated, shakes the camera, slows time, freezes
 * Balthazar, kills each Enemy under BossCats, and flings the boss with its collider set as a
 * trigger while Dead plays. When the effect ends it restores the camera and time, unfreezes
 * Balthazar, disables the door's collider, fades boss music out and level music in, hides the boss
 * UI and stops vibration on all four gamepads.
 */
using UnityEngine;
using DogCommon;
using XInputDotNetPure;

public class CatBossDefeatedEffect : Effect {

    Rigidbody2D r;

	public CatBossDefeatedEffect() { }

    override public void onApply() {
        // This is set in onApply, which Tick calls before its first countdown, so the full two
        // seconds still run.
        duration = 2;
        m.GetComponent<CatBoss>().defeated = true;
        m.applyEffect(new CameraShakeEffect(2f, 0.3f, 0f));
        GameObject.Find("MainCamera").GetComponent<FollowPlayerCamera>().resetConstrains();
        GameObject.Find("MainCamera").GetComponent<FollowPlayerCamera>().objectToFollow = GameObject.Find("LinuxTheFatCat");
        // Time.deltaTime is scaled by timeScale, so at 0.3 the two seconds take about 6.7 real
        // seconds.
        Time.timeScale = 0.3f;
        GameObject.Find("Balthazar").GetComponent<BalthazarController>().frozen = true;
        GameObject.Find("Balthazar").GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
        foreach (Transform t in GameObject.Find("BossCats").transform) {
            if (t.GetComponent<Enemy>()!=null) {
                t.GetComponent<Enemy>().die(-1f);
            }
        }
        base.onApply();
        r = m.GetComponent<Rigidbody2D>();
        m.GetComponent<BoxCollider2D>().isTrigger = true;
        r.velocity = new Vector2(7, 3);
        m.a.Play("Dead");
    }

    override public void onEnd() {
        base.onEnd();
        GameObject.Find("MainCamera").GetComponent<FollowPlayerCamera>().objectToFollow = GameObject.Find("Balthazar");
        Time.timeScale = 1;
        GameObject.Find("Balthazar").GetComponent<BalthazarController>().frozen = false;
        GameObject.Find("Door").GetComponent<BoxCollider2D>().enabled = false;
        GameObject.Find("BossFightMusic").GetComponent<AudioFadeScript>().fadeOut = true;
        GameObject.Find("MusicManager").GetComponent<AudioFadeScript>().fadeIn = true;
        GameObject.Find("LifeBox").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.Find("LifeHeart1").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.Find("LifeHeart2").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.Find("LifeHeart3").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.Find("BossLabel").GetComponent<UnityEngine.UI.Text>().enabled = false;
        GameObject.Find("CatArrow").GetComponent<SpriteRenderer>().enabled = false;
        GameObject.Find("Balthazar").GetComponent<BalthazarController>().fightingBoss = false;
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
        GamePad.SetVibration(PlayerIndex.Two, 0f, 0f);
        GamePad.SetVibration(PlayerIndex.Three, 0f, 0f);
        GamePad.SetVibration(PlayerIndex.Four, 0f, 0f);
    }

    override public void onDuration() {
        base.onDuration();
    }
}
