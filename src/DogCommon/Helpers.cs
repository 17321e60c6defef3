/*
 * Static utilities shared by scene scripts: sprite visibility and scrolling loops, sampling sprite
 * pixels at 2D raycast hits, sizing and timing dialogue text, and writing to a UI Text found by
 * the name Dialogue. Scrolling works in pairs: linearContinuousLoop creates a twin one sprite
 * width to the left, and linearLoopObject moves each sprite until it leaves the camera view, then
 * wraps it to the left edge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;

namespace DogCommon
{
    public static class Helpers
    {
        public static int CHARS_PER_ROW = 400;
        public static int CHARS_PER_COLUMN = 80;
        public static int LETTER_HEIGHT = 15;
        public static int LETTER_WIDTH = 14;

        public static string SPRITEPATH = "/Sprites/";

        /// <summary>
        /// Tests the sprite renderer's world bounds against the camera frustum. An object without a
        /// SpriteRenderer logs an error and counts as off screen.
        /// </summary>
        public static bool isOnScreen(Camera c, GameObject g)
        {
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(c);
            var rendr = g.GetComponent<SpriteRenderer>();
            if (rendr == null)
            {
                Debug.LogError(g.name + " has no visible sprite to check. ");
                return false;
            }

            if (GeometryUtility.TestPlanesAABB(planes, rendr.bounds))
            {
                return true;
            }
            else
            {

                return false;

            }
        }

        /// <summary>
        /// Returns true only on a frame where the object was wrapped instead of moved.
        /// </summary>
        public static bool linearLoopObject(Camera c, GameObject g, Vector3 v, float vscale = 0.001f)
        {
            if (isOnScreen(c, g))
            {
                g.transform.position += v * vscale;
                return false;
            }
            else
            {
                var screencoord = c.WorldToScreenPoint(g.transform.position);
                float yPos = screencoord.y;

                // The object is shifted left by half its width less 10 units so that it re-enters
                // from just past the edge. For example, a 30-unit wide sprite is shifted 10 units.
                float g1widthofsprite = g.GetComponent<SpriteRenderer>().bounds.size.x - 10;

                g1widthofsprite /= 2;

                g.transform.position = c.ScreenToWorldPoint(new Vector3(0, yPos, 10));
                g.transform.position += new Vector3(-g1widthofsprite, 0, 0);

                return true;
            }
        }

        public static bool linearContinuousLoop(Camera c, GameObject g, Vector3 v, float vscale = 0.001f)
        {
            // The twin is found by name, so only the first call creates it and later calls reuse
            // it.
            if (GameObject.Find(g.name + "_LOOP") == null)
            {
                var goLoop = GameObject.Instantiate(g);
                goLoop.name = g.name + "_LOOP";

                var rendr = g.GetComponent<SpriteRenderer>();

                var bounds = rendr.bounds;

                var width = bounds.size.x;

                // Offsetting the copy by one full width lays the two sprites edge to edge.
                goLoop.transform.position = goLoop.transform.position - new Vector3(width, 0, 0);
            }
            var g2 = GameObject.Find(g.name + "_LOOP");

            Helpers.linearLoopObject(c, g, v, vscale);
            Helpers.linearLoopObject(c, g2, v, vscale);

            return true;
        }

        public static List<GameObject> GetChildren(this GameObject go)
        {
            List<GameObject> children = new List<GameObject>();
            foreach (Transform child in go.transform) children.Add(child.gameObject);
            return children;
        }

        /// <summary>
        /// Sizes the box in pixels from the character count. Up to 109 characters the width is
        /// (length + 10) letters; longer text caps it at 120 letters. The height adds one double
        /// line per 120 characters. For example, 50 characters give a width of 60 * 14 = 840 and a
        /// height of 2 * 15 * 2 = 60.
        /// </summary>
        public static int[] calculateBoxForText(string text)
        {
            int[] boxsize = new int[2];

            var length = text.Length;

            if (length < 110)
            {
                boxsize[0] = (length + 10) * LETTER_WIDTH;
            }
            else
            {
                boxsize[0] = 120 * LETTER_WIDTH;
            }

            boxsize[1] = 2 * LETTER_HEIGHT * (2 + length / 120);

            return boxsize;
        }

        public static void DrawRect(Vector3 pos, Color color)
        {
        }

        /// <summary>
        /// Shifts the hit point so the sprite's bottom-left corner is zero, then scales it to
        /// texture pixels. For example, a hit at the center of a 2-unit wide sprite on a 256-pixel
        /// texture gives pxX = 1 * 256 / 2 = 128.
        /// </summary>
        public static Color raycastHitSpriteColor(RaycastHit2D r, GameObject g)
        {
            Vector2 pixelUV = new Vector2();
            Vector2 localPos = r.point - (Vector2)g.transform.position;
            var sprr = g.GetComponent<SpriteRenderer>();
            pixelUV.x = localPos.x + sprr.bounds.extents.x;
            pixelUV.y = localPos.y + sprr.bounds.extents.y;
            var tex = g.GetComponent<SpriteRenderer>().sprite.texture;
            int pxX = (int)(pixelUV.x * tex.width / (sprr.bounds.extents.x * 2));
            int pxY = (int)(pixelUV.y * tex.height / (sprr.bounds.extents.y * 2));
            return tex.GetPixel(pxX, pxY);
        }

        /// <summary>
        /// Splits text at each '*' into chunks, each keyed by its text with markers turned into
        /// spaces and valued by calculateTime. Because last is set to the marker's own index, every
        /// later chunk begins with the previous marker: 'ab*cd' yields 'ab ' and ' cd'. Two
        /// identical chunks make Dictionary.Add throw.
        /// </summary>
        internal static Dictionary<string, float> divideDialogue(string te, float optspeed = -1)
        {
            Dictionary<string, float> divided = new Dictionary<string, float>();
            int last = 0;
            for (int i = 0; i < te.Length; i++)
            {
                if (i == te.Length - 1 || te[i] == '*')
                {
                    divided.Add(te.Substring(last, (i - last + 1)).Replace('*', ' '), Helpers.calculateTime(te.Substring(last, i - last + 1), optspeed));
                    last = i;
                }
            }

            return divided;
        }

        /// <summary>
        /// The default of -1 means one time unit per character.
        /// </summary>
        private static float calculateTime(string te, float optspeed = -1)
        {
            int length = te.Length;

            if (optspeed == -1)
            {
                return length * 1.0f;
            }
            else
            {
                return length * optspeed;
            }
        }

        public static bool isPixelHitTransparent(RaycastHit2D r, GameObject g)
        {
            if (Helpers.raycastHitSpriteColor(r, g).a == 0)
            {
                return true;
            }

            return false;
        }

        public static Color ChangeColorAlpha(Color c, float howmuch)
        {
            var col = c;

            col.a += howmuch;

            return col;
        }

        /// <summary>
        /// Raises material alpha by t per call while alpha is below 1. At the default of 0.01, a
        /// fade from 0 takes about 100 calls.
        /// </summary>
        public static void FadeIn(SpriteRenderer r, float t = 0.01f)
        {
            if (r.material.color.a < 1)
            {
                r.material.color += new Color(0, 0, 0, t);
            }
        }

        public static void DisplayText(string msg)
        {
            var g = GameObject.Find("Dialogue");

            var txt = g.GetComponent<Text>();
            txt.text = msg;
        }

        public static void EraseText()
        {
            var g = GameObject.Find("Dialogue");

            var txt = g.GetComponent<Text>();

            txt.text = string.Empty;
            // Erasing also resets the color to white, so the next message does not inherit an
            // earlier color.
            Helpers.setColor(Color.white);
        }

        public static void setColor(Color c)
        {
            var g = GameObject.Find("Dialogue");
            var txt = g.GetComponent<Text>();
            txt.color = c;
        }

        /// <summary>
        /// Counts as done when layer 0 is in the state named idle, compared by short-name hash.
        /// </summary>
        public static bool isAnimationDone(GameObject g)
        {
            Animator anim = g.GetComponent<Animator>();

            if (anim.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("idle"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        internal static Vector3 GetMouseWorldCoordinates()
        {
            var screenSpaceCoordinates = Input.mousePosition;
            // Screen z is the distance to the z = 0 plane, taken from the object named MainCamera;
            // the conversion itself goes through Camera.main.
            screenSpaceCoordinates.z = -GameObject.Find("MainCamera").transform.position.z;
            screenSpaceCoordinates = Camera.main.ScreenToWorldPoint(screenSpaceCoordinates);
            return screenSpaceCoordinates;
        }

        internal static string divideLore(string lore)
        {
            return lore.Replace("**", "\n");
        }
    }
}
