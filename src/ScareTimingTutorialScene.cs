/*
 * Scene after the scare tutorial. Dustin queues thought effects and Balthazar barks once in the
 * middle. When the scene ends after its effects run out or a skip, Dustin travels to
 * SeventhDestination.
 */
using UnityEngine;

public class ScareTimingTutorialScene : Cutscene
{

    

    public ScareTimingTutorialScene() : base()
    {

    }

   
    public override void endScene()
    {
        base.endScene();
        
        d.travelTo(GameObject.Find("SeventhDestination").transform.position);

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers chain: 0+1.5=1.5, 1.5+1.5=3, 3+3=6, 6+3=9, 9+2=11, 11+3=14, 14+4=18,
        // so the last line ends around 20.
        d.applyEffect(new ThoughtFloatingTextEvent("Marvelous!", 1.5f, 0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Balthazar?", 1.5f, 1.5f, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Just tell me - this isn't about the cheesecake...", 3, 3, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("like last christmas?", 3, 6, dColor, true));
        // The bark at 9 is queued on b. The other calls are queued on d.
        b.applyEffect(new ThoughtFloatingTextEvent("Arf! Rooff! Roogfr!", 2, 9, dColor, true));

        d.applyEffect(new ThoughtFloatingTextEvent("Hey, i KNOW you are here to help...", 3, 11, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I'm just joking. I remember it was hilarious by the way.", 4, 14, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I remember!", 2, 18, dColor, true));


    }

    

    // Update is called once per frame
    public override void ProcessScene()
    {
        base.ProcessScene();
       
    }
}
