/*
 * Scene warning of the cats ahead. Dustin queues three thought effects. When the scene ends after
 * its effects run out or a skip, he travels to TenthDestination.
 */
using UnityEngine;

public class EnemyTutorialScene : Cutscene {


    public EnemyTutorialScene():base()
    {

    }
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("TenthDestination").transform.position);

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers chain: 0+1.5=1.5 and 1.5+2=3.5, so each thought starts as the one
        // before it finishes.
        d.applyEffect(new ThoughtFloatingTextEvent("Looks like we got company. ", 1.5f, 0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I saw some cats ahead.", 2, 1.5f, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("There's something wrong with them, be careful boy.", 3, 3.5f, dColor, true));
        


    }
    public override void ProcessScene()
    {
        base.ProcessScene();
       
    }

}
