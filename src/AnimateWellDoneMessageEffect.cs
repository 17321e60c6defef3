/*
 * Shows a randomly chosen praise sprite on the scene's "WellDoneSprite" renderer, fading it in
 * while sliding it along z, then fading it out. onApply finds the renderer and sets the sprite.
 * onDuration fades the sprite in until alpha reaches 1, then lowers alpha. onEnd hides the
 * renderer when endDisplay is true.
 */
using UnityEngine;
using System.Collections.Generic;

class AnimateWellDoneMessageEffect : Effect
{
    public float scale = 3;
    public bool endDisplay = true;

    float v;
    SpriteRenderer r;
    bool displayed;

    /// <summary>
    /// duration is in seconds.
    /// </summary>
    public AnimateWellDoneMessageEffect(float duration)
    {
        setDuration(duration);
    }

    public override void onApply()
    {
        base.onApply();
        r = GameObject.Find("WellDoneSprite").GetComponent<SpriteRenderer>();
        enableWellDoneMessage();
        playWellDoneSounds();
    }


    private void playWellDoneSounds()
    {
    }

    private void enableWellDoneMessage()
    {
        List<Sprite> wellDoneSprites = new List<Sprite>();
        wellDoneSprites.Add(Resources.Load<Sprite>("Sprites/UI/WellDone/excellent"));
        wellDoneSprites.Add(Resources.Load<Sprite>("Sprites/UI/WellDone/goodjob"));
        wellDoneSprites.Add(Resources.Load<Sprite>("Sprites/UI/WellDone/waytogo"));
        wellDoneSprites.Add(Resources.Load<Sprite>("Sprites/UI/WellDone/welldone"));

        Sprite randomSprite = wellDoneSprites[Random.Range(0, wellDoneSprites.Count)];

        r.sprite = randomSprite;
        r.enabled = true;
    }

    public override void onDuration()
    {
        base.onDuration();
        if (!displayed)
        {
            Color c = this.r.color;
            // The fade-in spans startDuration minus 1.5 seconds: with startDuration 3, alpha is
            // 0.5 at elapsed 0.75 and 1 at elapsed 1.5.
            c.a = this.elapsed / (this.startDuration - 1.5f);
            this.r.color = c;
            if (c.a >= 1f)
            {
                displayed = true;
            }
            Vector3 pos = this.r.gameObject.transform.localPosition;
            if (this.elapsed < (this.startDuration - 1.5f))
            {
                // z eases from -1000 toward 0 on a sixth-power curve, so at elapsed 0.75 of 1.5 it
                // is still about -984 and closes in mostly near the end.
                pos.z = (1 - Mathf.Pow((this.elapsed / (this.startDuration-1.5f)), 6)) * -1000f;
                this.r.gameObject.transform.localPosition = pos;
            }
        }
        else
        {
            Color c = this.r.color;
            // Fades by a fixed 0.02 per call, not scaled by time.
            c.a -= 0.02f;
            this.r.color = c;
        }
    }

    public override void onEnd()
    {
        base.onEnd();
        if (endDisplay)
        {
            this.r.enabled = false;
        }
    }
}
