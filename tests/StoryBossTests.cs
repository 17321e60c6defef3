/*
 * Plays the story, the cat boss fight, the homing cat pilot and the fridge portal frame by frame
 * through the shared Game helpers and the StandIn Host, then checks component state. A test sets
 * up in one of three ways: it loads a scene directly, it continues from a save file written to the
 * working directory, or it places Balthazar at a level x coordinate. Run advances frames with any
 * listed keys held. Tests force animator states with Host.SetAnimatorState so they need not wait
 * for animations to end, and they seed Random so the boss makes the same choices each run. Most
 * tests end by requiring Host.Exceptions to be empty, so an exception thrown anywhere in game code
 * fails the test.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>The story with Dustin, the cat boss fight, the homing cat and the fridge portal.</summary>
    public class StoryBossTests
    {
        /// <summary>
        /// Meeting and Boss look the object up again on every access, so they always reach the
        /// currently loaded scene and never hold a component from an earlier Load.
        /// </summary>
        static HouseDustinMeetingBehaviour Meeting => Get<HouseDustinMeetingBehaviour>("MeetingCollider");
        static CatBoss Boss => Get<CatBoss>("LinuxTheFatCat");
        /// <summary>
        /// Effects are matched by their runtime type name as a string. A renamed effect class makes
        /// this return false rather than fail to build.
        /// </summary>
        static bool Has(Mob m, string effect) => m.activeEffects.Any(e => e.GetType().Name == effect);
        /// <summary>
        /// Only SpriteRenderer.enabled is read, so an enabled renderer on an inactive object still
        /// counts as shown.
        /// </summary>
        static bool Shown(string name) => Get<SpriteRenderer>(name).enabled;
        /// <summary>
        /// Jumps the boss's animator straight to a state, for example out of Wounded or into
        /// JumpMiddle, so a test does not wait for the clip.
        /// </summary>
        static void Anim(string state) => Host.SetAnimatorState(Find("LinuxTheFatCat"), state);

        /// <summary>Continues a save from the main menu, as the player does.</summary>
        static void Continue(int sceneNum, float bx, float dx, bool bossDefeated = false)
        {
            // MainMenu is loaded before the save is written, and the save exists by the time
            // ContinueGame is clicked.
            Load("MainMenu");
            // The save goes through JsonUtility into balthazar.s in the working directory, and
            // that file outlives the test unless it is deleted.
            File.WriteAllText("balthazar.s", JsonUtility.ToJson(new BalthazarData { difficulty = 1, bposx = bx, bposy = 4.5f, sceneNum = sceneNum, dx = dx, dy = 5.5f, bossDefeated = bossDefeated }));
            Host.Click(Find("MainMenu"), "ContinueGame");
            // Sixty frames let the continued game finish loading before the test acts.
            Run(60);
        }

        static GameObject Ball(float x, float vx)
        {
            // Each call spawns a fresh ToyBall at height 4.3 with only horizontal speed, so it
            // rolls along the floor into whatever stands to its right.
            GameObject ball = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Devices/ToyBall"));
            ball.transform.position = new Vector3(x, 4.3f, 0);
            ball.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, 0);
            return ball;
        }

        static GameObject Pilot(float x, float y)
        {
            // The pilot gets no velocity here; the next frames show its own script setting its
            // course toward Balthazar.
            GameObject pilot = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Enemies/CatPilot"));
            pilot.transform.position = new Vector3(x, y, 0);
            return pilot;
        }

        [Fact]
        public void WalkingUpToDustinPlaysTheIntroductionThenHeTravelsToTheFirstDestination()
        {
            // The test starts from the opening of the gameplay scene. Holding right for 150 frames
            // walks Balthazar into MeetingCollider, which starts scene 1 and freezes him.
            Load("GameplayScene");
            Run(60);
            Run(150, KeyCode.RightArrow);
            Assert.IsType<IntroductoryScene>(Meeting.activeScene);
            Assert.Equal(1, Meeting.whichScene);
            Assert.True(Balthazar.frozen);
            Assert.False(Get<FollowPlayerCamera>("MainCamera").enabled);
            GameObject box = Find("ThoughtBOXDustin");
            Assert.Equal("Canvas", box.transform.parent.name);
            // The thought box is parented to the Canvas, and its anchor is set from Dustin's
            // viewport position, so the text tracks him on screen.
            Assert.Equal((Vector2)Camera.main.WorldToViewportPoint(Find("Dustin").transform.position), box.GetComponent<RectTransform>().anchorMin);
            Run(25);
            // The text types in over time: 25 frames in, only part of the line has appeared.
            Assert.InRange(box.GetComponent<Text>().text.Length, 5, 20);
            Run(30);
            Assert.Equal("I'm so happy! I thought...", box.GetComponent<Text>().text);
            Assert.False(Get<AudioSource>("GeneralSounds").isPlaying);
            // About 700 frames after the scene starts, it has ended and Dustin is travelling.
            Run(645);
            Assert.True(Meeting.activeScene.sceneEnded);
            Assert.True(Get<FollowPlayerCamera>("MainCamera").enabled);
            Assert.True(Get<Dustin>("Dustin").travelling);
            Assert.True(Get<SpriteRenderer>("Dustin").flipX);
            // Balthazar stays frozen for a short while after the scene ends and is released within
            // the next 50 frames.
            Assert.True(Balthazar.frozen);
            Run(50);
            Assert.False(Balthazar.frozen);
            Run(200);
            Assert.False(Get<Dustin>("Dustin").travelling);
            // Dustin stops 0.4 to 0.55 units from FirstDestination, not exactly on it.
            Assert.InRange((Find("Dustin").transform.position - Find("FirstDestination").transform.position).magnitude, 0.4f, 0.55f);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void HoldingSpaceSkipsTheBallSceneWhichMarksTheBallReachedAndAfterTheLastSceneNothingPlays()
        {
            // The save resumes at scene 10 with Balthazar and Dustin placed close together, so a
            // short walk right reaches the meeting.
            Continue(10, 186, 196);
            Run(30, KeyCode.RightArrow);
            Run(5, KeyCode.RightArrow, KeyCode.Space);
            Run(55, KeyCode.RightArrow);
            Assert.IsType<BallTutorialScene>(Meeting.activeScene);
            Assert.NotNull(Find("ThoughtBOXDustin"));
            // A skip needs Space held for longer than 18 frames; by 22 frames the scene has ended
            // and its thought box is gone.
            Run(18, KeyCode.Space);
            Assert.False(Meeting.activeScene.sceneEnded);
            Run(4, KeyCode.Space);
            Assert.Null(Find("ThoughtBOXDustin"));
            Assert.False(Get<AudioSource>("GeneralSounds").isPlaying);
            // A skipped scene still applies its outcome: the ball counts as reached and Dustin
            // moves on.
            Assert.True(Get<ToyBall>("ToyBall").ballReached);
            Assert.True(Get<Dustin>("Dustin").travelling);

            // A game saved after the thirteenth scene: walking up to Dustin plays nothing and throws nothing.
            Continue(13, 376, 378, true);
            Run(30, KeyCode.RightArrow);
            Run(30);
            // With no scene left to play, the meeting neither starts nor freezes Balthazar.
            Assert.False(Meeting.scenePlaying);
            Assert.False(Balthazar.frozen);
            Assert.Empty(Host.Exceptions);
            File.Delete("balthazar.s");
        }

        [Fact]
        public void EnteringTheArenaTauntsForSixSecondsAndSetsTheFightUp()
        {
            // Balthazar starts just short of the arena, and 30 frames of walking right carry him
            // into BossFightInitializer, which is gone afterwards.
            LevelWithBalthazarAt(344, 4.4f);
            Run(30, KeyCode.RightArrow);
            Assert.Null(Find("BossFightInitializer"));
            Assert.True(Balthazar.frozen && Balthazar.fightingBoss);
            Assert.Equal("MonsterName", Get<AudioSource>("GeneralSounds").clip.name);
            FollowPlayerCamera cam = Get<FollowPlayerCamera>("MainCamera");
            Assert.Equal("LinuxTheFatCat", cam.objectToFollow.name);
            // The camera follows the boss and is clamped to the arena edges; the values are
            // compared exactly.
            Assert.Equal(348.0001f, cam.constrainXmin);
            Assert.Equal(365.4501f, cam.constrainXmax);
            Assert.True(Get<AudioFadeScript>("BossFightMusic").fadeIn && Get<AudioSource>("BossFightMusic").isPlaying);
            Assert.True(Get<AudioFadeScript>("MusicManager").fadeOut);
            Assert.True(Shown("LifeBox") && Shown("LifeHeart1") && Shown("LifeHeart3") && Get<Text>("BossLabel").enabled);
            Assert.True(Shown("LinuxLabel") && Shown("LinuxUnderLabel"));
            // Starting the fight marks the arena hydrant as a checkpoint.
            Assert.True(Get<Hydrant>("BossFightHydrant").checkPoint);
            Assert.False(Shown("WellDoneSprite"));
            Run(100);
            // After 100 frames the boss's name label has slid to x 0 and the scare and camera
            // shake effects are running.
            Assert.Equal(0, Find("LinuxLabel").transform.localPosition.x);
            Assert.True(Has(Boss, "CatBossScareEffect"));
            Assert.True(Has(Balthazar, "CameraShakeEffect"));
            Assert.False(Boss.fightInitialized);
            Run(200);
            // When the taunt ends, the fight is live: Balthazar is free, the camera returns to him
            // and the labels hide.
            Assert.False(Balthazar.frozen);
            Assert.True(Boss.fightInitialized);
            Assert.Equal("Balthazar", cam.objectToFollow.name);
            Assert.False(Shown("LinuxLabel") || Shown("LinuxUnderLabel"));
            Assert.Empty(Host.Exceptions);
            File.Delete("balthazar.s");
        }

        [Fact]
        public void BallsCostTheBossItsHealthThenItJumpsAwayAndTheLastHitDefeatsIt()
        {
            // Seed 3 fixes which way the boss jumps, and the landing check below relies on it.
            Random.InitState(3);
            LevelWithBalthazarAt(352, 4.4f);
            // The ball is aimed at the boss from 358. The hit destroys the ball, takes health from
            // 3 to 2, plays Wounded and empties heart 1.
            GameObject ball = Ball(358, 5);
            Run(40);
            Assert.True(ball == null);
            Assert.Equal(2, Boss.health);
            Assert.Equal("Wounded", Boss.a.CurrentState);
            Assert.Equal("catboss_life", Get<SpriteRenderer>("LifeHeart1").sprite.name);
            // A second ball during Wounded survives and does no damage, so the boss can only be
            // hurt outside that state.
            ball = Ball(358, 5);
            Run(40);
            Assert.False(ball == null);
            Assert.Equal(2, Boss.health);
            Object.Destroy(ball);
            // Forcing Idle makes the boss hittable again without waiting out the Wounded clip.
            Anim("Idle");
            Ball(358, 5);
            Run(40);
            Assert.Equal(1, Boss.health);
            Assert.Equal("catboss_nolife", Get<SpriteRenderer>("LifeHeart1").sprite.name);
            Anim("Idle");
            Ball(358, 5);
            Run(40);
            Assert.Equal(0, Boss.health);
            Assert.Equal("catboss_nolife", Get<SpriteRenderer>("LifeHeart2").sprite.name);
            // At zero health the boss is not defeated yet. It turns invincible and jumps away.
            Assert.True(Boss.invincible && Has(Boss, "CatBossJump"));
            Anim("Idle");
            Run(40);
            // Forcing JumpMiddle lets the jump finish within 90 frames. It lands near 368 and can
            // be hurt again.
            Anim("JumpMiddle");
            Run(90);
            Assert.False(Boss.invincible);
            Assert.InRange(Find("LinuxTheFatCat").transform.position.x, 367.5f, 368.5f);

            // Cats are thrown and vibration is switched on so the defeat can be seen killing every
            // cat and clearing all four pads.
            Boss.ThrowCatsAtBalthazar();
            Run(5);
            for (int pad = 0; pad < 4; pad++) GamePad.SetVibration((PlayerIndex)pad, 1, 1);
            Anim("Idle");
            // The volumes are set so the music fades after the defeat, which swaps the fade flags,
            // have something to act on.
            Get<AudioSource>("BossFightMusic").volume = 1;
            Get<AudioSource>("MusicManager").volume = 0;
            Ball(364, 5);
            Run(40);
            Assert.True(Boss.defeated);
            // The last hit slows time to 0.3 and points the camera at the boss for a while.
            Assert.Equal(0.3f, Time.timeScale);
            Assert.Equal("LinuxTheFatCat", Get<FollowPlayerCamera>("MainCamera").objectToFollow.name);
            Assert.Equal("catboss_nolife", Get<SpriteRenderer>("LifeHeart3").sprite.name);
            Assert.All(Find("BossCats").transform.Cast<Transform>(), t => Assert.True(t.GetComponent<CatScript>().dead));
            // After 340 frames time and camera are back, the door collider is off and the boss UI
            // and fight flag are cleared.
            Run(340);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal("Balthazar", Get<FollowPlayerCamera>("MainCamera").objectToFollow.name);
            Assert.False(Get<BoxCollider2D>("Door").enabled);
            Assert.True(Get<AudioFadeScript>("BossFightMusic").fadeOut && Get<AudioFadeScript>("MusicManager").fadeIn);
            Assert.False(Shown("LifeBox") || Shown("LifeHeart1") || Shown("CatArrow") || Get<Text>("BossLabel").enabled);
            Assert.False(Balthazar.fightingBoss);
            for (int pad = 0; pad < 4; pad++) Assert.Equal((0f, 0f), GamePad.LastVibration((PlayerIndex)pad));
            // The door pieces are knocked loose: gravity is on, they fly right faster than 9 and
            // they spin, so their angle changes within 5 frames.
            Rigidbody2D piece = Get<Rigidbody2D>("DoorPiece0");
            Assert.Equal(1, piece.gravityScale);
            Assert.True(piece.velocity.x > 9);
            float turn = piece.transform.eulerAngles.z;
            Run(5);
            Assert.NotEqual(turn, piece.transform.eulerAngles.z);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheBossLeapsToTheTargetNearestHimThrowsCatsAtHimAndScaresHimAway()
        {
            // Seed 1 with Balthazar at 355.8 makes the boss leap to the target at 358, the one
            // nearest him.
            Random.InitState(1);
            LevelWithBalthazarAt(355.8f, 4.4f);
            Boss.DestroyPlatform();
            Run(30);
            Anim("JumpMiddle");
            Run(1);
            // One frame into JumpMiddle the indicator shows the landing point, and the kill zone
            // is still off while the boss rises.
            Assert.True(Shown("JumpIndicator") && Find("JumpIndicator").transform.position == new Vector3(358, 4.1f, 0));
            Assert.False(Get<PolygonCollider2D>("KillZone").enabled);
            Run(40);
            Assert.True(Boss.r.velocity.y < 0);
            // The kill zone turns on only once the boss is falling, that is, once its vertical
            // velocity is below zero.
            Assert.True(Get<PolygonCollider2D>("KillZone").enabled);
            Run(30);
            Assert.InRange(Boss.transform.position.x, 357.5f, 358.5f);
            Assert.True(Has(Boss, "CameraShakeEffect"));
            Assert.False(Shown("JumpIndicator"));
            Anim("Idle");
            Run(1);
            // Returning to Idle turns the kill zone off again.
            Assert.False(Get<PolygonCollider2D>("KillZone").enabled);

            Boss.ThrowCatsAtBalthazar();
            // The cats are read as children of BossCats. There are two, and catCount agrees.
            CatProjectile[] cats = Find("BossCats").transform.Cast<Transform>().Select(t => t.GetComponent<CatProjectile>()).ToArray();
            Assert.True(cats.Length == 2 && Boss.catCount == 2);
            Run(3);
            Assert.All(cats, c => Assert.NotEqual(0, c.transform.eulerAngles.z));
            // The loop waits at most 100 frames for both cats to land, so a cat that never lands
            // fails the next check rather than hanging the test.
            for (int i = 0; i < 100 && !cats.All(c => c.landed); i++) Run(1);
            Assert.All(cats, c => Assert.True(c.GetComponent<BoxCollider2D>().enabled && c.GetComponent<SpriteRenderer>().sprite.name == "cat"
                && (c.transform.position - Balthazar.transform.position).magnitude < 3));
            Object.Destroy(cats[0].gameObject);
            Run(1);
            // catCount counts live cats: destroying one drops it to 1 on the next frame.
            Assert.Equal(1, Boss.catCount);

            Boss.ScareAndShake();
            Run(26);
            Assert.True(Boss.emitting);
            float smarts = Balthazar.smarts, wave = Find("CatWaveEffect").transform.localScale.x;
            Run(1);
            // While the boss emits, each frame takes 0.22 smarts and regeneration still adds
            // smartsRegenRate. For example, 5 becomes 4.78 plus the regeneration rate.
            Assert.Equal(smarts - 0.22f + Balthazar.smartsRegenRate, Balthazar.smarts, 3);
            Assert.True(Find("CatWaveEffect").transform.localScale.x > wave);
            float x = Balthazar.transform.position.x;
            Run(100);
            // The wave pushes Balthazar left by more than a unit over 100 frames.
            Assert.True(Balthazar.transform.position.x < x - 1);
            Run(60);
            // Once emission stops, the wave's scale is reset to exactly 0.
            Assert.True(!Boss.emitting && Find("CatWaveEffect").transform.localScale.x == 0);
        }

        [Fact]
        public void TheBossActsEveryReactionTimeButNeverWhileWounded()
        {
            Random.InitState(1);
            LevelWithBalthazarAt(340, 4.4f);
            // The fight is marked as started so the boss's reaction timer runs without the taunt.
            Boss.fightInitialized = true;
            Anim("Wounded");
            Run(300);
            // Wounded holds the counter at 0 for all 300 frames, so the timer never advances while
            // he is hurt.
            Assert.True(Boss.reactionTimeCounter == 0 && Boss.reactionTime == 4);
            Anim("Idle");
            Run(199);
            Assert.Equal(4, Boss.reactionTime);
            Run(5);
            // After leaving Wounded, the boss acts between frame 199 and frame 204 and then draws
            // a new reactionTime. Its action is either an effect or a throw of two cats.
            Assert.NotEqual(4, Boss.reactionTime);
            Assert.True(Boss.activeEffects.Count > 0 || Boss.catCount == 2);
        }

        [Fact]
        public void AHomingCatFliesAtBalthazarAndExplodesOnHim()
        {
            LevelWithBalthazarAt(20, 4.4f);
            // The pilot starts 10 units right of Balthazar and above him.
            GameObject pilot = Pilot(30, 9);
            Run(1);
            Rigidbody2D r = pilot.GetComponent<Rigidbody2D>();
            // After one frame it flies at speed 3 toward him, and flipY is set because it heads
            // left.
            Assert.Equal(3, r.velocity.magnitude, 3);
            Assert.Equal(((Vector2)(Balthazar.transform.position - pilot.transform.position)).normalized.x, r.velocity.normalized.x, 2);
            Assert.True(pilot.GetComponent<SpriteRenderer>().flipY);
            // The loop is capped at 300 frames so the test cannot run forever.
            for (int i = 0; i < 300 && !pilot.GetComponent<CatPilot>().exploding; i++) Run(1);
            Assert.True(pilot.GetComponent<Animator>().GetBool("Exploding") && r.velocity == Vector2.zero);
            // Exploding stops the pilot dead and turns on its child circle collider, which kills
            // Balthazar two frames later.
            Assert.True(pilot.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled);
            Run(2);
            Assert.True(Balthazar.dead);
            Host.SetAnimatorState(pilot, "Done");
            Run(1);
            // The Done state destroys the pilot.
            Assert.True(pilot == null);
        }

        [Fact]
        public void AHomingCatSteersOverALowWallAndExplodesOnTheLedge()
        {
            LevelWithBalthazarAt(106, 4.4f);
            // A low wall stands between this pilot and Balthazar. Over 80 frames it climbs above
            // 5.2 and passes x 110 without exploding into the wall.
            GameObject pilot = Pilot(113, 4.6f);
            float top = 0;
            for (int i = 0; i < 80; i++) { Run(1); top = Mathf.Max(top, pilot.transform.position.y); }
            Assert.True(pilot.transform.position.x < 110 && top > 5.2f);
            Assert.False(pilot.GetComponent<CatPilot>().exploding);

            LevelWithBalthazarAt(72, 4.4f);
            // This pilot starts above a ledge that stands between it and Balthazar. It explodes on
            // the ledge, above y 10, and he survives.
            pilot = Pilot(84, 11);
            Run(40);
            Assert.True(pilot.GetComponent<CatPilot>().exploding);
            Assert.True(pilot.transform.position.y > 10);
            Assert.False(Balthazar.dead);
        }

        [Fact]
        public void ABubbleOverDustinHoldsOffANewOneAndAnEndingBubbleTakesOnlyItsOwnBox()
        {
            LevelWithBalthazarAt(48, 4.4f);
            Dustin d = Get<Dustin>("Dustin");
            // Counts thought boxes under the Canvas by name, because Find would return only one.
            int Boxes() => Find("Canvas").transform.Cast<Transform>().Count(t => t.name == "ThoughtBOXDustin");
            d.applyEffect(new ThoughtFloatingTextEvent("First thought", 3, 0, Color.white));
            d.applyEffect(new ThoughtFloatingTextEvent("Short", 0.5f, 0.5f, Color.white));
            Run(30);
            // The two bubbles overlap, so after 30 frames each has its own box.
            Assert.Equal(2, Boxes());
            Run(30);
            // When the short bubble ends, it removes only its own box, and the first bubble's box
            // and text stay.
            Assert.Equal(1, Boxes());
            Assert.Equal("First thought", Get<Text>("ThoughtBOXDustin").text);
            var late = new ThoughtFloatingTextEvent("Late", 1, 0, Color.white);
            d.applyEffect(late);
            Run(2);
            // A bubble added while another is showing is dropped from activeEffects within two
            // frames and adds no box.
            Assert.DoesNotContain(late, d.activeEffects);
            Assert.Equal(1, Boxes());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheFridgeOpensOnceNearbyAndOnceOpenShowsTheWhirlAndTheVictoryButton()
        {
            LevelWithBalthazarAt(381.7f, 4.4f);
            Run(5);
            // Standing still at 381.7 does not open the fridge; four frames of walking right bring
            // him close enough.
            Assert.False(Get<Animator>("FridgePortal").GetBool("Opening"));
            Run(4, KeyCode.RightArrow);
            Assert.True(Get<Animator>("FridgePortal").GetBool("Opening"));
            Assert.True(Has(Balthazar, "AnimateWellDoneMessageEffect") && Shown("WellDoneSprite"));
            float light = Get<Light>("FridgePortalLight").intensity;
            Run(10);
            // While the fridge opens, the light gains 0.01 per frame, so 10 frames add 0.1.
            Assert.Equal(light + 0.1f, Get<Light>("FridgePortalLight").intensity, 3);
            Assert.False(Shown("FridgePortalWhirl"));
            Run(160);
            Run(20, KeyCode.LeftArrow);
            Run(20, KeyCode.RightArrow);
            // Walking away and back after the message ends does not start it again, so the fridge
            // opens only once.
            Assert.False(Has(Balthazar, "AnimateWellDoneMessageEffect"));

            // Forcing Open skips the opening clip. The whirl then appears and turns one degree per
            // frame, the light settles between 2 and 5, and the cursor and victory button become
            // usable.
            Host.SetAnimatorState(Find("FridgePortal"), "Open");
            Run(1);
            Assert.True(Shown("FridgePortalWhirl"));
            float turn = Find("FridgePortalWhirl").transform.eulerAngles.z;
            Run(1);
            Assert.Equal(turn + 1, Find("FridgePortalWhirl").transform.eulerAngles.z, 3);
            Assert.InRange(Get<Light>("FridgePortalLight").intensity, 2, 5);
            Assert.True(Cursor.visible);
            GameObject button = Find("VictoryButton");
            Assert.True(button.GetComponent<Button>().enabled && button.GetComponent<Image>().enabled);
            Assert.All(button.GetComponents<Shadow>(), s => Assert.True(s.enabled));
            Assert.True(Get<Text>("ButtonText").enabled);
        }
    }
}
