/*
 * Removes the horizontal velocity of an object named ToyBall on every physics step it stays in
 * this trigger, so the ball moves only vertically there.
 */
using UnityEngine;

public class GutterScript : MonoBehaviour
{
    public void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "ToyBall")
        {
            Vector2 v = collision.gameObject.GetComponent<Rigidbody2D>().velocity;
            v.x = 0;
            collision.gameObject.GetComponent<Rigidbody2D>().velocity = v;
        }
    }
}
