/*
 * Trigger that plays the scripted scenes in a fixed order. A scene starts when Balthazar, tagged
 * Player, stands in the trigger with almost no vertical speed, no scene is playing and Dustin is
 * not travelling. The next Cutscene in the list then becomes active. Update calls its ProcessScene
 * every frame, but only while Balthazar is grounded and not hanging, and releases it once the
 * scene reports it has ended. Most scenes end by sending Dustin to a destination, and the
 * travelling check holds back the next scene until that travel is over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HouseDustinMeetingBehaviour : MonoBehaviour {

    Dustin d;
    BalthazarController b;

   

    public int whichScene;
    public List<Cutscene> scenes;
    public Cutscene activeScene;
    public bool scenePlaying;
    public void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Dustin is looked up by name on every stay callback rather than through the cached d.
            if (!scenePlaying && !GameObject.Find("Dustin").GetComponent<Dustin>().travelling)
            {
                // A vertical speed within 0.01 counts as standing, so a scene does not start
                // mid-jump or mid-fall.
                if (Mathf.Abs(collision.gameObject.GetComponent<Rigidbody2D>().velocity.y) <= 0.01f)
                {
                    // metBalthazar runs on every contact that qualifies, including those after the
                    // last scene.
                    d.metBalthazar();
                    // Past the last scene nothing is set, so no scene plays again (and a game
                    // continued after it has no activeScene at all).
                    if (whichScene < scenes.Count)
                    {
                        scenePlaying = true;
                        activeScene = scenes[whichScene];
                        whichScene++;
                    }
                }
                
            }
        }
    }

    // Use this for initialization
    void Start () {

        d = GameObject.Find("Dustin").GetComponent<Dustin>();
        scenes = new List<Cutscene>();
        // The list order is the play order and whichScene indexes it, so inserting a scene here
        // moves every later scene one step.
        scenes.Add(new IntroductoryScene());
        scenes.Add(new MovingPlatformsScene());
        scenes.Add(new FallingPlatformsScene());
        scenes.Add(new ToyRopeScene());
        scenes.Add(new ToyRopeDoubleJumpScene());
        scenes.Add(new ScareTutorialScene());
        scenes.Add(new ScareTimingTutorialScene());
        scenes.Add(new BedJumpingTutorialScene());
        scenes.Add(new HazardsTutorialScene());
        scenes.Add(new EnemyTutorialScene());
        scenes.Add(new BallTutorialScene());
        scenes.Add(new BossTutorialScene());

        scenes.Add(new FinalScene());

        b = GameObject.Find("Balthazar").GetComponent<BalthazarController>();
	}
	
	// Update is called once per frame
	void Update () {
		if(scenePlaying)
        {
            // While Balthazar is airborne or hanging, ProcessScene is not called, so the skip
            // counter and the camera glide do not advance.
            if(b.grounded && !b.hanging)
            {
                if (!activeScene.sceneEnded)
                {
                    activeScene.ProcessScene();
                }
                else
                {
                    // The scene has already run endScene inside its own ProcessScene. This only
                    // releases scenePlaying so that the next contact can start the following
                    // scene.
                    scenePlaying = false;
                }
                
            }
            
        }
	}
}
