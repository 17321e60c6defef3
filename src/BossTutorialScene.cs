/*
 * Scene for the boss. Thought effects are queued on both Dustin and Balthazar, with the barks
 * placed on b. When the scene ends after its effects run out or a skip, Dustin travels to
 * TwelfthDestination.
 */
using UnityEngine;

public class BossTutorialScene : Cutscene {

    public BossTutorialScene():base()
    {

    }
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("TwelfthDestination").transform.position);

    }
    public override void initializeScene()
    {
        // The base call must come first, because it assigns d and b, and every applyEffect call
        // below uses them.
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers chain: 0+2=2, 2+3=5, 5+3=8, 8+2=10, 10+3=13, 13+2=15, so the two
        // speakers alternate without overlapping.
        d.applyEffect(new ThoughtFloatingTextEvent("We're in trouble.", 2, 0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("The only way ahead is blocked by the...", 3, 2, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("meanest, fattest cat I've ever seen. ", 3, 5, dColor, true));
        b.applyEffect(new ThoughtFloatingTextEvent("Rwrwrwrwrw! Woof! Rwrwrwrwrwr!", 2, 8, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Don't worry?! It's the Catulhu! Catken!", 3, 10, dColor, true));
        b.applyEffect(new ThoughtFloatingTextEvent("Worrrrrf! Arrf! WRWRWRWRW!", 2, 13, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("You are the bravest canine I know. Good luck!", 3, 15, dColor, true));


    }
    public override void ProcessScene()
    {
        base.ProcessScene();
        
    }

}
