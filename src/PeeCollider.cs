/*
 * Tracks whether Balthazar's pee trigger overlaps a hydrant checkpoint. Entering one not yet
 * marked as a checkpoint sets atCheckpoint, stores that object and starts the hydrant's prompt
 * animation. Leaving any checkpoint stops the animation and clears atCheckpoint.
 */
using UnityEngine;

public class PeeCollider : MonoBehaviour {
    BalthazarController b;
    private void Start()
    {
        b = GameObject.Find("Balthazar").GetComponent<BalthazarController>();
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Checkpoint")
        {
            // Objects tagged Checkpoint must carry a Hydrant component, since both callbacks read
            // it without a null check.
            if (!other.GetComponent<Hydrant>().checkPoint)
            {
                b.atCheckpoint = true;
                b.checkpoint = other.gameObject;
                Hydrant h = other.GetComponent<Hydrant>();
                h.startAnimatingPeePossibility();

            }
            
            
            
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Checkpoint")
        {
            Hydrant h = other.GetComponent<Hydrant>();
            h.stopAnimatatingPeePossibility();
          
            b.atCheckpoint = false;
            // On exit, checkpoint still points at the hydrant just left. Only atCheckpoint is
            // cleared.
            b.checkpoint = other.gameObject;

        }
    }

}
