/*
 * Base for characters that carry effects. applyEffect binds an effect to this mob and appends it.
 * processEffects ticks each effect and removes the ones flagged delete. removeEffect and
 * clearThoughts only flag effects and call onEnd, which leaves the removal to the next
 * processEffects. Cutscene ends a scene once this list is empty.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DogCommon;

public class Mob : AttributableScript
{
    public bool draggable;
    public bool frozen;
    public Animator a;
    public List<Effect> activeEffects;
    public Mob()
    {
        activeEffects = new List<Effect>();
    }

    public void clearThoughts()
    {
        // Only effects whose description is exactly "thought" are ended. All others keep running.
        foreach (var e in activeEffects)
        {
            if(e.description == "thought")
            {
                e.onEnd();
                e.delete = true;
            }
        }
    }

    public virtual void interact()
    {

    }
    public void processEffects()
    {
        // Iterating backwards lets RemoveAt drop an item without skipping the one after it.
        for (int i = activeEffects.Count - 1; i >= 0; i--)
        {
            activeEffects[i].Tick();
            if (activeEffects[i].delete)
            {
                activeEffects.RemoveAt(i);
            }
        }
    }

    public virtual void die(float dir)
    {

    }

    public void applyEffect(Effect e)
    {
        e.m = this;
        activeEffects.Add(e);
        
    }

    public void removeEffect(Effect e)
    {
        if (activeEffects.Contains(e))
        {
            e.delete = true;
            e.onEnd();
        }
    }

}
