/*
 * Runs the scene. Awake sets the time scale and the main camera and, when an object named
 * "LoadGameData" exists, moves Balthazar, Dustin and the scene state to the saved values. Each
 * frame it fades the white background out and the music in until both finish, runs each registered
 * Mob's effects, and toggles a pausing quit menu on Escape or joystick button 7. Saving fills the
 * LoadGameData component on a "SaveData" object, which writes the record to disk; quitting saves
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLoop : MonoBehaviour {
	
	/// <summary>
	/// Mobs whose processEffects runs each frame; Start adds Balthazar and Dustin.
	/// </summary>
	public List<Mob> m = new List <Mob>();
	public Hydrant lastCheckPoint;
	public Vector3 respawnlocation = new Vector3(0f,0f,0f);
	public float groundLevel = 8f;
	public float leftBarrier = 3.17f;
	public float timescale = 1f;
	public bool gameStarted = false;
	public Vector3 dustinLocation;
	public int sceneNumber;
	public bool quitMenuEnabled = false;

	void Awake () {
		Time.timeScale = timescale;
		Camera c = GameObject.Find("MainCamera").GetComponent<Camera> ();
		Camera.SetupCurrent (c);
		// Loading only happens when an object named LoadGameData is present in this scene;
		// otherwise the scene's own placement stays.
		if(GameObject.Find("LoadGameData") != null){
			loadGame();
		}
		Cursor.visible = false;
	}

	public void loadGame () {
		LoadGameData gameData = GameObject.Find ("LoadGameData").GetComponent<LoadGameData> ();
		// The respawn point is also set to the saved position, so a later save with no checkpoint
		// writes the same position back.
		respawnlocation = new Vector3 (gameData.b.bposx, gameData.b.bposy, gameData.b.bposz);
		GameObject.Find("Balthazar").transform.position = new Vector3(gameData.b.bposx, gameData.b.bposy, gameData.b.bposz);
		GameObject.Find("Dustin").transform.position = new Vector3(gameData.b.dx, gameData.b.dy, gameData.b.dz);
		GameObject.Find("MeetingCollider").GetComponent<HouseDustinMeetingBehaviour>().whichScene = gameData.b.sceneNum;
		// A defeated boss removes the cat, its fight initializer and the door.
		if (gameData.b.bossDefeated) {
			Destroy (GameObject.Find ("LinuxTheFatCat"));
			Destroy (GameObject.Find ("BossFightInitializer"));
			Destroy (GameObject.Find ("Door"));
		}
	}

	public void saveGame () {
		GameObject GameData;
		// An existing SaveData object is reused, so repeated saves share one component; a new one
		// gets a fresh record from its Awake.
		if(GameObject.Find ("SaveData") == null){
			GameData = new GameObject ("SaveData");
			GameData.AddComponent<LoadGameData> ();
		}else{
			GameData = GameObject.Find ("SaveData");
		}
		
		LoadGameData gameData = GameData.GetComponent<LoadGameData> ();
		// The last checkpoint's position takes precedence over respawnlocation.
		if(lastCheckPoint != null){
			gameData.b.bposx = lastCheckPoint.transform.position.x;
			gameData.b.bposy = lastCheckPoint.transform.position.y;
			gameData.b.bposz = lastCheckPoint.transform.position.z;
		}else{
			gameData.b.bposx = respawnlocation.x;
			gameData.b.bposy = respawnlocation.y;
			gameData.b.bposz = respawnlocation.z;
		}
		// Difficulty -1 marks the hard scene; any other scene name saves 1.
		if(SceneManager.GetActiveScene ().name == "GameplaySceneHard"){
			gameData.b.difficulty = -1;
		}else{
			gameData.b.difficulty = 1;
		}
		// While Dustin is travelling, his destination is saved instead of his current position, so
		// loading places him where he was heading.
		if(GameObject.Find ("Dustin").GetComponent<Dustin>().travelling == false){
			gameData.b.dx = GameObject.Find("Dustin").transform.position.x;
			gameData.b.dy = GameObject.Find("Dustin").transform.position.y;
			gameData.b.dz = GameObject.Find("Dustin").transform.position.z;
		}else{
			gameData.b.dx = GameObject.Find("Dustin").GetComponent<Dustin>().destination.x;
			gameData.b.dy = GameObject.Find("Dustin").GetComponent<Dustin>().destination.y;
			gameData.b.dz = GameObject.Find("Dustin").GetComponent<Dustin>().destination.z;
		}
		gameData.b.sceneNum = GameObject.Find("MeetingCollider").GetComponent<HouseDustinMeetingBehaviour>().whichScene;
		GameObject boss = GameObject.Find ("LinuxTheFatCat");
		// A boss object that is already gone counts as defeated.
		gameData.b.bossDefeated = boss == null || boss.GetComponent<CatBoss> ().defeated;
		gameData.b.bossInitialized = false;
		gameData.save ();
	}

	
	public void QuitGame () {
		saveGame();
		Application.Quit();
	}

	public void ExitQuitMenu () {
		GameObject.Find("QuitYes").GetComponent<Image>().enabled = false;
		GameObject.Find("QuitYes").GetComponent<Button>().enabled = false;
		GameObject.Find("QuitNo").GetComponent<Image>().enabled = false;
		GameObject.Find("QuitNo").GetComponent<Button>().enabled = false;
		GameObject.Find("QuitText").GetComponent<Text>().enabled = false;
		Time.timeScale = 1;
		quitMenuEnabled = false;
		Cursor.visible=false;
	}

	void Start () {
		m.Add (GameObject.Find ("Balthazar").GetComponent<BalthazarController> ());
		m.Add (GameObject.Find ("Dustin").GetComponent<Dustin> ());
	}
	
	// Update is called once per frame
	void Update () {
		if (gameStarted == false) {
			// Each frame lowers the background alpha and raises the music volume by 0.01, so
			// starting from alpha 1 and volume 0 both finish after about 100 frames; gameStarted
			// is set only when both reach their limits.
			GameObject.Find ("WhiteBG").GetComponent<SpriteRenderer> ().color -= new Color (0f, 0f, 0f, 0.01f);
			GameObject.Find ("MusicManager").GetComponent<AudioSource> ().volume += 0.01f;
			if (GameObject.Find ("WhiteBG").GetComponent<SpriteRenderer> ().color.a <= 0 && GameObject.Find ("MusicManager").GetComponent<AudioSource> ().volume >= 1) {
				gameStarted = true;
			}
		}
		processEffects ();
	
		// Escape or joystick button 7 toggles the menu: enableQuitMenu opens it, or closes it if
		// it is already open.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button7)){
			enableQuitMenu();
		}
	}

	internal void enableQuitMenu () {
		if(quitMenuEnabled == false){
			Cursor.visible = true;
			GameObject.Find("QuitYes").GetComponent<Image>().enabled = true;
			GameObject.Find("QuitYes").GetComponent<Button>().enabled = true;
			GameObject.Find("QuitNo").GetComponent<Image>().enabled = true;
			GameObject.Find("QuitNo").GetComponent<Button>().enabled = true;
			GameObject.Find("QuitText").GetComponent<Text>().enabled = true;
			// Time scale 0 stops time-based motion and physics while the menu shows; Update keeps
			// running, so the toggle key still works.
			Time.timeScale = 0;
			quitMenuEnabled = true;
		}else{
			ExitQuitMenu();
		}
	}

	void processEffects () {
		foreach (Mob m in this.m) {
			m.processEffects();
		}

	}

	internal void putCameraAboveGround(Camera c) {
		// Clamps the camera: below groundLevel it snaps to y = 8, and left of leftBarrier to x =
		// 3.171595. These snap targets are literals that match the field defaults.
		if(c.transform.position.y < GameObject.Find("GameLoop").GetComponent<GameLoop>().groundLevel) {
			c.transform.position = new Vector3(c.transform.position.x, 8f, c.transform.position.z);
		}
		if(c.transform.position.x < GameObject.Find("GameLoop").GetComponent<GameLoop>().leftBarrier) {
			c.transform.position = new Vector3(3.171595f, c.transform.position.y, c.transform.position.z);
		}
	}
	
}
