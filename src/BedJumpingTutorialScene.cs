/*
 * Scene for the bed bounce. Dustin queues five thought effects, the last one in Color.white. When
 * the scene ends after its effects run out or a skip, Dustin travels to EightDestination.
 */
using UnityEngine;

public class BedJumpingTutorialScene : Cutscene {


    public BedJumpingTutorialScene():base()
    {

    }
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("EightDestination").transform.position);

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());
       
        // The second numbers chain: 0+2=2, 2+2=4, 4+2=6, 6+1.5=7.5, so each starts where the one
        // before it ends.
        d.applyEffect(new ThoughtFloatingTextEvent("I feel weaker every second.", 2, 0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("We should hurry.", 2, 2, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Remember how we bounced off the bed?", 2, 4, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("You loved it.", 1.5f, 6, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("The training is about to pay off!", 2, 7.5f, Color.white, true));

    }
    public override void ProcessScene()
    {
        base.ProcessScene();
    }

}
