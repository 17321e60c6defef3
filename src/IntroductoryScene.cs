/*
 * First scene in the list. Dustin greets Balthazar and queues thought effects, and Balthazar
 * answers with one bark. When the scene ends after its effects run out or a skip, Dustin travels
 * to FirstDestination.
 */
using UnityEngine;

public class IntroductoryScene : Cutscene {

    

    public IntroductoryScene() : base()
    {

    }
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("FirstDestination").transform.position);

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers chain: 0+2=2, 2+2=4, 4+3=7, 7+1.5=8.5, 8.5+3=11.5, 11.5+1.5=13.
        d.applyEffect(new ThoughtFloatingTextEvent("Balthazar! Goooooooood boy!", 2,0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I'm so happy! I thought...", 2, 2, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I was stuck here... all alone... ",3, 4, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Forever.", 1.5f, 7, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I wish we could get out. Any ideas?", 3, 8.5f, dColor, true));
        // Color.white matches dColor's default, so this bark looks like the other lines unless
        // dColor is changed.
        b.applyEffect(new ThoughtFloatingTextEvent("Woof! Woof! Arf!", 1.5f, 11.5f, Color.white, true));
        d.applyEffect(new ThoughtFloatingTextEvent("The fridge? Okay, let's find it.", 3, 13, dColor, true));

    }
    public override void ProcessScene()
    {
        base.ProcessScene();
    }
}
