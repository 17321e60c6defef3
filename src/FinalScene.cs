/*
 * Last scene in the list. Thought effects are queued on Dustin, plus one bark on Balthazar. Its
 * endScene adds nothing beyond the base: it restores the follow camera and freezes Balthazar, with
 * no travelTo call.
 */
using UnityEngine;

public class FinalScene : Cutscene
{

    

    public FinalScene() : base()
    {

    }
    public override void endScene()
    {
        base.endScene();

    }
    public override void initializeScene()
    {
        base.initializeScene();
        participants.Add(GameObject.Find("Balthazar").GetComponent<BalthazarController>());
        participants.Add(GameObject.Find("Dustin").GetComponent<Dustin>());

        // The second numbers chain: 0+2=2, 2+3=5, 5+2=7, 7+2.5=9.5, 9.5+2=11.5. The bark is the
        // one effect queued on b.
        d.applyEffect(new ThoughtFloatingTextEvent("You did it! Fantastic!", 2, 0, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("Just like that time you fought the neighbor's cat!", 3, 2, dColor, true));
        b.applyEffect(new ThoughtFloatingTextEvent("Arf! Yap! Yap! Woof!", 2, 5, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("This memory... It feels...", 2.5f, 7, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("So real. Look!", 2, 9.5f, dColor, true));
        d.applyEffect(new ThoughtFloatingTextEvent("The fridge, it's opening! We are free of this place!", 3, 11.5f, dColor, true));

    }

   

    // Update is called once per frame
    public override void ProcessScene()
    {
        base.ProcessScene();
      
    }
}
