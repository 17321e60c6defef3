/*
 * Each physics step while Balthazar is in range, his smarts drop by smartsDrainRate, his
 * excitement particles are shown, and once smarts fall below 0.1 the attractBalthazar hook runs
 * for subclasses to override. On the first step out of range, reverseAttraction turns the
 * particles off. The range, distance and b come from the base class.
 */
using UnityEngine;

public class Attraction : SmartsObject
{
    public float smartsDrainRate;
    public bool wasInRange;
    public Attraction() : base() { }


    // Use this for initialization
    override public void Start()
    {
        base.Start();
    }

    virtual public void FixedUpdate()
    {
        float dist = getDistanceFromBalthazar();
        if (isInRange())
        {
           
            drainSmarts(dist);
            wasInRange = true;
            if (b.smarts < 0.1)
            {
                attractBalthazar(dist);
            }
        }
        else
        {
            // wasInRange makes reverseAttraction run once on leaving range, not on every step
            // spent outside it.
            if (wasInRange)
            {
                reverseAttraction();
            }
        }

    }

    virtual public void reverseAttraction()
    {
        b.disableExcitementParticleSystem();
        wasInRange = false;
    }

   

    /// <summary>
    /// Smarts are clamped at 0: with smarts 0.5 and a drain rate of 0.2, three calls give 0.3, 0.1
    /// and then 0 rather than -0.1.
    /// </summary>
    public void drainSmarts(float d)
    {
        if (b.smarts - smartsDrainRate  > 0)
        {
            b.smarts -= smartsDrainRate;

        }
        else
        {
            b.smarts = 0;
        }
        b.enableExcitementParticleSystem(smartsDrainRate);
    }

    virtual public void attractBalthazar(float d)
    {

    }
}
