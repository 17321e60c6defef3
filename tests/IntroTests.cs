/*
 * Plays the intro and story scenes frame by frame and checks each stage: the logo, the frisbee
 * throw, the slowed approach of the van, the crash, and the chain of scenes that ends at the main
 * menu. The tests also check the intro music fading into the menu, and continuing a saved game
 * from balthazar.s. Progress is driven by counting frames or by waiting on a condition with
 * RunUntil. At set points the tests force animator states through Host, so the scripts that wait
 * for an animation to end can move on.
 */
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>The opening intro, the story scenes, the intro music and the main menu.</summary>
    public class IntroTests
    {
        /// <summary>
        /// Local helpers: the active scene name, a forced animator state, and a click routed to a
        /// method on the MainMenu object.
        /// </summary>
        static string Scene => SceneManager.GetActiveScene().name;
        static SpriteRenderer Sprite(string name) => Get<SpriteRenderer>(name);
        static void Anim(string name, string state) => Host.SetAnimatorState(Find(name), state);
        static void Click(string method) => Host.Click(Find("MainMenu"), method);

        [Fact]
        public void OpeningRunsFromTheBirdThroughTheCrashToTheSecondScene()
        {
            Load("FirstIntroScene");
            Run(55);
            Assert.False(Get<LogoScript>("Logo").animate);
            SpriteRenderer logo = Sprite("Logo");
            float top = 0;
            // The peak alpha is tracked until the logo is destroyed. Unity's overloaded == treats
            // a destroyed object as null, so the loop ends there.
            RunUntil(() => { top = Mathf.Max(top, logo.color.a); return logo == null; }, 400);
            Assert.True(top >= 1 && logo.color.a < 0.1f);
            IntroCamera cam = Get<IntroCamera>("MainCamera");
            Assert.Equal(Find("CameraAnchor"), cam.objectToFollow);
            Run(40);
            Assert.Equal(-6, cam.transform.position.y);
            Assert.True(Get<Animator>("Dustin").GetBool("Throw"));

            // Forcing the throw state hides the frisbee until the state returns to Idle. At that
            // point the frisbee shows and the dog starts fetching.
            Anim("Dustin", "ThrowingAnim");
            Run(30);
            Assert.False(Sprite("Frisbee").enabled);
            Anim("Dustin", "Idle");
            Run(2);
            Assert.True(Sprite("Frisbee").enabled);
            Assert.True(Get<BalthazarScript>("Balthazar").fetch);
            Run(20);
            Assert.Equal(Find("Frisbee"), cam.objectToFollow);
            Run(80);
            Assert.Equal(Find("CameraAnchor"), cam.objectToFollow);
            Assert.Equal(1, cam.cameraSpeed);

            DustinScript dustin = Get<DustinScript>("Dustin");
            Run(70);
            Assert.Equal(dustin.gameObject, cam.objectToFollow);
            Assert.True(Get<VanComing>("Van").startComing);
            Assert.False(dustin.slowTime);
            Run(20);
            float gap = Mathf.Abs(dustin.transform.position.x - (Find("Van").transform.position.x - 1.5f));
            // During the slow motion the time scale follows Dustin's gap to the van's x minus 1.5,
            // divided by the gap when slowing began, within 0.03.
            Assert.Equal(gap / dustin.startingVanDistance, Time.timeScale, 0.03);
            CrashBG crash = Get<CrashBG>("CrashBG");
            RunUntil(() => crash.crash, 1000);
            // When the van arrives, the crash starts with the time scale below 0.015, well inside
            // the five real seconds of slow time.
            Assert.True(Time.timeScale < 0.015f && dustin.timeSinceSlow < 5);

            RunUntil(() => crash.crashDone, 1000);
            Assert.True(Find("Dustin") == null || !Sprite("Dustin").enabled);
            Assert.True(Sprite("DustinAfter").enabled && Sprite("BalthazarSniffing").enabled);
            Assert.True(Get<Animator>("BalthazarSniffing").GetBool("Sniffing"));
            Assert.Equal("van_opened", Sprite("Van").sprite.name);
            Assert.Equal(40, Find("Frisbee").transform.position.x);
            Assert.True(cam.zoomAndShade);
            Twirl twirl = Get<Twirl>("MainCamera");
            // The twirl grows to radius 2 or more before the next scene loads. The time scale is
            // back to 1, and the music object carries over.
            RunUntil(() => Scene != "FirstIntroScene", 600);
            Assert.True(twirl.radius.x >= 2);
            Assert.Equal("SecondIntroScene", Scene);
            Assert.Equal(1, Time.timeScale);
            Assert.NotNull(Find("MusicAndSounds"));
        }

        [Fact]
        public void WithoutTheVanTheCrashStartsAfterFiveRealSeconds()
        {
            Load("FirstIntroScene");
            // After 300 frames, stopping the van means only the five-second limit can start the
            // crash. The time scale stays above 0.015 as a result.
            Run(300);
            Get<VanComing>("Van").enabled = false;
            Anim("Dustin", "Idle");
            DustinScript dustin = Get<DustinScript>("Dustin");
            CrashBG crash = Get<CrashBG>("CrashBG");
            RunUntil(() => crash.crash, 1000);
            Assert.InRange(dustin.timeSinceSlow, 5f, 5.05f);
            Assert.True(Time.timeScale > 0.015f);
        }

        [Fact]
        public void StoryScenesFollowEachOtherToTheMainMenu()
        {
            Load("SecondIntroScene");
            // The kitchen stays hidden until the DustinAndMom animation is forced to its end.
            // About 80 more frames then fade it in and move on to the next scene.
            Run(150);
            Assert.Equal(0, Sprite("Kitchen").color.a);
            Assert.Equal("SecondIntroScene", Scene);
            Anim("DustinAndMom", "EndState");
            Run(70);
            Assert.True(Sprite("Kitchen").color.a >= 1);
            Assert.Equal("SecondIntroScene", Scene);
            Run(10);
            Assert.Equal("FourthIntroScene", Scene);
            Run(140);
            Assert.Equal("FourthIntroScene", Scene);
            Run(20);
            Assert.Equal("SixthScene", Scene);
            Run(60);
            Assert.True(Find("FoodTable").transform.position.y > -2.76f);
            Assert.False(Get<Animator>("BalAndDus").GetBool("Eat"));
            Run(40);
            Assert.Equal(new Vector3(0, -2.76f, -5), Find("FoodTable").transform.position);
            Assert.True(Get<Animator>("BalAndDus").GetBool("Eat"));
            Run(40);
            Assert.Equal("EightScene", Scene);

            DustinRoomScene room = Get<DustinRoomScene>("MainCamera");
            Twirl twirl = Get<Twirl>("MainCamera");
            // The twirl starts at angle 1 once the room scene passes 1.5 seconds, then grows by
            // one degree a frame: 1 + 10 = 11.
            RunUntil(() => room.sceneTime > 1.5f, 1000);
            Assert.Equal(1, twirl.angle);
            Run(10);
            Assert.Equal(11, twirl.angle);
            Run(110);
            Assert.Equal("MainMenu", Scene);
        }

        [Fact]
        public void EscapeFadesTheMusicOutIntoTheMenuAndTheGameEndsIt()
        {
            Load("FirstIntroScene");
            Run(10);
            AudioSource music = Get<AudioSource>("MusicAndSounds");
            // The volume drops from 0.1 to 0.06 in five frames after Escape, and to 0.01 or less
            // within 120 more.
            Assert.Equal(0.1f, music.volume, 3);
            Run(1, KeyCode.Escape);
            Assert.Equal("MainMenu", Scene);
            Run(5);
            Assert.Equal(0.06f, music.volume, 3);
            Run(120);
            Assert.True(music.volume <= 0.01f);

            GameObject menu = Find("MainMenu");
            // Escape in the menu leaves the same MainMenu object, so the menu is not reloaded and
            // no new fade starts.
            Run(1, KeyCode.Escape);
            Run(1);
            Assert.Same(menu, Find("MainMenu"));
            Assert.False(Get<AudioIntroScript>("MusicAndSounds").fadeOut);
            Click("NewGame");
            Run(1);
            Assert.Equal("GameplayScene", Scene);
            Run(1);
            // The music object is still there on the first GameplayScene frame and gone by the
            // second.
            Assert.Null(Find("MusicAndSounds"));
        }

        [Fact]
        public void ContinuePutsBothAtTheSavedPlacesAndRemovesABeatenBoss()
        {
            Load("MainMenu");
            // The save file is the JSON of BalthazarData. With bossDefeated set, loading removes
            // the boss cat, its fight trigger and the door.
            File.WriteAllText("balthazar.s", JsonUtility.ToJson(new BalthazarData { difficulty = 1, bposx = 186, bposy = 4.5f, sceneNum = 10, dx = 196, dy = 5.5f, bossDefeated = true }));
            Click("ContinueGame");
            Run(1);
            // The file is deleted right after the loading frame so no later test picks it up.
            File.Delete("balthazar.s");
            Assert.Equal("GameplayScene", Scene);
            Assert.Equal(new Vector3(186, 4.5f, 0), Find("Balthazar").transform.position);
            // The respawn point is taken from the saved position as well as the dog's own
            // position.
            Assert.Equal(new Vector3(186, 4.5f, 0), Get<GameLoop>("GameLoop").respawnlocation);
            Assert.Equal(new Vector3(196, 5.5f, 0), Find("Dustin").transform.position);
            Assert.Equal(10, Get<HouseDustinMeetingBehaviour>("MeetingCollider").whichScene);
            Assert.Null(Find("LinuxTheFatCat"));
            Assert.Null(Find("BossFightInitializer"));
            Assert.Null(Find("Door"));
        }

        [Fact]
        public void AGameSavedInTheHardSceneContinuesThereWithItsBoss()
        {
            Load("GameplaySceneHard");
            Run(1);
            // saveGame records the hard scene, so continuing from the menu returns there with the
            // boss still present.
            Get<GameLoop>("GameLoop").saveGame();
            Host.LoadScene("MainMenu");
            Click("ContinueGame");
            Run(1);
            File.Delete("balthazar.s");
            Assert.Equal("GameplaySceneHard", Scene);
            Assert.NotNull(Find("LinuxTheFatCat"));
        }

        [Fact]
        public void ContinueWithoutASaveLeavesTheMenuUsable()
        {
            Load("MainMenu");
            // With no file, or with an empty file, continue stays in the menu, creates no
            // LoadGameData object and raises no exception.
            Click("ContinueGame");
            Run(1);
            Assert.Equal("MainMenu", Scene);
            Assert.Null(Find("LoadGameData"));
            Assert.Empty(Host.Exceptions);
            File.WriteAllText("balthazar.s", "");
            Click("ContinueGame");
            File.Delete("balthazar.s");
            Run(1);
            Assert.Equal("MainMenu", Scene);
            Click("NewGameHard");
            Run(1);
            Assert.Equal("GameplaySceneHard", Scene);
            // A new hard game ignores any save and starts the dog at Level.Start.
            Assert.Equal(Play.Level.Start, Find("Balthazar").transform.position);
        }
    }
}
