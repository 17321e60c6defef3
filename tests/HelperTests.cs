/*
 * Tests the shared helper routines, the generated UI pieces, the scene decorations, the camera
 * image effects and the menu button. Each test that needs a scene loads it through Game.Load,
 * builds any extra objects with Make, steps frames through Host and reads the results straight
 * from components. Two private helpers capture console output and read an image effect's
 * non-public material by reflection. Scene and static state last between tests, so the static
 * BaseUI field is cleared by hand before the test that checks it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DogCommon;
using Play;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>The DogCommon helpers, the decorations, the image effects and the Patreon button.</summary>
    public class HelperTests
    {
        /// <summary>
        /// Builds a named object at (x, y) with a sprite of the given world size, so the screen and
        /// loop helpers have bounds to measure.
        /// </summary>
        static GameObject Blank(string name, float x, float y, float width, float height)
        {
            GameObject g = Make.Object(name, x, y);
            Make.Sprite(g, width, height);
            return g;
        }

        /// <summary>
        /// Swaps the standard output or error writer for a StringWriter. The finally block puts the
        /// old writer back even when run throws, so a failed assertion cannot leave later tests
        /// writing into this buffer.
        /// </summary>
        static string Captured(Action run, bool error)
        {
            TextWriter old = error ? Console.Error : Console.Out;
            StringWriter w = new StringWriter();
            if (error) Console.SetError(w); else Console.SetOut(w);
            try { run(); } finally { if (error) Console.SetError(old); else Console.SetOut(old); }
            return w.ToString();
        }

        /// <summary>
        /// The material property of ImageEffectBase is non-public, so reflection is the only way to
        /// read the values the effects hand to the shader.
        /// </summary>
        static Material Mat(ImageEffectBase e) => (Material)typeof(ImageEffectBase).GetProperty("material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e);

        [Fact]
        public void LoopedSpritesMoveWhileOnScreenAndWrapToTheLeftEdge()
        {
            Load("MainMenu");
            Camera cam = Camera.main;
            GameObject s = Blank("S", 9.8f, 2, 2, 1);
            Assert.True(Helpers.isOnScreen(cam, s));
            GameObject none = Make.Object("NoSprite", 0, 0);
            // An object without a sprite is reported on standard error and treated as off screen
            // rather than throwing.
            Assert.Contains("NoSprite has no visible sprite", Captured(() => Assert.False(Helpers.isOnScreen(cam, none)), true));

            s.transform.position = new Vector3(0, 2, 0);
            // With speed 100 the object only moves from x 0 to 0.1 and stays on screen, so the
            // call reports that no wrap happened.
            Assert.False(Helpers.linearLoopObject(cam, s, new Vector3(100, 0, 0)));
            Assert.Equal(0.1f, s.transform.position.x, 4);
            s.transform.position = new Vector3(12, 2, 0);
            // Starting at x 12, the object is off the right side, so it wraps and the call returns
            // true.
            Assert.True(Helpers.linearLoopObject(cam, s, new Vector3(1, 0, 0)));
            // The expected x is the world x of the screen's left edge minus (2 - 10) / 2, which is
            // the left edge plus 4; y is left unchanged.
            Assert.Equal(cam.ScreenToWorldPoint(Vector3.zero).x - (2 - 10) / 2f, s.transform.position.x, 3);
            Assert.Equal(2, s.transform.position.y, 4);

            GameObject c = Blank("C", 0, 1, 3, 1);
            // The second call must reuse the first call's C_LOOP copy. The Single check below
            // proves that no second copy is made.
            Helpers.linearContinuousLoop(cam, c, new Vector3(1000, 0, 0));
            Helpers.linearContinuousLoop(cam, c, new Vector3(100, 0, 0), 0.01f);
            Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "C_LOOP");
            Assert.Equal(2, c.transform.position.x, 4);
            // The copy trails the original by exactly its sprite width: 2 - 3 = -1.
            Assert.Equal(-1, Find("C_LOOP").transform.position.x, 4);
        }

        [Fact]
        public void DialogueTextIsShownColouredAndErasedBackToWhite()
        {
            Load("GameplayScene");
            Text dialogue = Get<Text>("Dialogue");
            Helpers.DisplayText("Woof");
            Helpers.setColor(new Color(1, 0, 0));
            Assert.Equal("Woof", dialogue.text);
            Assert.Equal(new Color(1, 0, 0), dialogue.color);
            // Erasing also resets the colour that setColor left on the shared Dialogue text.
            Helpers.EraseText();
            Assert.Equal("", dialogue.text);
            Assert.Equal(Color.white, dialogue.color);
        }

        [Fact]
        public void TextIsMeasuredAndSplitIntoTimedChunks()
        {
            // Fifty characters fit a box of 840 by 60, and 250 characters double both sides to
            // 1680 by 120.
            Assert.Equal(new[] { 840, 60 }, Helpers.calculateBoxForText(new string('a', 50)));
            Assert.Equal(new[] { 1680, 120 }, Helpers.calculateBoxForText(new string('a', 250)));
            // Each '*' splits the text and leaves a space on each inner side. Each duration is the
            // chunk length, so "Hello " gives 6 and " Dog " gives 5.
            var chunks = Helpers.divideDialogue("Hello*Dog*Woof");
            Assert.Equal(new[] { "Hello ", " Dog ", " Woof" }, chunks.Keys);
            Assert.Equal(new[] { 6f, 5, 5 }, chunks.Values);
            // With factor 0.5, "Hi " and " yo" each have 3 characters, so each gets 3 × 0.5 = 1.5.
            Assert.Equal(new[] { 1.5f, 1.5f }, Helpers.divideDialogue("Hi*yo", 0.5f).Values);
            Assert.Equal("a\nb", Helpers.divideLore("a**b"));
            // The alpha is added, not clamped: 0.5 + 0.7 gives 1.2.
            Assert.Equal(1.2f, Helpers.ChangeColorAlpha(new Color(1, 0, 0, 0.5f), 0.7f).a, 5);
        }

        [Fact]
        public void SceneHelpersReadSpritesAnimatorsAndTheMouse()
        {
            Load("MainMenu");
            SpriteRenderer r = Blank("Fading", 0, 0, 1, 1).GetComponent<SpriteRenderer>();
            r.material.color = new Color(1, 1, 1, 0.5f);
            // FadeIn adds 0.25 to 0.5 to give 0.75, and an alpha already at 1 stays at 1.
            Helpers.FadeIn(r, 0.25f);
            Assert.Equal(0.75f, r.material.color.a);
            r.material.color = new Color(1, 1, 1, 1);
            Helpers.FadeIn(r, 0.25f);
            Assert.Equal(1, r.material.color.a);

            GameObject dog = Make.Object("Dog", 0, 0);
            Make.Add<Animator>(dog).Play("run");
            Assert.False(Helpers.isAnimationDone(dog));
            // The animation counts as done once the animator reports the idle state and not while
            // it is still in run.
            Host.SetAnimatorState(dog, "idle");
            Assert.True(Helpers.isAnimationDone(dog));
            Make.Object("Tail", 0, 0, dog.transform);
            Make.Object("Ear", 0, 0, dog.transform);
            // Children come back in the order they were parented.
            Assert.Equal(new[] { "Tail", "Ear" }, dog.GetChildren().Select(g => g.name));

            // The mouse at pixel (1366, 768) is expected at world y 5, and at x scaled by the 1366
            // / 768 aspect ratio.
            Host.SetMousePosition(new Vector3(1366, 768, 0));
            Assert.True(new Vector3(5 * 1366 / 768f, 5, 0) == Helpers.GetMouseWorldCoordinates());

            Texture2D tex = new Texture2D(4, 4);
            tex.SetPixel(0, 0, new Color(1, 0, 0, 0));
            GameObject t = Make.Object("Target", 2, 1);
            // A 4×4 texture at 4 pixels per unit and centred on (2, 1) covers x 1.5 to 2.5 and y
            // 0.5 to 1.5. So the ray at (1.6, 0.6) lands on pixel (0, 0), which was set to
            // transparent red.
            Make.Add<SpriteRenderer>(t, s => s.sprite = UnityEngine.Sprite.Create(tex, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 4));
            Make.Box(t, 1, 1);
            RaycastHit2D corner = Physics2D.RaycastAll(new Vector2(1.6f, 0.6f), Vector2.zero)[0];
            Assert.Equal(new Color(1, 0, 0, 0), Helpers.raycastHitSpriteColor(corner, t));
            Assert.True(Helpers.isPixelHitTransparent(corner, t));
            // The ray at (2.4, 1.4) lands on the opposite corner pixel, which was never set, and
            // the test expects it to count as not transparent.
            Assert.False(Helpers.isPixelHitTransparent(Physics2D.RaycastAll(new Vector2(2.4f, 1.4f), Vector2.zero)[0], t));
        }

        [Fact]
        public void BaseUIGeneratesFramedBackgroundsAndTextOnceStarted()
        {
            // BaseUI.f is static and survives earlier tests, so it is cleared to prove that text
            // setup fails before the level has run a frame.
            BaseUI.f = null;
            Load("GameplayScene");
            Assert.Throws<NullReferenceException>(() => BaseUI.initializeTextComponent(new GameObject("Early")));
            Run(1);
            GameObject late = new GameObject("Late");
            BaseUI.initializeTextComponent(late);
            Assert.Equal(20, late.GetComponent<Text>().fontSize);
            Assert.Equal(new Vector2(2, -2), late.GetComponent<Outline>().effectDistance);

            BaseUI ui = Get<BaseUI>("UI");
            // Backgrounds are parented to UICanvas and filled with half-transparent black, checked
            // here at the centre pixel (20, 10).
            GameObject bg = ui.generateBackground(40, 20);
            Assert.Equal("UICanvas", bg.transform.parent.name);
            Assert.Equal(new Color(0, 0, 0, 0.5f), bg.GetComponent<SpriteRenderer>().sprite.texture.GetPixel(20, 10));
            GameObject given = new GameObject("Given", typeof(RectTransform), typeof(SpriteRenderer));
            // A given object is resized to 30 by 10 and drawn at sorting order 250 instead of
            // getting a new object.
            ui.generateBackground(30, 10, given);
            Assert.Equal(new Vector2(30, 10), given.GetComponent<RectTransform>().sizeDelta);
            Assert.Equal(250, given.GetComponent<SpriteRenderer>().sortingOrder);

            GameObject framed = new GameObject("Framed", typeof(RectTransform), typeof(SpriteRenderer));
            ui.generateBackgroundWithBorder(20, 12, framed);
            Texture2D tex = framed.GetComponent<SpriteRenderer>().sprite.texture;
            // Along the middle row and column, the opaque frame is 4 pixels thick on each side and
            // the inside is not fully opaque.
            Assert.Equal("####............####", new string(Enumerable.Range(0, 20).Select(x => tex.GetPixel(x, 6).a == 1 ? '#' : '.').ToArray()));
            Assert.Equal("####....####", new string(Enumerable.Range(0, 12).Select(y => tex.GetPixel(10, y).a == 1 ? '#' : '.').ToArray()));

            // Text objects go under Canvas, not UICanvas. Their texture is white near the right
            // edge at x 29 and black near the left edge at x 1.
            GameObject text = ui.generateText(30, 10);
            tex = text.GetComponent<SpriteRenderer>().sprite.texture;
            Assert.Equal("Canvas", text.transform.parent.name);
            Assert.Equal(Color.white, tex.GetPixel(29, 5));
            Assert.Equal(Color.black, tex.GetPixel(1, 5));
            Assert.Equal("Icons", ui.generateEffectIcons().name);

            // A small x such as 0.05 gets 31.7 added, and a large x such as 0.95 gets 31.7
            // subtracted.
            RectTransform left = new GameObject("Left", typeof(RectTransform)).GetComponent<RectTransform>();
            left.sizeDelta = new Vector2(200, 50);
            left.localPosition = new Vector3(0.05f, 7, 0);
            BaseUI.makeVisible(left.gameObject);
            Assert.Equal(0.05f + 31.7f, left.localPosition.x, 3);
            left.localPosition = new Vector3(0.95f, 7, 0);
            BaseUI.makeVisible(left.gameObject);
            Assert.Equal(0.95f - 31.7f, left.localPosition.x, 3);

            Run(10);
            // The scale swings between 0.8 and 1.2 at three times the game time, and the green
            // channel follows |sin(10t)|.
            float swing = 1 + Mathf.Sin(Time.time * 3) / 5;
            ui.pulsateTextElement(late);
            Assert.Equal(new Vector3(swing, swing, 1), late.transform.localScale);
            Assert.Equal(Mathf.Abs(Mathf.Sin(Time.time * 10)), late.GetComponent<Text>().color.g);
            // Scale and colour are reset so the check can show that the colourless pulse leaves
            // the black colour alone.
            late.transform.localScale = Vector3.one;
            late.GetComponent<Text>().color = Color.black;
            ui.pulsateTextElementWithoutColor(late);
            Assert.Equal(new Vector3(swing, swing, 1), late.transform.localScale);
            Assert.Equal(Color.black, late.GetComponent<Text>().color);
        }

        [Fact]
        public void AttributeMapsSaveAndLoadKeyValueLines()
        {
            Attributable a = new Attributable();
            a.set("hp", 3);
            // Setting an existing key overwrites it, so hp saves once with 4.
            a.set("hp", 4);
            a.set("speed", 2.5f);
            // A key that was never set reads as 0 rather than throwing.
            Assert.Equal(0, a.get("missing"));
            // Save writes one "[key:value]" line per key in the order the keys were first set.
            Assert.Equal("[hp:4]\n[speed:2.5]\n", a.save());
            AttributableScript s = new GameObject("Mob").AddComponent<AttributableScript>();
            // The component version reads the same format, and lines it adds merge with the saved
            // ones. A negative value round-trips back into the plain map.
            s.load(a.save() + "[luck:-1]\n");
            Assert.Equal(new[] { 4f, 2.5f, -1 }, new[] { s.get("hp"), s.get("speed"), s.get("luck") });
            a.load(s.save());
            Assert.Equal(-1, a.get("luck"));
            // An entry with no ':' has no value part, so both versions throw
            // IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => a.load("[hp]"));
            Assert.Throws<IndexOutOfRangeException>(() => s.load("[hp]"));
        }

        [Fact]
        public void DecorationsSwayFloatTurnAndFlicker()
        {
            Load("FirstIntroScene");
            Run(10);
            CloudScript cloud = Get<CloudScript>("Cloud1");
            // The cloud sways on x at its own direction rate and bobs around y 7. Its tilt settles
            // at 1 degree, shown as 359 when the direction is negative.
            Assert.True(new Vector3(Mathf.Sin(Time.time * cloud.direction) * 0.1f, 7 + Mathf.Cos(Time.time) * 0.1f, 0) == cloud.transform.position);
            Assert.Equal(cloud.direction > 0 ? 1 : 359, cloud.transform.eulerAngles.z, 2);

            Load("GameplayScene");
            Run(25);
            // The floating bone circles (10, 9) with radii 0.5 and 0.3. After 25 frames the star
            // has turned 25 × 100 × sin(0.02) degrees.
            float t = Time.time;
            Assert.True(new Vector3(10 + 0.5f * Mathf.Sin(t), 9 + 0.3f * Mathf.Cos(t), 0) == Find("FloatingBone").transform.position);
            Assert.Equal(25 * 100 * Mathf.Sin(0.02f), Find("SpinningStar").transform.eulerAngles.z, 2);
            Light lamp = Get<Light>("Lamp");
            // The lamp's intensity, range and z all follow one sine offset by 0.3, around 1, 5 and
            // 0.
            float sway = Mathf.Sin(t + 0.3f);
            Assert.Equal(1 + sway, lamp.intensity, 4);
            Assert.Equal(5 + sway, lamp.range, 4);
            Assert.Equal(sway, lamp.transform.position.z, 4);
        }

        [Fact]
        public void DistortionEffectsHandTheirValuesToTheRenderer()
        {
            Load("MainMenu");
            // The vortex settings reach the shader on the next frame as _Angle and a packed
            // centre-then-radius _CenterRadius vector.
            Vortex v = Make.Add<Vortex>(Find("MainCamera"), e => { e.angle = 30; e.center = new Vector2(0.25f, 0.75f); e.radius = new Vector2(0.1f, 0.2f); });
            Run(1);
            Assert.Equal(30, Mat(v).GetFloat("_Angle"));
            Assert.Equal(new Vector4(0.25f, 0.75f, 0.1f, 0.2f), Mat(v).GetVector("_CenterRadius"));

            // By frame 100 of EightScene the twirl angle and the shader's _Angle both read 25.
            Load("EightScene");
            Run(100);
            Twirl twirl = Get<Twirl>("MainCamera");
            Assert.Equal(25, twirl.angle);
            Assert.Equal(25, Mat(twirl).GetFloat("_Angle"));
        }

        [Fact]
        public void PatreonButtonOpensItsAddress()
        {
            Load("GameplayScene");
            // The click is seen only through the OpenURL line written to standard output, checked
            // by its address prefix.
            Assert.Contains("OpenURL: https://www.patreon.com/", Captured(() => Host.Click(Find("PatreonButton"), "ButtonClicked"), false));
        }
    }
}
