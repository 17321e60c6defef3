/*
 * Builds the gameplay level when the scene loads, and separately builds the four objects the
 * scripts load as resources. Build first sets a physics layer rule, then puts up the camera, the
 * UI canvas and the sound sources. It then creates the Level and Characters parents, which every
 * later builder either receives or, in Balls, finds by name, so they must exist first. Most pieces
 * stand on the floor top at y 4 because their centre is placed half their height above it. Balls
 * instantiates the ToyBall resource that RegisterPrefabs registers, so RegisterPrefabs has to run
 * before Build.
 */
using StandIn;
using UnityEngine;
using DogCommon;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// GameplayScene and GameplaySceneHard: one level from the start at x 0 to the fridge at x 384, floor top at
    /// y 4, with each piece where Dustin's scenes speak of it. Dustin waits at (6, 5.5), then at each destination.
    /// </summary>
    public static class Level
    {
        /// <summary>
        /// Spawn point for Balthazar and the GameLoop respawn location. With his box 0.7 high and
        /// offset by -0.05, its bottom is 4.4 - 0.05 - 0.35 = 4.0, resting exactly on the floor
        /// top.
        /// </summary>
        public static readonly Vector3 Start = new Vector3(0, 4.4f, 0);

        /// <summary>
        /// Each entry becomes an empty object of that name under Level, in this order. Most sit at
        /// y 5.5, which is 1.5 above the floor top. FourthDestination at x 84 is over the Ledge,
        /// whose top is 10, hence y 11.5.
        /// </summary>
        public static readonly (string name, float x, float y)[] Destinations =
        {
            ("FirstDestination", 27, 5.5f), ("SecondDestination", 44, 5.5f), ("ThirdDestination", 66, 5.5f),
            ("FourthDestination", 84, 11.5f), ("FifthDestination", 100, 5.5f), ("SixthDestination", 122, 5.5f),
            ("SeventhDestination", 134, 5.5f), ("EightDestination", 150, 5.5f), ("NinthDestination", 170, 5.5f),
            ("TenthDestination", 196, 5.5f), ("EleventhDestination", 340, 5.5f), ("TwelfthDestination", 378, 5.5f),
        };

        public static void Build()
        {
            // A physics-wide rule, set before any body exists: objects on the Ground layer do not
            // collide with objects on the layer named FallingPlatforms.
            Physics2D.IgnoreLayerCollision(Make.Ground, LayerMask.NameToLayer("FallingPlatforms"));
            // Camera at (3.171, 8), with z -10 from Make.Camera; FollowPlayerCamera and
            // CameraControl are then added to that same object.
            GameObject cam = Make.Camera(3.171f, 8);
            Make.Add<FollowPlayerCamera>(cam);
            Make.Add<CameraControl>(cam);
            // WhiteBG is a 20 by 12 backdrop parented to the camera at the camera's own position,
            // so it stays centred behind the view as the camera moves.
            Make.Sprite(Make.Object("WhiteBG", 3.171f, 8, cam.transform), 20, 12);
            Interface();
            Sounds();
            // Parents for the static level and for the moving characters. Both must exist before
            // the builders below, which receive them or look Characters up by name.
            Transform world = Make.Object("Level", 0, 0).transform;
            Transform characters = Make.Object("Characters", 0, 0).transform;
            Balthazar(characters);
            Dustin(characters);
            foreach (var d in Destinations) Make.Object(d.name, d.x, d.y, world);
            Floor(world);
            Platforms(world);
            Ropes(world);
            Scares(world);
            Hazards(world);
            Enemies(characters);
            Balls(world);
            Decorations(world);
            Arena(world);
            Fridge(world);
            // Added after every other object, with its respawn location set to Start.
            Make.Add<GameLoop>(Make.Object("GameLoop", 0, 0), g => g.respawnlocation = Start);
        }

        /// <summary>
        /// Puts up the UI objects by name, mostly under one Canvas. Of the visible parts, only
        /// Dialogue, HelpText, IntroText, the smarts bar filler and the Patreon button start
        /// enabled.
        /// </summary>
        static void Interface()
        {
            Make.Add<BaseUI>(Make.Object("UI", 0, 0));
            // The canvas is created with its RectTransform and Canvas directly; UICanvas is an
            // empty RectTransform child of it.
            Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
            new GameObject("UICanvas", typeof(RectTransform)).transform.SetParent(canvas);
            // Local helper: each UI element is a plain child of the canvas placed at the world
            // origin.
            GameObject Ui(string name) => Make.Object(name, 0, 0, canvas);
            Make.Text(Ui("Dialogue"), "");
            Make.Text(Ui("HelpText"), "Arrows or A/D walk, Space jumps, Down+Space drops through, Up at a ball spot, Down grabs and throws");
            GameObject intro = Ui("IntroText");
            Make.Text(intro, "Find Dustin. Walk with the arrows, jump with Space.");
            Make.Add<Outline>(intro);
            Make.Add<IntroTextScript>(intro);
            // RetrySprite is both disabled and fully transparent (alpha 0).
            Make.Sprite(Ui("RetrySprite"), 4, 1, false, 0);
            Make.Sprite(Ui("WellDoneSprite"), 4, 1, false);
            GameObject filler = Ui("Filler");
            // The filler shows a sprite loaded from Resources rather than a blank one, and
            // SmartsBar is added only after that renderer exists.
            Make.Add<SpriteRenderer>(filler, r => r.sprite = Resources.Load<Sprite>("Sprites/UI/smartsbarfiller"));
            Make.Add<SmartsBar>(filler);
            // Both quit buttons start with their Image and Button disabled, alongside the hidden
            // QuitText.
            foreach (string name in new[] { "QuitYes", "QuitNo" })
            {
                GameObject button = Ui(name);
                Make.Add<Image>(button, i => i.enabled = false);
                Make.Add<Button>(button, b => b.enabled = false);
            }
            Make.Text(Ui("QuitText"), "Quit the game?", false);
            Make.Sprite(Ui("LifeBox"), 2, 0.6f, false);
            // Three hidden hearts, LifeHeart1 to LifeHeart3, all sharing one Resources sprite.
            for (int i = 1; i <= 3; i++)
                Make.Add<SpriteRenderer>(Ui("LifeHeart" + i), r => { r.sprite = Resources.Load<Sprite>("Sprites/Enemies/CatBoss/catboss_life"); r.enabled = false; });
            Make.Text(Ui("BossLabel"), "Linux the Fat Cat", false);
            // Unlike the Ui helper's children, CatArrow is made with a RectTransform and parented
            // without setting a position.
            GameObject arrow = new GameObject("CatArrow", typeof(RectTransform));
            arrow.transform.SetParent(canvas);
            Make.Sprite(arrow, 0.5f, 0.5f, false);
            foreach (string name in new[] { "LinuxLabel", "LinuxUnderLabel" })
            {
                GameObject label = Ui(name);
                // Set as local positions after Ui has placed them: both at x 700, LinuxLabel at y
                // 100 and LinuxUnderLabel at y -100.
                label.transform.localPosition = new Vector3(700, name == "LinuxLabel" ? 100 : -100, 0);
                Make.Sprite(label, 4, 1, false);
            }
            // VictoryButton and its ButtonText child start with every component disabled.
            GameObject victory = Ui("VictoryButton");
            Make.Add<Button>(victory, b => b.enabled = false);
            Make.Add<Image>(victory, b => b.enabled = false);
            // Shadow before Outline (an Outline is a Shadow): FridgePortal's GetComponent<Shadow>() must find the Shadow.
            Make.Add<Shadow>(victory, b => b.enabled = false);
            Make.Add<Outline>(victory, b => b.enabled = false);
            Make.Text(Make.Object("ButtonText", 0, 0, victory.transform), "Back to the real world", false);
            // The Patreon button's Image and Button keep their default enabled state.
            GameObject patreon = Ui("PatreonButton");
            Make.Add<Image>(patreon);
            Make.Add<Button>(patreon);
            Make.Add<PatreonButton>(patreon);
        }

        static void Sounds()
        {
            // Both music objects get silent one-minute clips at volume 0 from Make.Music. The
            // level music starts playing at once; the boss music is left stopped.
            Make.Add<AudioFadeScript>(Make.Music(Make.Object("MusicManager", 0, 0), 0).gameObject);
            Make.Add<AudioFadeScript>(Make.Music(Make.Object("BossFightMusic", 0, 0), 0, false).gameObject);
            // A plain AudioSource with no clip, used for general sounds.
            Make.Add<AudioSource>(Make.Object("GeneralSounds", 0, 0));
        }

        static void Balthazar(Transform characters)
        {
            // The player, tagged Player and placed at Start. All children below are also created
            // at Start, so each sits at local (0, 0) under him.
            GameObject b = Make.Object("Balthazar", Start.x, Start.y, characters);
            b.tag = "Player";
            // The renderer is enabled but has alpha 0, so the 0.8 sprite is transparent.
            Make.Sprite(b, 0.8f, 0.8f, true, 0);
            Make.Add<Animator>(b);
            // Gravity scale 2, twice the default that the other bodies here use.
            Make.Body(b, 2);
            Make.Box(b, 0.6f, 0.7f, false, 0, -0.05f);
            Make.Add<BalthazarController>(b, c => { c.jumpForce = 10; c.jumpDelay = 0.2f; });
            GameObject pee = Make.Object("PeeCollider", Start.x, Start.y, b.transform);
            // The trigger is 0.4 wide and offset 0.4 along x and 0.1 down, so it spans +0.2 to
            // +0.6 on x from his centre.
            Make.Box(pee, 0.4f, 0.5f, true, 0.4f, -0.1f);
            Make.Add<PeeCollider>(pee);
            GameObject emitters = Make.Object("ParticleEmitters", Start.x, Start.y, b.transform);
            // Four empty ParticleSystem children, grouped under ParticleEmitters.
            foreach (string name in new[] { "MoveParticles", "JumpParticles", "ScareParticles", "ExcitementParticles" })
                Make.Add<ParticleSystem>(Make.Object(name, Start.x, Start.y, emitters.transform));
            Make.Add<AudioSource>(Make.Object("BalthazarAudio", Start.x, Start.y, b.transform));
        }

        static void Dustin(Transform characters)
        {
            GameObject d = Make.Object("Dustin", 6, 5.5f, characters);
            Make.Sprite(d, 0.6f, 1.6f);
            Make.Add<Dustin>(d);
            // The meeting trigger is 3 by 2.5 centred at (6, 4.75), so it spans x 4.5 to 7.5 and y
            // 3.5 to 6. The dog at y 4.4 enters it while walking on the floor between those x
            // values.
            GameObject meeting = Make.Object("MeetingCollider", 6, 4.75f, d.transform);
            Make.Box(meeting, 3, 2.5f, true);
            Make.Add<HouseDustinMeetingBehaviour>(meeting);
        }

        /// <summary>Pits at 30-38 (moving platform), 54-64 (falling platforms) and 160-164 (under the grapes).</summary>
        static void Floor(Transform world)
        {
            // Block takes x0, x1, bottom, top. Every floor piece runs from y 2 up to the shared
            // top at y 4, and the two walls rise from 2 to 16 at either end.
            Make.Block("LeftWall", -9, -8, 2, 16, world);
            Make.Block("Floor1", -8, 16, 2, 4, world);
            // The slippery stretch is on the Ground layer (layer -1 picks Ground), is tagged
            // Slippery, and gets a SlipperyPlat component.
            Make.Add<SlipperyPlat>(Make.Block("SlipperyFloor", 16, 24, 2, 4, world, -1, "Slippery"));
            Make.Block("Floor2", 24, 30, 2, 4, world);
            Make.Block("Floor3", 38, 54, 2, 4, world);
            Make.Block("Floor4", 64, 78, 2, 4, world);
            // The Ledge rises to y 10, six units above the floor, between x 78 and 90.
            Make.Block("Ledge", 78, 90, 2, 10, world);
            Make.Block("Floor5", 90, 160, 2, 4, world);
            Make.Block("Floor6", 164, 395, 2, 4, world);
            Make.Block("RightWall", 395, 396, 2, 16, world);
            // Four low walls, each half a unit wide and one unit high, standing on the floor. For
            // example, the one at x 110 spans 109.75 to 110.25 and y 4 to 5.
            foreach (float x in new[] { 110f, 118f, 176f, 190f }) Make.Block("LowWall", x - 0.25f, x + 0.25f, 4, 5, world);
            Hydrant("Hydrant1", 12, world);
            Hydrant("Hydrant2", 70, world);
            // Hydrant3 stands on the Ledge, so its floor argument is 10.
            Hydrant("Hydrant3", 88, world, 10);
            Hydrant("Hydrant4", 186, world);
            Hydrant("Hydrant5", 330, world);
        }

        /// <summary>
        /// Every hydrant is a Checkpoint-tagged trigger 0.6 by 1 centred at floor + 0.5, so it
        /// spans floor to floor + 1. The light and the hidden bone are children placed above it.
        /// Only the arena's hydrant passes bossfight true.
        /// </summary>
        static GameObject Hydrant(string name, float x, Transform world, float floor = 4, bool bossfight = false)
        {
            GameObject h = Make.Object(name, x, floor + 0.5f, world);
            h.tag = "Checkpoint";
            Make.Add<SpriteRenderer>(h, r => r.sprite = Resources.Load<Sprite>("Sprites/Devices/Hydrant/hydrant_simple"));
            Make.Box(h, 0.6f, 1, true);
            Make.Add<Hydrant>(h, c => c.bossfight = bossfight);
            Make.Add<Light>(Make.Object("HydrantLight", x, floor + 1.5f, h.transform), l => l.intensity = 0.5f);
            Make.Sprite(Make.Object("HydrantBone", x, floor + 1.4f, h.transform), 0.4f, 0.2f, false);
            return h;
        }

        static void Platforms(Transform world)
        {
            // One-way platform from x 8 to 11 and y 5.9 to 6.2. Its collider is marked
            // usedByEffector and a PlatformEffector2D is added, the usual Unity setup for a
            // one-way platform.
            GameObject oneWay = Make.Block("OneWayPlatform", 8, 11, 5.9f, 6.2f, world);
            oneWay.GetComponent<BoxCollider2D>().usedByEffector = true;
            Make.Add<PlatformEffector2D>(oneWay);
            // Its top at y 4 is flush with the floor, and it starts at x 30.5 to 32.5, just inside
            // the pit that begins at 30.
            GameObject moving = Make.Block("MovingPlatform", 30.5f, 32.5f, 3.5f, 4, world);
            Make.Add<MovingPlatform>(moving, m => { m.moveSpeed = 0.03f; m.rightRangeX = 5; });
            // Centres 55.5, 59 and 62.5 with width 2 give platforms at 54.5-56.5, 58-60 and
            // 61.5-63.5. They lie inside the pit from 54 to 64, with 1.5-unit gaps between them.
            foreach (float x in new[] { 55.5f, 59, 62.5f })
            {
                GameObject f = Make.Block("FallingPlatform", x - 1, x + 1, 3.5f, 4, world);
                // Kinematic with gravity 0, so physics alone does not move them; each
                // FallingPlatform gets a delay of 0.5.
                Make.Body(f, 0, true);
                Make.Add<FallingPlatform>(f, p => p.delay = 0.5f);
            }
            // The bed at x 140 is 0.6 high and centred at 4.3, so it rests on the floor top. Its
            // box is a trigger, not a surface.
            GameObject bed = Make.Object("Bed", 140, 4.3f, world);
            Make.Sprite(bed, 2, 0.6f);
            Make.Box(bed, 2, 0.6f, true);
            Make.Add<Animator>(bed);
            Make.Add<BouncyObject>(bed);
        }

        /// <summary>The pendulum rope is the way up the ledge; the spinning one turns beyond it.</summary>
        static void Ropes(Transform world)
        {
            // Pendulum rope with its pivot at (75, 12) and length 5, so its grab box runs from y 7
            // to 12 and its tip is at 6.5.
            Rope("PendulumRope", 75, 12, 5, true, 0.5f, world);
            // Spinning rope at (96, 9.5) with length 3.5: box from y 6 to 9.5, tip at 5.5, and
            // rotation speed 1 against the pendulum's 0.5.
            Rope("SpinningRope", 96, 9.5f, 3.5f, false, 1, world);
        }

        static void Rope(string name, float x, float y, float length, bool pendulum, float speed, Transform world)
        {
            GameObject rope = Make.Object(name, x, y, world);
            Make.Sprite(rope, 0.15f, 0.15f);
            // The offset of -length/2 hangs the box below the pivot, so it spans y - length to y.
            Make.Box(rope, 0.3f, length, true, 0, -length / 2);
            // The toy at the end hangs below the grab box, so a dog caught at the box's end is above the tip and can climb.
            Make.Object("LineTip", x, y - length - 0.5f, rope.transform);
            Make.Add<ToyLine>(rope, t => { t.pendulum = pendulum; t.rotationSpeed = speed; t.smartsDrainRate = 0.01f; });
        }

        static void Scares(Transform world)
        {
            // Static scare at (106, 5) with x range 2.5, y range 2 and drain rate 0.05.
            Make.Add<Scare>(Make.Sprite(Make.Object("Scare", 106, 5, world), 1, 1).gameObject, s => { s.xRange = 2.5f; s.yRange = 2; s.smartsDrainRate = 0.05f; });
            GameObject vacuum = Make.Object("VacuumCleaner", 114, 4.5f, world);
            Make.Sprite(vacuum, 1, 1);
            // The vacuum has a body at default gravity and a solid 1 by 1 box centred at 4.5, so
            // it stands on the floor.
            Make.Body(vacuum);
            Make.Box(vacuum, 1, 1);
            Make.Add<MovableScare>(vacuum, s => { s.speed = 1; s.xRange = 2; s.yRange = 2; s.smartsDrainRate = 0.05f; });
            Make.Add<Broom>(Make.Sprite(Make.Object("Broom", 108, 5, world), 0.2f, 2).gameObject);
            Make.Add<TrashCan>(Make.Sprite(Make.Object("TrashCan", 120, 4.5f, world), 0.8f, 1).gameObject);
            GameObject bath = Make.Object("HotBath", 128, 4.5f, world);
            // The hot bath sits on the Hazards layer with a solid 2 by 1 box resting on the floor
            // from x 127 to 129.
            bath.layer = Make.Hazards;
            Make.Sprite(bath, 2, 1);
            Make.Box(bath, 2, 1);
            foreach (string wave in new[] { "WaveEffect", "WaveEffect1" })
                Make.Sprite(Make.Object(wave, 128, 5, bath.transform), 2, 2, false).transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            Make.Add<HotBath>(bath, h => { h.xRange = 3; h.yRange = 3; h.smartsDrainRate = 0.03f; h.emissionDelay = 2; h.emitTime = 2; });
        }

        static void Hazards(Transform world)
        {
            // A one-unit block on the Hazards layer, standing on the floor from x 155.5 to 156.5,
            // a few units before the pit at 160.
            GameObject chocolate = Make.Block("ChocolateBlock", 155.5f, 156.5f, 4, 5, world, Make.Hazards);
            Make.Add<ChocolateBlock>(chocolate);
            // The grapes hang centred at (162, 9), above the middle of the pit from 160 to 164.
            GameObject grapes = Make.Block("Grapes", 161.6f, 162.4f, 8.6f, 9.4f, world, Make.Hazards);
            Make.Add<Grapes>(grapes, g => g.grapeSpawnTime = 2);
        }

        static void Enemies(Transform characters)
        {
            // Both cats start between the low walls at x 176 and 190.
            Cat("Cat1", 181, characters);
            Cat("Cat2", 186, characters);
        }

        /// <summary>
        /// The parent may be null, as RegisterPrefabs passes, which leaves the cat at the top
        /// level.
        /// </summary>
        static GameObject Cat(string name, float x, Transform parent)
        {
            GameObject cat = Make.Object(name, x, 4.35f, parent);
            cat.layer = Make.Enemies;
            Make.Sprite(cat, 0.8f, 0.6f);
            Make.Add<Animator>(cat);
            Make.Body(cat);
            // Standing on the floor: the box sits a little below the pivot, as the body's does, and ends at y 4, so the wall probe (the box's height about the pivot) clears the floor.
            Make.Box(cat, 0.8f, 0.6f, false, 0, -0.05f);
            // The attack trigger is 0.6 by 0.5, offset 0.5 along x, and created disabled.
            GameObject attack = Make.Object("AttackCollider", x, 4.35f, cat.transform);
            Make.Box(attack, 0.6f, 0.5f, true, 0.5f, 0, false);
            Make.Add<StandardAttack>(attack);
            Make.Add<HitboxBehaviour>(attack);
            // CatScript is added last, once the body, the box and the attack child exist.
            Make.Add<CatScript>(cat, c => { c.attackAnimationStateName = "Attack"; c.speed = 1; });
            return cat;
        }

        static void Balls(Transform world)
        {
            BallHidingPlace("BallHidingPlace", 202, world);
            // Loads the ToyBall resource registered by RegisterPrefabs and makes a copy of it.
            GameObject ball = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Devices/ToyBall"));
            ball.name = "ToyBall";
            // With its solid circle of radius 0.25, the ball at y 4.26 has its bottom at 4.01,
            // just above the floor top.
            ball.transform.position = new Vector3(206, 4.26f, 0);
            // Characters is found by name, so it must already exist; Build creates it before
            // calling Balls.
            ball.transform.SetParent(GameObject.Find("Characters").transform);
            GameObject gutter = Make.Object("Gutter", 213, 4.5f, world);
            Make.Box(gutter, 2, 1, true);
            Make.Add<GutterScript>(gutter);
        }

        static void BallHidingPlace(string name, float x, Transform world)
        {
            // The trigger is 1.2 high and centred at 4.6, so it spans y 4 to 5.2; the indicator
            // sits just above it at y 5.6.
            GameObject place = Make.Object(name, x, 4.6f, world);
            Make.Box(place, 1, 1.2f, true);
            Make.Add<BallHidingPlace>(place);
            Make.Sprite(Make.Object("BallIndicator", x, 5.6f, place.transform), 0.3f, 0.3f);
        }

        static void Decorations(Transform world)
        {
            // The floating bone, the spinning star and the flickering lamp all sit near the start,
            // between x 10 and 18.
            Make.Add<FloatDecoration>(Make.Sprite(Make.Object("FloatingBone", 10, 9, world), 0.6f, 0.3f).gameObject, f => { f.floatXRange = 0.5f; f.floatYRange = 0.3f; f.floatSpeed = 1; });
            Make.Add<RotateDecoration>(Make.Sprite(Make.Object("SpinningStar", 14, 10, world), 0.5f, 0.5f).gameObject, r => r.rotateZRange = 100);
            GameObject lamp = Make.Object("Lamp", 18, 10, world);
            Make.Add<Light>(lamp, l => { l.intensity = 1; l.range = 5; });
            Make.Add<Flicker>(lamp, f => f.phase = 0.3f);
        }

        /// <summary>The arena between x 345 and 372, its door, and the boss's parts; the camera keeps to 348-365 there.</summary>
        static void Arena(Transform world)
        {
            // The trigger reaches over BossFightHydrant, so a game continued there begins the fight.
            GameObject init = Make.Object("BossFightInitializer", 348.5f, 7, world);
            // A 6 by 8 trigger centred at (348.5, 7) covers x 345.5 to 351.5 and y 3 to 11, which
            // includes the hydrant at x 349.
            Make.Box(init, 6, 8, true);
            Make.Add<CatBossInitializer>(init);
            Hydrant("BossFightHydrant", 349, world, 4, true);
            BallHidingPlace("ArenaBallHidingPlace", 351, world);
            Transform targets = Make.Object("JumpTargets", 358, 5, world).transform;
            // Three targets at x 353, 358 and 363 under JumpTargets, each with a Marker child at y
            // 4.1, just above the floor.
            foreach (float x in new[] { 353f, 358, 363 })
                Make.Object("Marker", x, 4.1f, Make.Object("Target", x, 5, targets).transform);
            Make.Object("FinalJump", 368, 5, world);
            // BossCats is an empty holder at the origin.
            Make.Object("BossCats", 0, 0, world);
            Make.Sprite(Make.Object("JumpIndicator", 358, 4.1f, world), 1, 0.3f, false);
            Make.Sprite(Make.Object("JumpIndicatorShadow", 358, 4.1f, world), 2, 0.3f, false);
            // The boss is 2 by 2 and centred at (362, 5), so its box rests on the floor top at 4.
            GameObject boss = Make.Object("LinuxTheFatCat", 362, 5, world);
            boss.layer = Make.Enemies;
            Make.Sprite(boss, 2, 2);
            Make.Add<Animator>(boss).Play("Idle");
            // A one-second silent clip: 8000 samples at 8000 Hz on one channel.
            Make.Add<AudioSource>(boss, a => a.clip = AudioClip.Create("Meow", 8000, 1, 8000, false));
            Make.Body(boss);
            Make.Box(boss, 2, 2);
            GameObject kill = Make.Object("KillZone", 362, 5, boss.transform);
            // The points are local to (362, 5), forming a 3 by 0.7 strip from world y 3.7 to 4.4
            // across the boss's base. The zone starts disabled.
            Make.Add<PolygonCollider2D>(kill, p => { p.isTrigger = true; p.enabled = false; p.points = new[] { new Vector2(-1.5f, -1.3f), new Vector2(1.5f, -1.3f), new Vector2(1.5f, -0.6f), new Vector2(-1.5f, -0.6f) }; });
            Make.Add<StandardAttack>(kill);
            foreach (string wave in new[] { "CatWaveEffect", "CatWaveEffect1", "CatWaveEffect2", "CatWaveEffect3" })
                Make.Sprite(Make.Object(wave, 362, 5, boss.transform), 1, 1).transform.localScale = new Vector3(0, 0, 1);
            // CatBoss is added after its kill zone and wave children exist.
            Make.Add<CatBoss>(boss);
            GameObject door = Make.Object("Door", 371, 9, world);
            // A solid Ground-layer box 1 by 10 at (371, 9), spanning y 4 to 14 on the arena's
            // right side.
            door.layer = Make.Ground;
            Make.Box(door, 1, 10);
            // Four pieces at y 5, 7.5, 10 and 12.5, each 2.5 tall with a gravity-0 body.
            // DoorShatter is added after all of them.
            for (int i = 0; i < 4; i++)
            {
                GameObject piece = Make.Object("DoorPiece" + i, 371, 5 + 2.5f * i, door.transform);
                Make.Sprite(piece, 1, 2.5f);
                Make.Body(piece, 0);
            }
            Make.Add<DoorShatter>(door);
        }

        static void Fridge(Transform world)
        {
            // The fridge at x 384 sits past the last destination at 378.
            GameObject fridge = Make.Object("FridgePortal", 384, 5, world);
            Make.Sprite(fridge, 1.2f, 2);
            Make.Add<Animator>(fridge);
            Make.Add<FridgePortal>(fridge);
            // The light starts at intensity 0. Like the hidden whirl, it is a sibling under Level
            // rather than a child of the fridge.
            Make.Add<Light>(Make.Object("FridgePortalLight", 384, 6, world), l => l.intensity = 0);
            Make.Sprite(Make.Object("FridgePortalWhirl", 384, 5, world), 1.5f, 1.5f, false);
        }

        /// <summary>The four objects the scripts load from Resources, built as their prefabs would be.</summary>
        public static void RegisterPrefabs()
        {
            // The cat projectile reuses Cat with no parent. It is then moved to the origin and its
            // solid box is disabled before CatProjectile is added.
            GameObject cat = Cat("CatProjectile", 0, null);
            cat.transform.position = Vector3.zero;
            cat.GetComponent<BoxCollider2D>().enabled = false;
            Make.Add<CatProjectile>(cat);
            // After registration the object can be loaded from this Resources path; the other
            // three prefabs follow the same pattern.
            Host.RegisterResource("Prefabs/Enemies/CatProjectile", cat);

            GameObject pilot = Make.Object("CatPilot", 0, 0);
            Make.Sprite(pilot, 0.8f, 0.5f);
            Make.Add<Animator>(pilot);
            // The pilot's body has gravity 0 and its box is a trigger. The explosion child's
            // circle of radius 1 starts disabled.
            Make.Body(pilot, 0);
            Make.Box(pilot, 0.8f, 0.5f, true);
            GameObject explosion = Make.Object("Explosion", 0, 0, pilot.transform);
            Make.Add<CircleCollider2D>(explosion, c => { c.radius = 1; c.isTrigger = true; c.enabled = false; });
            Make.Add<StandardAttack>(explosion);
            Make.Add<CatPilot>(pilot);
            Host.RegisterResource("Prefabs/Enemies/CatPilot", pilot);

            GameObject ball = Make.Object("ToyBall", 0, 0);
            ball.tag = "Ball";
            Make.Sprite(ball, 0.5f, 0.5f);
            Make.Body(ball);
            Make.Add<CircleCollider2D>(ball, c => c.radius = 0.25f);
            // Two circles: a solid one of radius 0.25 for contact, and a trigger of radius 0.7
            // around it.
            Make.Add<CircleCollider2D>(ball, c => { c.radius = 0.7f; c.isTrigger = true; });
            Make.Add<ToyBall>(ball, t => { t.xRange = 3; t.yRange = 2; t.smartsDrainRate = 0.02f; });
            Host.RegisterResource("Prefabs/Devices/ToyBall", ball);

            GameObject grape = Make.Object("GrapeProjectile", 0, 0);
            // Grape projectiles go on the Hazards layer.
            grape.layer = Make.Hazards;
            Make.Sprite(grape, 0.4f, 0.4f);
            Make.Add<Animator>(grape);
            Make.Body(grape);
            Make.Add<CircleCollider2D>(grape, c => c.radius = 0.2f);
            Make.Add<GrapeProjectile>(grape);
            Host.RegisterResource("Prefabs/Hazards/GrapeProjectile", grape);
        }
    }
}
