/*
 * Scene before the vacuum cleaner. Dustin queues thought effects, and Balthazar answers with one
 * effect in Color.white. When the scene ends after its effects run out or a skip, Dustin travels
 * to SixthDestination.
 */
using UnityEngine;

public class ScareTutorialScene : Cutscene {

    public ScareTutorialScene():base()
    {

    }
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("SixthDestination").transform.position);

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers chain: 0+2=2, 2+3=5, 5+2=7.
        d.applyEffect(new ThoughtFloatingTextEvent("Don't mean to scare you but...", 2, 0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("There is a vacuum cleaner below...", 3, 2, dColor, true));
        b.applyEffect(new ThoughtFloatingTextEvent("Arf! Whine! Whine!", 2, 5, Color.white, true));
        d.applyEffect(new ThoughtFloatingTextEvent("You can do it boy. Go!", 2, 7, dColor, true));
    }
    public override void ProcessScene()
    {
        base.ProcessScene();
    }
    
}
