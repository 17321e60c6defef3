using UnityEngine;

/// <summary>
/// The virtual hooks do nothing here, so each subclass such as ToyLine decides how leaving works.
/// </summary>
public class Hangable : Attraction {

	/* Summary:
	 * 	This is the object that Hangers hang on. It is also what Balthazar sings to and will be attracted towards.
	 *  Just like Singable, the speed of its attraction is modified by its distance from Balthazar.
	 */

    public virtual void jumpOffHorizontally(float moveDir)
    {

    }

    public virtual void jumpOffVertically(float moveDir)
    {
        
    }

    public virtual void fallOff()
    {

    }
    
}
