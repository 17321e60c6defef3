/*
 * Moves a platform back and forth on each physics step within ranges around its start position,
 * and carries its riders by the same step. Vertical and horizontal motion run separately when
 * moveSpeedY or moveSpeed is positive, and each reverses near the end of its range. Collision
 * callbacks collect riders: a Player-tagged object only while grounded, an Enemies-layer object
 * whenever it touches, and both are removed on exit.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovingPlatform : MonoBehaviour {

	public float upRangeY;
	public float downRangeY;
	public float rightRangeX = 0.1f;
	public float leftRangeX = 0.1f;
	public List<GameObject> objectsOnPlatform;
	public bool movingUp;
	public bool constantMovement = true;
	public float moveSpeed = 0.01f;
	public float moveSpeedY;
	public bool movingLeft;
	public Vector3 startPos;
	private Vector3 lastPos;
	private bool movePlayer = false;
	// Use this for initialization
	void Start () {
		objectsOnPlatform = new List<GameObject> ();
		startPos = transform.position;
		lastPos = transform.position;
	}
	
	void FixedUpdate () {
		lastPos = transform.position;
		if (moveSpeedY > 0) {
			handleVerticalMovement();
		}
		if(moveSpeed > 0)
		handleHorizontalMovement ();
	}

	void handleHorizontalMovement () {
		if (this.movingLeft) {
			if(constantMovement)moveLeft();
		}else{
			if(constantMovement)moveRight();
		}
	}

	void handleVerticalMovement () {
		if (this.movingUp) {
			if(constantMovement)moveUp();
		}else{
			if(constantMovement)moveDown();
		}
	}

	void moveDown () {
		transform.position += new Vector3 (0.0f, -moveSpeedY, 0.0f);
		this.moveObjects (new Vector3 (0.0f, -moveSpeedY, 0.0f));
		// Direction flips within 0.1 of the end: with startPos.y 5 and downRangeY 2, the platform
		// turns once y drops below 3.1.
		if (transform.position.y - (startPos.y - downRangeY) < 0.1f) {
			movingUp = true;
		}
	}

	void moveUp () {
		transform.position += new Vector3 (0.0f, moveSpeedY, 0.0f);
		this.moveObjects (new Vector3 (0.0f, moveSpeedY, 0.0f));
		if (startPos.y + upRangeY- transform.position.y < 0.1f) {
			movingUp = false;
		}
	}

	void moveLeft () {
		transform.position += new Vector3 (-moveSpeed, 0.0f, 0.0f);
		this.moveObjects (new Vector3 (-moveSpeed, 0.0f, 0.0f));
		// The left limit is startPos.x minus leftRangeX, and the turn happens within 0.1 of it.
		if ((transform.position.x - startPos.x) + leftRangeX < 0.1f) {
			movingLeft = false;
		}
	}
	 
	void moveRight () {
		transform.position += new Vector3 (moveSpeed, 0.0f, 0.0f);
		this.moveObjects (new Vector3 (moveSpeed, 0.0f, 0.0f));
		if (startPos.x + rightRangeX - transform.position.x < 0.1f) {
			movingLeft = true;
		}
	}

	/// <summary>
	/// Riders whose BoxCollider2D is disabled are removed after the loop, because removing inside
	/// the foreach would break the enumeration; destroyed entries are skipped but stay in the list.
	/// </summary>
	void moveObjects (Vector3 vector3) {
		List<GameObject> removers = new List<GameObject> ();
		foreach (GameObject g in objectsOnPlatform) {
			if(g != null){
				if(g.GetComponent<BoxCollider2D>().enabled){
					g.transform.position += vector3;
				}else{
					removers.Add(g);
				}
			}
		}
		foreach (GameObject x in removers) {
			if(objectsOnPlatform.Contains(x)){
				objectsOnPlatform.Remove(x);
			}
		}
	}


	public void OnTriggerStay2D (Collider2D collision) {
	
	}

	public void OnTriggerExit2D (Collider2D collision) {

	}

	public void OnTriggerEnter2D (Collider2D collision) {
	
	}
	
	public void OnCollisionStay2D (Collision2D collision) {
		if(collision.gameObject.tag == "Player"){
			// Players join only while grounded; Contains prevents duplicates because this runs on
			// every step of contact.
			if(collision.gameObject.GetComponent<BalthazarController>().grounded == true && !objectsOnPlatform.Contains(collision.gameObject)){
				objectsOnPlatform.Add(collision.gameObject);
			}
		}
		// Enemies are added with no grounded check.
		if(collision.gameObject.layer == LayerMask.NameToLayer("Enemies") && !objectsOnPlatform.Contains(collision.gameObject)){
			objectsOnPlatform.Add(collision.gameObject);
		}
	}

	public void OnCollisionExit2D (Collision2D collision) {
	if(collision.gameObject.tag == "Player" || collision.gameObject.layer == LayerMask.NameToLayer("Enemies")){
			if(objectsOnPlatform.Contains(collision.gameObject)){
				objectsOnPlatform.Remove(collision.gameObject);
			}
		}
	}

	public void OnCollisionEnter2D (Collision2D collision) {

	}
}
