/*
 * Scene before the toy rope. Dustin queues thought effects and Balthazar barks once. When the
 * scene ends after its effects run out or a skip, Dustin travels to FourthDestination.
 */
using UnityEngine;

public class ToyRopeScene : Cutscene
{

    

    public ToyRopeScene() : base()
    {

    }
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("FourthDestination").transform.position);

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers chain: 0+3=3, 3+3=6, 6+4=10, 10+1.5=11.5. The longer middle line uses
        // 4.
        d.applyEffect(new ThoughtFloatingTextEvent("That rope is the only way up.", 3, 0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("My memory is all fuzzy, but...", 3, 3, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I remember you loved playing with toy ropes. Am I right?", 4, 6, dColor, true));
        // This is the one effect queued on b, fitted between Dustin's lines.
        b.applyEffect(new ThoughtFloatingTextEvent("Ar roooof! Arf! Arf!", 1.5f, 10,dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Then this shouldn't be a problem. Go get it boy!", 3, 11.5f, dColor, true));


    }

    

    // Update is called once per frame
    public override void ProcessScene()
    {
        base.ProcessScene();
       
    }
}
