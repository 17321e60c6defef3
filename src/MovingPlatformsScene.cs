/*
 * Second scene in the list. Dustin queues thought effects and Balthazar barks once. When the scene
 * ends after its effects run out or a skip, Dustin travels to SecondDestination.
 */
using UnityEngine;

public class MovingPlatformsScene : Cutscene
{

   

    public MovingPlatformsScene() : base()
    {

    }

   
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("SecondDestination").transform.position);

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers chain: 0+2=2, 2+3=5, 5+3=8, 8+2=10, 10+2=12. The bark at 10 is queued
        // on b.
        d.applyEffect(new ThoughtFloatingTextEvent("It's so weird. I can float around... ", 2, 0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("But can't touch anything.", 3, 2, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I feel like a ghost.", 3, 5, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Am I a ghost?", 2, 8, dColor, true));
        b.applyEffect(new ThoughtFloatingTextEvent("Woooof! Ruff-ruff!", 2, 10, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("You're right - let's just move on.", 3, 12, dColor, true));
    }

    public override void ProcessScene()
    {
        base.ProcessScene();
    }
}
