using UnityEngine;

public class PatreonButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Hands the link to the operating system while the game keeps running.
    /// </summary>
    public void ButtonClicked()
    {
        Application.OpenURL("https://www.patreon.com/examplecreator");
    }
}
