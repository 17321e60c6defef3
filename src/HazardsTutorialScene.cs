/*
 * Scene warning of hazards ahead. Dustin queues four thought effects. When the scene ends after
 * its effects run out or a skip, he travels to NinthDestination.
 */
using UnityEngine;

public class HazardsTutorialScene : Cutscene
{

    

    public HazardsTutorialScene() : base()
    {

    }
    public override void endScene()
    {
        base.endScene();
        d.travelTo(GameObject.Find("NinthDestination").transform.position);

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers chain: 0+2=2, 2+3=5, 5+3=8, so the lines follow one another.
        d.applyEffect(new ThoughtFloatingTextEvent("We're getting closer!", 2, 0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("But it's also getting more dangerous.", 3, 2, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("I've seen your mortal enemies ahead.", 3, 5, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Grapetonite and kryptolate! Careful!", 3, 8, dColor, true));

    }
    public override void ProcessScene()
    {
        base.ProcessScene();
       
    }
}
