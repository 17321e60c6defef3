/*
 * Runs a scene from console commands. Main registers every scene builder and loads the named
 * scene, or FirstIntroScene if none is given. It then passes each line of standard input to Run
 * until input ends or the host reports a quit. Run either advances the host a number of frames
 * with keys held, or finds an object by name and shows it, sets its animation state or calls a
 * method. Show and Format turn each component into one printable line.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// dotnet run --project examples/Play -- [SceneName], then one command a line:
    /// "N [Key ...]" runs N frames holding those keys; "anim Object State"; "call Object Method"; "show Object".
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Register();
            Host.LoadScene(args.Length > 0 ? args[0] : "FirstIntroScene");
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null) Run(line);
            return 0;
        }

        public static void Run(string line)
        {
            // Splits on spaces and drops empty entries. A blank line, or one whose first word
            // starts with #, does nothing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            // A number first means frames, and every other word must name a KeyCode. One unknown
            // key rejects the whole line before any frame runs. For example, "30 RightArrow Space"
            // runs 30 frames holding both keys.
            if (int.TryParse(words[0], out int frames))
            {
                KeyCode[] keys = new KeyCode[words.Length - 1];
                for (int i = 1; i < words.Length; i++)
                    if (!Enum.TryParse(words[i], out keys[i - 1])) { Console.WriteLine("no key named " + words[i]); return; }
                Host.RunFrames(frames, keys);
                return;
            }
            GameObject g = words.Length > 1 ? GameObject.Find(words[1]) : null;
            // show needs two words, anim and call need three. Any other first word, or too few
            // words, prints the usage line; extra words are ignored.
            if (words.Length < 2 || (words[0] != "show" && words.Length < 3) || !(words[0] is "show" or "anim" or "call"))
                Console.WriteLine("commands: N [Key ...] | anim Object State | call Object Method | show Object");
            else if (g == null)
                Console.WriteLine("no object named " + words[1] + " in " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            else if (words[0] == "show")
                Show(g);
            else if (words[0] == "anim")
            {
                // anim is refused for objects without an Animator. For call, a result of 0 from
                // Host.Click is reported as no public method of that name.
                if (g.GetComponent<Animator>() == null) Console.WriteLine(g.name + " has no Animator");
                else Host.SetAnimatorState(g, words[2]);
            }
            else if (Host.Click(g, words[2]) == 0)
                Console.WriteLine(g.name + " has no public method " + words[2]);
        }

        /// <summary>Prints the object's world position, whether it is active, and its components' public values.</summary>
        public static void Show(GameObject g)
        {
            // The position is in world space; "active" means active in the hierarchy.
            Console.WriteLine(g.name + " at " + Format(g.transform.position) + (g.activeInHierarchy ? " active" : " inactive") + " in " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (Component c in g.GetComponents<Component>())
            {
                // Lists public instance fields and non-indexed properties, except one named
                // material, and skips members declared on UnityEngine.Object or Component
                // themselves. Each value is read through a delegate, only when the final Select
                // formats it.
                var values = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, f.DeclaringType, value: (Func<object>)(() => f.GetValue(c))))
                    .Concat(c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && p.Name != "material")
                        .Select(p => (p.Name, p.DeclaringType, value: (Func<object>)(() => p.GetValue(c)))))
                    .Where(m => m.DeclaringType != typeof(UnityEngine.Object) && m.DeclaringType != typeof(Component))
                    .Select(m => m.Name + "=" + Format(m.value()));
                Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(" ", values));
            }
        }

        /// <summary>
        /// Case order matters: float comes before the vector cases that use it, and string and
        /// IDictionary come before IEnumerable because both are enumerable. Floats use up to three
        /// decimals in invariant culture, so 3.171 prints as 3.171 and 2 prints as 2.
        /// </summary>
        static string Format(object v)
        {
            switch (v)
            {
                case null: return "null";
                case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
                case Vector2 p: return "(" + Format(p.x) + ", " + Format(p.y) + ")";
                case Vector3 p: return "(" + Format(p.x) + ", " + Format(p.y) + ", " + Format(p.z) + ")";
                case Quaternion q: return Format(q.eulerAngles);
                case Color c: return "RGBA(" + Format(c.r) + ", " + Format(c.g) + ", " + Format(c.b) + ", " + Format(c.a) + ")";
                case UnityEngine.Object o: return o == null ? "null" : o.name;
                case string s: return "\"" + s + "\"";
                case IDictionary d: return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Format(d[k]))) + "}";
                // Elements that are Unity objects, value types or strings are formatted; any other
                // element shows only its type name.
                case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(x => x is UnityEngine.Object || x is ValueType || x is string ? Format(x) : x.GetType().Name)) + "]";
                default: return v.ToString();
            }
        }
    }
}
