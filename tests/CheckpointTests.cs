/*
 * Checks the hydrant checkpoints, the save file and the quit menu by stepping the game with Run
 * and reading objects by name through Game's helpers. Saved reads back the JSON file balthazar.s
 * that a save writes, and each test that saves deletes that file at its end. The quit test checks
 * that time stops while the menu is open and that quitting saves first.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class CheckpointTests
    {
        static BalthazarData Saved() => JsonUtility.FromJson<BalthazarData>(File.ReadAllText("balthazar.s"));
        /// <summary>
        /// Looks only at the parent's direct children, as enumerating a Transform yields them;
        /// First throws if none has the name.
        /// </summary>
        static GameObject Child(string parent, string name) => Find(parent).transform.Cast<Transform>().First(t => t.name == name).gameObject;

        [Fact]
        public void PeeingOnAnUnmarkedHydrantMarksItSavesFreezesHimAndShowsWellDone()
        {
            // Standing by Hydrant1 sets atCheckpoint within two steps, and the bone above the
            // hydrant shows before anything is pressed.
            BalthazarController b = LevelWithBalthazarAt(11.2f, 4.4f);
            Run(2);
            Hydrant h = Get<Hydrant>("Hydrant1");
            SpriteRenderer bone = Child("Hydrant1", "HydrantBone").GetComponent<SpriteRenderer>();
            Assert.True(b.atCheckpoint);
            Assert.Equal("hydrant", h.GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(bone.enabled);
            // Space at an unmarked hydrant changes its sprite, raises its light to 3, makes it the
            // game loop's last checkpoint and saves, all in the same step.
            Run(1, KeyCode.Space);
            Assert.True(h.checkPoint);
            Assert.Equal("statechange", h.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(3, Child("Hydrant1", "HydrantLight").GetComponent<Light>().intensity);
            Assert.Same(h, Get<GameLoop>("GameLoop").lastCheckPoint);
            Assert.Equal(12, Saved().bposx);
            // Freezing and the well-done message come one step after the save; the message may be
            // any of four sprites.
            Run(1);
            Assert.True(b.frozen);
            SpriteRenderer message = Get<SpriteRenderer>("WellDoneSprite");
            Assert.True(message.enabled);
            Assert.Contains(message.sprite.name, new[] { "excellent", "goodjob", "waytogo", "welldone" });
            // The bone keeps turning while he is frozen: ten steps add 10 to its z angle, checked
            // to two decimals.
            float angle = bone.transform.eulerAngles.z;
            Run(10);
            Assert.Equal(angle + 10, bone.transform.eulerAngles.z, 2);
            // By 56 steps after the marking he is free again; 20 steps later the message is at
            // least 0.98 opaque, and 80 after that it is hidden.
            Run(45);
            Assert.False(b.frozen);
            Run(20);
            Assert.True(message.color.a >= 0.98f);
            Run(80);
            Assert.False(message.enabled);
            // A marked hydrant no longer counts, so Space there leaves atCheckpoint false.
            Run(1, KeyCode.Space);
            Assert.False(b.atCheckpoint);
            File.Delete("balthazar.s");
        }

        [Fact]
        public void LeavingAnUnmarkedHydrantShowsItPlainAgain()
        {
            BalthazarController b = LevelWithBalthazarAt(69.2f, 4.4f);
            Run(2);
            Assert.True(b.atCheckpoint);
            // Moving him by hand from Hydrant2 to x 66 takes him out of range; two steps later the
            // hydrant shows its plain sprite and hides its bone.
            b.transform.position = new Vector3(66, 4.4f, 0);
            Run(2);
            Assert.False(b.atCheckpoint);
            Assert.Equal("hydrant_simple", Get<SpriteRenderer>("Hydrant2").sprite.name);
            Assert.False(Child("Hydrant2", "HydrantBone").GetComponent<SpriteRenderer>().enabled);
        }

        [Fact]
        public void SaveHoldsTheCheckpointOrRespawnPointTheDifficultyDustinTheSceneAndTheBoss()
        {
            Load("GameplayScene");
            Run(1);
            GameLoop loop = Get<GameLoop>("GameLoop");
            // Straight after loading, with no checkpoint, the save holds the start (0, 4.4),
            // difficulty 1, Dustin at (6, 5.5), scene 0 and an unbeaten boss.
            loop.saveGame();
            BalthazarData d = Saved();
            Assert.Equal((0f, 4.4f, 1, 6f, 5.5f, 0, false), (d.bposx, d.bposy, d.difficulty, d.dx, d.dy, d.sceneNum, d.bossDefeated));
            GameObject saveData = Find("SaveData");

            Get<Dustin>("Dustin").travelTo(new Vector3(27, 5.5f, 0));
            Run(1);
            // With Hydrant2 as last checkpoint the saved point becomes (70, 4.5), and the scene
            // number follows the meeting collider's whichScene.
            loop.lastCheckPoint = Get<Hydrant>("Hydrant2");
            Get<HouseDustinMeetingBehaviour>("MeetingCollider").whichScene = 3;
            Get<CatBoss>("LinuxTheFatCat").defeated = true;
            loop.saveGame();
            d = Saved();
            Assert.Equal((70f, 4.5f, 27f, 3, true), (d.bposx, d.bposy, d.dx, d.sceneNum, d.bossDefeated));
            // Saving twice leaves exactly one SaveData among untagged objects, and it is the same
            // object as after the first save.
            Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "SaveData");
            Assert.Same(saveData, Find("SaveData"));

            // A destroyed boss is saved as beaten even though its flag was cleared first.
            Get<CatBoss>("LinuxTheFatCat").defeated = false;
            Object.Destroy(Find("LinuxTheFatCat"));
            Run(1);
            loop.saveGame();
            Assert.True(Saved().bossDefeated);

            // The hard scene saves difficulty -1 instead of 1.
            Load("GameplaySceneHard");
            Run(1);
            Get<GameLoop>("GameLoop").saveGame();
            Assert.Equal(-1, Saved().difficulty);
            File.Delete("balthazar.s");
        }

        [Fact]
        public void QuitMenuStopsTimeUntilClosedAndQuitSavesBeforeQuitting()
        {
            BalthazarController b = LevelWithBalthazarAt(13, 4.4f);
            GameLoop loop = Get<GameLoop>("GameLoop");
            // Escape shows the menu and cursor and sets timeScale to 0, so 20 steps holding right
            // leave him exactly at x 13.
            Run(1, KeyCode.Escape);
            Assert.True(Get<Image>("QuitYes").enabled && Get<Button>("QuitYes").enabled && Get<Image>("QuitNo").enabled && Get<Button>("QuitNo").enabled && Get<Text>("QuitText").enabled);
            Assert.True(Cursor.visible);
            Assert.Equal(0, Time.timeScale);
            Run(20, KeyCode.RightArrow);
            Assert.Equal(13, b.transform.position.x);
            Run(1, KeyCode.Escape);
            Assert.False(Get<Text>("QuitText").enabled || Get<Image>("QuitYes").enabled);
            Assert.Equal(1, Time.timeScale);

            Run(1);
            // Joystick button 7 opens the same menu as Escape.
            Run(1, KeyCode.Joystick1Button7);
            Assert.True(loop.quitMenuEnabled);
            // Clicking ExitQuitMenu closes the menu, hides the cursor and restores timeScale 1.
            Host.Click(Find("GameLoop"), "ExitQuitMenu");
            Assert.False(loop.quitMenuEnabled || Get<Button>("QuitNo").enabled || Cursor.visible);
            Assert.Equal(1, Time.timeScale);

            // QuitGame writes balthazar.s and asks the host to quit.
            Host.Click(Find("GameLoop"), "QuitGame");
            Assert.True(File.Exists("balthazar.s"));
            Assert.True(Host.QuitRequested);
            File.Delete("balthazar.s");
        }
    }
}
