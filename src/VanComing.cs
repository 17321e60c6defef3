using UnityEngine;

/// <summary>
/// The van of the opening: once DustinScript sets startComing it drives left toward Dustin and stops with its
/// front, 1.5 units ahead of its pivot, at him, the point DustinScript measures the slow motion against.
/// </summary>
public class VanComing : MonoBehaviour {
    public bool startComing;
    public float speed = 0.15f;

	// Update is called once per frame
	void Update () {
        GameObject dustin = GameObject.Find("Dustin");
        if (startComing && dustin != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(dustin.transform.position.x + 1.5f, transform.position.y, transform.position.z), speed);
        }
	}
}
