/*
 * Shows the intro text and its outline while the object named Balthazar is at x 1.5 or less and
 * hides them past that point; the check runs every frame, so walking back shows the text again.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroTextScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("Balthazar").transform.position.x > 1.5f)
        {
            disableIntroText();
        }
        else
        {
            enableIntroText();
        }
    }

    private void enableIntroText()
    {
        GetComponent<Text>().enabled = true;
        GetComponent<Outline>().enabled = true;
    }

    private void disableIntroText()
    {
        GetComponent<Text>().enabled = false;
        GetComponent<Outline>().enabled = false;
    }
}
