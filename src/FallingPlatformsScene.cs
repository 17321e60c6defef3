/*
 * Scene before the unstable tables. Dustin queues five thought effects. When the scene ends after
 * its effects run out or a skip, he travels to ThirdDestination.
 */
using UnityEngine;

public class FallingPlatformsScene : Cutscene {

    public FallingPlatformsScene() : base()
    {

    }
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("ThirdDestination").transform.position);

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers go 0, 3, 6, 9, 12, each being the previous call's second number plus
        // its first. The last call's first number drops to 2.
        d.applyEffect(new ThoughtFloatingTextEvent("This place is so strange. No matter how far I go...", 3,0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I always end up where I started.", 3, 3 , dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Glad you're here to lead the way doggy.", 3, 6, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Be careful with those tables ahead.", 3, 9, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("They don't seem very stable. ", 2, 12, dColor, true));

    }
    public override void ProcessScene()
    {
        base.ProcessScene();
    }
}
