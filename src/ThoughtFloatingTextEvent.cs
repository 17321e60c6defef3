/*
 * Shows a speech bubble over the mob that types itself out. After delay it builds a UI text box
 * named ThoughtBOX plus the mob's name and reveals the thought letter by letter with a pop sound.
 * Each frame it re-anchors the box to the mob's viewport position, and the box is destroyed when
 * the effect ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DogCommon;

class ThoughtFloatingTextEvent : Effect {

    string thought;
    float delay;
    public bool higher;
    public bool displayed;
    bool dontProcess;
    GameObject t;
    public Color tc;
    float lastletters;

    public ThoughtFloatingTextEvent(string thought, float duration, float delay, Color tc, bool higher = false) {
        this.description = "thought";
        this.higher = higher;
        this.thought = thought;
        this.delay = delay;
        // The duration covers the wait plus the display time, and startDuration is set to match.
        this.duration = delay + duration;
        this.startDuration = this.duration;
        this.tc = tc;
    }

    override public void onDuration() {
        if (!dontProcess) {
            if (elapsed >= delay && !displayed) {
                displayed = true;
                createThoughtBox();
            }
            if (displayed) {
                addLetters();
                moveThoughtBox();
            }
        }
    }

    private void addLetters() {
        // All letters appear within one second after delay: a 20-character thought shows 10
        // characters at 0.5 s. At least one character is shown and the count is capped at the
        // length.
        int l = (int)(this.thought.Length * ((elapsed - delay) / 1f));
        if (l < 1) {
            l = 1;
        }
        if (l >= this.thought.Length) {
            l = this.thought.Length;
            GameObject.Find("GeneralSounds").GetComponent<AudioSource>().Stop();
        }
        else if (l > lastletters && !GameObject.Find("GeneralSounds").GetComponent<AudioSource>().isPlaying) {
            //Start poppity
            playPopSound();
        }
        lastletters = l;
        t.GetComponent<Text>().text = this.thought.Substring(0, l);
    }

    private void playPopSound() {
        GameObject.Find("GeneralSounds").GetComponent<AudioSource>().Play();
    }

    private void moveThoughtBox() {

        GameObject box = GameObject.Find("ThoughtBOX" + m.name);
        Vector3 v = m.transform.position;
        if (box != null) {

            Camera c = Camera.main;
            // Both anchors are set to the same viewport point, so the box stays pinned to the mob
            // as the camera moves.
            box.GetComponent<RectTransform>().anchorMin = c.WorldToViewportPoint(v);
            box.GetComponent<RectTransform>().anchorMax = c.WorldToViewportPoint(v);
        }
    }

    void createThoughtBox() {
        

        BaseUI b = GameObject.Find("UI").GetComponent<BaseUI>();

       

        string t = thought;

        int[] c = Helpers.calculateBoxForText(t);


        GameObject r = b.generateText(c[0],c[1]);
        this.t = r;
        
        r.GetComponent<Text>().enabled = false;
        r.name = "ThoughtBOX" + m.name;
        r.GetComponent<Text>().text = t;
        r.GetComponent<Text>().color = tc;
        Vector3 v = m.transform.position;
        Camera cam = Camera.main;
        // higher lifts the bubble 150 units instead of 75 above the mob's viewport point.
        if (higher) {
            r.GetComponent<RectTransform>().localPosition = cam.WorldToViewportPoint(v) + new Vector3(0f, 150, 0f);
        } else {
            r.GetComponent<RectTransform>().localPosition = cam.WorldToViewportPoint(v) + new Vector3(0f, 75, 0f);
        }
        r.GetComponent<RectTransform>().anchorMin = cam.WorldToViewportPoint(v);
        r.GetComponent<RectTransform>().anchorMax = cam.WorldToViewportPoint(v);

        BaseUI.makeVisible(r);

        r.GetComponent<Text>().enabled = true;
    }

    override public void onEnd() {
        destroyThoughtBox();
        base.onEnd();
    }

    private void destroyThoughtBox() {
        GameObject.Destroy(t);
    }


    override public void onApply() {
        // The shared GeneralSounds source is given the Pop clip, which addLetters plays and stops.
        GameObject.Find("GeneralSounds").GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/Pop");
        // A bubble already shown over m suppresses this one.
        if (GameObject.Find("ThoughtBOX" + m.name) != null) {
            delete = true;
            dontProcess = true;
        }
    }
}
