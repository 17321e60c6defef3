/*
 * Base for scripted scenes that an outside caller drives once per frame through ProcessScene. The
 * first call runs initializeScene, which freezes Balthazar, disables the follow camera and lets
 * subclasses add participants and queue effects. Later calls end the scene once no participant has
 * an active effect, or once the skip key has been held long enough. Until then the camera glides
 * toward the participants' average position. At the end, endScene re-enables the follow camera and
 * applies FreezeEffect(1) to Balthazar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Cutscene
{

    public List<Mob> participants;
    public bool sceneEnded;
    public Color dColor = Color.white;
    public bool sceneInitialized;
    public float skipScene;
    public Dustin d;
    public BalthazarController b;

    public Cutscene()
    {
        participants = new List<Mob>();
    }

    public virtual void ProcessScene()
    {
        if (!sceneInitialized)
        {
            initializeScene();
            sceneInitialized = true;
        }
        else
        {
            // sceneEnded is set first and then cleared if any participant still has effects, so
            // the scene ends only when every participant's effect list is empty.
            sceneEnded = true;
            
            if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Joystick1Button0))
            {
                // The counter grows by 0.1 per call while the key is held and is never reset, so a
                // skip needs about 20 held calls, which may be spread over several presses.
                skipScene += 0.1f;
            }
            
            foreach (Mob m in participants)
            {
                if(m.activeEffects.Count != 0)
                {
                    sceneEnded = false;
                }
            }
            if(skipScene > 2)
            {
                GameObject.Find("GeneralSounds").GetComponent<AudioSource>().Stop();
                foreach(Mob mo in participants)
                {
                    foreach(Effect ef in mo.activeEffects)
                    {
                        // On a skip, each pending effect gets its onEnd call before the lists are
                        // cleared, and the general sound source is stopped.
                        ef.onEnd();
                    }
                    mo.activeEffects.Clear();
                }
                sceneEnded = true;
            }
        }
        if (!sceneEnded)
        {
            zoomCameraOnParticipants();
        }
        else
        {
            // endScene runs inside this same call, so the scene finishes before the caller sees
            // sceneEnded.
            endScene();
        }

        

    }

    public virtual void endScene()
    {
        GameObject.Find("MainCamera").GetComponent<FollowPlayerCamera>().enabled = true;
        b.applyEffect(new FreezeEffect(1));
        sceneEnded = true;
    }

    public virtual void initializeScene()
    {
        b = GameObject.Find("Balthazar").GetComponent<BalthazarController>();
        d = GameObject.Find("Dustin").GetComponent<Dustin>();
        GameObject.Find("MainCamera").GetComponent<FollowPlayerCamera>().enabled = false;
        b.frozen = true;
        // Only horizontal velocity is zeroed, so a Balthazar who is falling still lands.
        b.r.velocity = new Vector2(0, b.r.velocity.y);
    }

    public virtual void zoomCameraOnParticipants()
    {
        Vector3 avgPos = new Vector3(0f, 0f, 0f);

        foreach (Mob m in participants)
        {
            avgPos += m.transform.position;
        }
        // With no participants, 1f/0 is infinity and the position turns NaN, so subclasses must
        // add participants in initializeScene.
        avgPos *= (1f / participants.Count);
        avgPos.z = -8f;
        Camera mainCam = GameObject.Find("MainCamera").GetComponent<Camera>();
        // The camera moves at most 0.1 units per call, so it glides rather than jumps.
        mainCam.transform.position = Vector3.MoveTowards(mainCam.transform.position, avgPos, 0.1f);
        GameObject.Find("GameLoop").GetComponent<GameLoop>().putCameraAboveGround(mainCam);
    }

}
