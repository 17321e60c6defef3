using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu's buttons: a new game in either difficulty, or the saved game, which GameLoop.Awake loads from
/// the "LoadGameData" object kept across the scene load.
/// </summary>
public class MainMenuScript : MonoBehaviour {

    // The intro hides the cursor; the menu's buttons need it.
    void Start () {
        Cursor.visible = true;
    }

    public void NewGame () {
        SceneManager.LoadScene("GameplayScene");
    }

    public void NewGameHard () {
        SceneManager.LoadScene("GameplaySceneHard");
    }

    public void ContinueGame () {
        // Without a save there is nothing to continue, and the menu stays as it is.
        if (!File.Exists("balthazar.s"))
        {
            Debug.Log("There is no saved game to continue.");
            return;
        }
        GameObject g = new GameObject("LoadGameData");
        LoadGameData gameData = g.AddComponent<LoadGameData>();
        gameData.load();
        // Kept only once the save has loaded, so a failed continue leaves nothing for the next game.
        DontDestroyOnLoad(g);
        // A save made in the hard scene holds difficulty -1.
        if (gameData.b.difficulty == -1)
        {
            SceneManager.LoadScene("GameplaySceneHard");
        }
        else
        {
            SceneManager.LoadScene("GameplayScene");
        }
    }
}
