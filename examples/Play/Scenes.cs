using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Play
{
    /// <summary>
    /// The host's part of the scenes the scripts load: each builder puts up the objects the scene's scripts look
    /// up by name, with the components a scene file would give them. The prefabs the scripts load are built here too.
    /// </summary>
    public static class Scenes
    {
        public static readonly string[] Names = { "FirstIntroScene", "SecondIntroScene", "FourthIntroScene", "SixthScene", "EightScene", "MainMenu", "GameplayScene", "GameplaySceneHard" };

        public static void Register()
        {
            Host.RegisterScene("FirstIntroScene", FirstIntro);
            Host.RegisterScene("SecondIntroScene", SecondIntro);
            Host.RegisterScene("FourthIntroScene", FourthIntro);
            Host.RegisterScene("SixthScene", Sixth);
            Host.RegisterScene("EightScene", Eight);
            Host.RegisterScene("MainMenu", MainMenu);
            Host.RegisterScene("GameplayScene", Level.Build);
            Host.RegisterScene("GameplaySceneHard", Level.Build);
            Level.RegisterPrefabs();
        }

        /// <summary>The sky with the bird and the logo above, the road with Dustin, Balthazar and the van below.</summary>
        static void FirstIntro()
        {
            GameObject cam = Make.Camera(0, 4);
            Make.Add<IntroCamera>(cam);
            Make.Add<Twirl>(cam, t => { t.radius = Vector2.zero; t.angle = 0; });
            GameObject crash = Make.Object("CrashBG", 0, 4, cam.transform);
            Make.Sprite(crash, 20, 12, true, 0);
            Make.Add<CrashBG>(crash);
            for (int i = 0; i < 3; i++) Make.Add<CloudScript>(Make.Sprite(Make.Object("Cloud" + i, -6 + 6 * i, 6 + i % 2), 3, 1).gameObject);
            Make.Add<BirdScript>(Make.Sprite(Make.Object("Bird", 12, 5), 0.5f, 0.3f).gameObject);
            Make.Object("RightBirdAnchor", 6, 5);
            Make.Add<LogoScript>(Make.Sprite(Make.Object("Logo", 0, 4), 6, 2, true, 0).gameObject);
            Make.Object("CameraAnchor", 0, -6);
            Make.Object("VanCameraAnchor", 4, -6);
            Make.Object("TimeScaleAnchor", 7, -6);
            Make.Sprite(Make.Object("Road", 10, -9.8f), 60, 1);
            // The frisbee's script keeps pointing the camera at the anchor once past x 15; Dustin's, updated after
            // it, takes the camera over when he runs past the anchor.
            Make.Add<FrisbeeScript>(Make.Sprite(Make.Object("Frisbee", -3.6f, -8.2f), 0.3f, 0.1f, false).gameObject);
            GameObject dustin = Make.Object("Dustin", -4, -8.5f);
            Make.Sprite(dustin, 0.6f, 1.6f);
            Make.Add<Animator>(dustin).Play("IdiotState");
            Make.Add<DustinScript>(dustin);
            GameObject balthazar = Make.Object("Balthazar", -3, -8.9f);
            Make.Sprite(balthazar, 0.8f, 0.6f);
            Make.Add<Animator>(balthazar);
            Make.Add<BalthazarScript>(balthazar);
            Make.Add<VanComing>(Make.Sprite(Make.Object("Van", 22, -8.3f), 4, 2).gameObject);
            Make.Sprite(Make.Object("DustinAfter", 12.8f, -9), 1.6f, 0.6f, false);
            GameObject sniffing = Make.Object("BalthazarSniffing", 14, -9);
            Make.Sprite(sniffing, 0.8f, 0.6f, false);
            Make.Add<Animator>(sniffing);
            GameObject music = Make.Object("MusicAndSounds", 0, 0);
            Make.Music(music, 0);
            Make.Add<AudioIntroScript>(music, a => a.fadeIn = true);
        }

        /// <summary>The kitchen: the gift shows once Dustin and his mother have played their animation.</summary>
        static void SecondIntro()
        {
            Make.Camera(0, 0);
            Make.Sprite(Make.Object("DustinAndMom", 0, -1), 3, 2).gameObject.AddComponent<Animator>();
            Make.Add<KitchenScript>(Make.Sprite(Make.Object("Kitchen", 0, 0), 18, 10, true, 0).gameObject);
        }

        static void FourthIntro()
        {
            Make.Camera(0, 0);
            Make.Add<LeavesScene>(Make.Sprite(Make.Object("Leaves", 0, 0), 18, 10).gameObject);
        }

        static void Sixth()
        {
            Make.Camera(0, 0);
            Make.Sprite(Make.Object("BalAndDus", 0, -2), 3, 2).gameObject.AddComponent<Animator>();
            GameObject table = Make.Object("FoodTable", 0, 5);
            table.transform.position = new Vector3(0, 5, -5);
            Make.Sprite(table, 4, 1);
            Make.Add<FoodTable>(table);
        }

        static void Eight()
        {
            GameObject cam = Make.Camera(0, 0);
            Make.Add<Twirl>(cam, t => t.angle = 0);
            Make.Add<DustinRoomScene>(cam);
            Make.Sprite(Make.Object("DustinRoom", 0, 0), 18, 10);
        }

        /// <summary>Buttons call MainMenuScript (NewGame, NewGameHard, ContinueGame) on the MainMenu object.</summary>
        static void MainMenu()
        {
            Make.Camera(0, 0);
            Make.Add<MainMenuScript>(Make.Object("MainMenu", 0, 0));
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            foreach (string label in new[] { "New game", "New game (hard)", "Continue" })
            {
                GameObject button = Make.Object(label, 0, 0, canvas.transform);
                Make.Add<Image>(button);
                Make.Add<Button>(button);
                Make.Text(button, label);
            }
        }
    }
}
