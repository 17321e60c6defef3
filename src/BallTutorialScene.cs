/*
 * Scene for the toy ball. Dustin queues five thought effects. The scene runs until both
 * participants have no active effects, or until the skip key has been held long enough. When it
 * ends, Dustin travels to the EleventhDestination marker and the ToyBall object is flagged as
 * reached.
 */
using UnityEngine;

public class BallTutorialScene : Cutscene
{

    

    public BallTutorialScene() : base()
    {

    }
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("EleventhDestination").transform.position);
        // GameObject.Find returns null when nothing named ToyBall exists, so a ball must be
        // present at the moment the scene ends.
        GameObject.Find("ToyBall").GetComponent<ToyBall>().ballReached = true;

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());
       
        // The second numbers go 0, 3, 6, 9, 12; each is the previous call's second number plus its
        // first number, which is 3 in every call.
        d.applyEffect(new ThoughtFloatingTextEvent("Isn't that your favorite ball?", 3, 0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("All the fun we had playing...", 3, 3, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I wish I could throw it for you...", 3, 6, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("but my incorporeal hands are useless.", 3, 9, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Let's press on.", 3, 12, dColor, true));

    }

    

    // Update is called once per frame
    public override void ProcessScene()
    {
        base.ProcessScene();
    
    }
}
