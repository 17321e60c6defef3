/*
 * Scene after the rope climb, and the one scene here that opens with Balthazar's bark. Effects
 * alternate between b and d. When the scene ends after its effects run out or a skip, Dustin
 * travels to FifthDestination.
 */
using UnityEngine;

public class ToyRopeDoubleJumpScene : Cutscene
{

  

    public ToyRopeDoubleJumpScene() : base() 
    {

    }
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("FifthDestination").transform.position);

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers chain: 0+2=2, 2+2=4, 4+1.5=5.5, 5.5+1.5=7, 7+2=9, 9+2=11, 11+2=13.
        b.applyEffect(new ThoughtFloatingTextEvent("Woof! Yap! Woooooooof!", 2, 0, Color.white, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Agreed. Best dog climber ever.", 2, 2, dColor, true));
        // Color.white and dColor are mixed here. They look the same while dColor keeps its white
        // default.
        d.applyEffect(new ThoughtFloatingTextEvent("Balthazar?", 1.5f, 4, Color.white, true));
        b.applyEffect(new ThoughtFloatingTextEvent("Rrowrf?", 1.5f, 5.5f, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I feel sick. My head is spinning...", 2, 7, Color.white, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I can't remember anything. ", 2, 9, Color.white, true));
        b.applyEffect(new ThoughtFloatingTextEvent("Woorrf! Arffwoorf! Rrrrawrf!", 2, 11, Color.white, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Okay, I trust you. Let's go.", 2, 13, Color.white, true));

    }
    public override void ProcessScene()
    {
        base.ProcessScene();
     
    }

}
