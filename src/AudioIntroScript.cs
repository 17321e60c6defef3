/*
 * Keeps a music object alive across scene loads, fades its AudioSource volume by 0.01 per frame
 * while a fade flag is set, and sends Escape presses back to the main menu. The object destroys
 * itself once a gameplay scene becomes active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioIntroScript : MonoBehaviour {
    public bool fadeOut;
    public bool fadeIn;

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(transform.gameObject);
    }
	
	// Update is called once per frame
	void Update () {
        if (fadeIn)
        {
            fadeMusicIn();
        }
        if (fadeOut)
        {
            fadeMusicOut();
        }

        var sceneName = SceneManager.GetActiveScene().name;

        if (sceneName == "GameplayScene" || sceneName == "GameplaySceneHard")
        {
            Destroy(gameObject);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (sceneName != "MainMenu")
            {
                // The object is looked up by name rather than through this instance, and its
                // fade-out starts before the menu loads, so the fade runs on into the menu scene.
                GameObject.Find("MusicAndSounds").GetComponent<AudioIntroScript>().fadeOut = true;
                GameObject.Find("MusicAndSounds").GetComponent<AudioIntroScript>().fadeIn = false;
                SceneManager.LoadScene("MainMenu");
            }
        }
	}

    private void fadeMusicOut()
    {
        var g = GetComponent<AudioSource>();
        // At 0.01 per frame, fading from full volume to silence takes about 100 frames.
        g.volume -= 1 / 100.0f;

        if (g.volume <= 0.01f)
        {
            fadeOut = false;
        }
    }

    private void fadeMusicIn()
    {
        var g = GetComponent<AudioSource>();
        g.volume += 1 / 100.0f;

        if (g.volume >= 0.99f)
        {
            fadeIn = false;
        }
    }
}
