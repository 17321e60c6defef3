using UnityEngine;

/// <summary>
/// Start fills b; subclasses that override Start must call base.Start, as MovableScare, Scare and
/// ToyBall do.
/// </summary>
public class SmartsObject : MonoBehaviour {

    /* This is the object that will have an effect on Balthazar.
     * The range has to be set manually. It can be done with the editor.
     */

    // Variables
    private float range;            // This is the range. It is only here incase we want to modify the way the range is calculated later. If we do modify it, we should remember to modify the isInRange method.
    public float xRange = 5f;       // Circular range in x axe.
    public float yRange = 5f;       // Circular range in y axe.
    public float zRange = 1f;       // Z range. This range is not circular. It checks the difference between this object and Balthazar in the Z axis. If that difference is greater than the Z range, nothing happens.
    public BalthazarController b;

	// Use this for initialization
	public virtual void Start () {
        range = calculateRange();
        b = GameObject.Find("Balthazar").GetComponent<BalthazarController>();

	}
	
    /* Returns True if Balthazar is in range, false otherwise.
     * Parameterts:
     * - none
     * Returns:
     * - True if Balthazar is in range
     */
    public virtual bool isInRange() {

        // Each axis is tested on its own, so the area is a box: with defaults, an offset of (4, 4)
        // is in range although 5.66 units away.
        Vector3 balthazarPosition = GameObject.Find("Balthazar").transform.position;

        // If Balthazar is frozen. Return false.
        if (b.frozen)
        {
            return false;
        }
        // X range.
        if (Mathf.Abs(balthazarPosition.x - this.transform.position.x) > this.xRange)
        {
            return false;
        }

        // Y range.
        if (Mathf.Abs(balthazarPosition.y - this.transform.position.y) > this.yRange)
        {
            return false;
        }

        // Z range.
        if (Mathf.Abs(balthazarPosition.z - this.transform.position.z) > this.zRange)
        {
            return false;
        }

        // If there is a ground in between.
        RaycastHit2D[] hits = Physics2D.RaycastAll(this.transform.position, balthazarPosition - this.transform.position, Mathf.Sqrt((balthazarPosition - this.transform.position).sqrMagnitude));

        // Non-Ground hits and Ground tagged TransparentToScares are skipped; any other Ground
        // collider blocks.
        foreach (var hit in hits)
        {
            if(hit.collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
            {
                // If the ground is transparent to scares. Ignore it.
                if(hit.collider.gameObject.tag != "TransparentToScares") {
                    return false;
                }
                continue;
            }
        }

        
        return true;
    }

    /* Retuns the distance between Balthazar and this object.
     * Parameter:
     * - none
     * Returns:
     * - The distance as a float.
     */
    public float getDistanceFromBalthazar() {

        Vector3 balthazarPosition = GameObject.Find("Balthazar").transform.position;

        // True distance, unlike FridgePortal's squared value.
        return Mathf.Sqrt((this.transform.position - balthazarPosition).sqrMagnitude);

    }

    /* Calculates the range of this object based on its x, y and z ranges.
     * Parameters:
     * - none
     * Returns:
     * - The range as a float.
     */
    public float calculateRange() {
        // Length of the range vector; defaults (5, 5, 1) give sqrt(51), about 7.14.
        return Mathf.Sqrt(new Vector3(this.xRange, this.yRange, this.zRange).sqrMagnitude);
    }
}
