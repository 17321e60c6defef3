/*
 * Moves this character toward a point: travelTo stores the destination and sets travelling, and
 * Update calls goTo each frame until it reports arrival.
 */
using System;
using UnityEngine;

public class Dustin : Mob
{
    
    public BalthazarController b;
    public UnityEngine.Vector3 destination;
    public bool travelling = false;
    private UnityEngine.Vector2 offset = new UnityEngine.Vector2(0,0);

    // Use this for initialization
    void Start()
    {
        b = GameObject.Find("Balthazar").GetComponent<BalthazarController>();
        destination = new Vector3(0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (travelling)
        {
            // goTo returns false on arrival, which ends the travel.
            travelling = goTo(destination);
        }
    }

    private void scrollTexture()
    {
        if (offset.y > 0.4f) offset.y = 0f;
        offset = offset + new Vector2(UnityEngine.Random.Range(-0.1f,0.1f), 0.001f);
        this.GetComponent<SpriteRenderer>().sharedMaterial.SetTextureOffset("_NoiseTex", offset);
    }

    public void travelTo(UnityEngine.Vector3 d)
    {
        destination = d;
        travelling = true;
    }

    public bool goTo(UnityEngine.Vector3 destination)
    {
        if (transform.position.x < destination.x)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        // Moves a fixed 0.1 units per frame, so speed depends on frame rate; arrival means within
        // about 0.55 units, from a squared distance under 0.3.
        transform.position = Vector3.MoveTowards(transform.position, destination, 0.1f);
        if ((transform.position - destination).sqrMagnitude < 0.3f)
        {
            GetComponent<SpriteRenderer>().flipX = false;
            return false;
        }
        return true;
    }

    public void metBalthazar()
    {
    }
}
