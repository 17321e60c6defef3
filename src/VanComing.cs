using UnityEngine;

/// <summary>
/// The van of the opening: once DustinScript sets startComing it drives left toward Dustin, in game time, so it
/// slows with the slow motion it causes, and stops with its front, 1.5 units ahead of its pivot, at him: the point
/// DustinScript measures the slow motion against.
/// </summary>
public class VanComing : MonoBehaviour {
    public bool startComing;
    public float speed = 9f;

	// Update is called once per frame
	void Update () {
        if (!startComing) return;
        GameObject dustin = GameObject.Find("Dustin");
        if (dustin != null)
        {
            Vector3 target = new Vector3(dustin.transform.position.x + 1.5f, transform.position.y, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
	}
}
