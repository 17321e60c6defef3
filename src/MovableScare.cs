using UnityEngine;

public class MovableScare : Scare {


    public float speed = 0.1f;				// Speed of movement.
    public float direction = -1;			// Direction of movement.
    public bool fixedMovement;				// Is this movable scare moveable?
    public Rigidbody2D r;					// Rigidbody.

	// Use this for initialization
	public override void Start () {
		base.Start();
        // Find rigidbody.
        r = this.GetComponent<Rigidbody2D>();
	}

    // Update is called once per frame
    public override void FixedUpdate () {
		// Base runs first, so emission and smarts drain are handled before moving.
		base.FixedUpdate();

		if (!fixedMovement) {
			// Walks only while ground lies ahead and no wall or hazard blocks; otherwise turns
			// round.
			if (thereIsAPlatform(direction) && !thereIsAWall(direction)) {
				move(direction);
			} else {
				// Only the sign changes, so direction keeps its size; with the default of 1 the
				// speed stays equal both ways.
				direction = direction * -1;
				Flip();
			}
		}
	}

    /* Returns true if there is a wall in the specified direction.
     * Parameters:
     *  - direction: The direction to check.
     * Returns:
     *  - True if there is a wall in that direction.
     */
    private bool thereIsAWall(float direction) {

        // Calculate the LayerMask we want to check.
        int layerMask = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Hazards");

        // Send out raycast.
        RaycastHit2D hit = Physics2D.BoxCast(this.transform.position - new Vector3(-direction * 0.5f, 0, 0), new Vector2(0.1f, getColliderSizeY()/2), 0, new Vector2(direction, 0), 0.1f, layerMask);

        if (hit.collider != null) {
			return true;
        }

		return false;
	}

    private void Flip() {
        this.GetComponent<SpriteRenderer>().flipX = !this.GetComponent<SpriteRenderer>().flipX;
    }

    private void move(float direction)
    {
        // Keeps the vertical velocity so gravity still acts while walking.
        r.velocity = new Vector2(direction * speed, r.velocity.y);
    }
	
    /* Returns true if there is a platform in the specified direction.
     * Parameters:
     *  direction - The direction to check.
     * Returns:
     *  True if there is a walkable platform in that direction.
     */
    private bool thereIsAPlatform(float direction)
    {
        // Calculate the LayerMask we want to check.
        int layerMask = 1 << LayerMask.NameToLayer("Ground");

        // Starts half a unit ahead and 0.1 below the half-height; a collider 1 tall probes 0.6
        // below the pivot.
        RaycastHit2D hit = Physics2D.BoxCast(this.transform.position - new Vector3(-direction * 0.5f, (getColliderSizeY() / 2) + 0.1f, 0), new Vector2(0.3f, 0.1f), 0, new Vector2(direction, 0), 0.1f, layerMask);

		// If there is a hit, there is a platform.
		if (hit.collider != null)
			return true;
        // Else, there is no platform.
        return false;

    }
    private float getColliderSizeY() {
        return this.GetComponent<BoxCollider2D>().size.y;
    }

}
