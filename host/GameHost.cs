/*
 * Drives the engine from text commands. The constructor resets EngineLoop, hands it the data
 * folder, the prefab table and the scene builder, and routes log messages to the output. Boot
 * loads the first scene and runs a second of frames, Execute then turns each line into simulated
 * input through InputSim and advances EngineLoop, and Quit unhooks the log and resets the loop.
 * Objects are found by name or path among the live active objects, and "tree" prints the active
 * hierarchy with what each component shows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    // Does Unity's part and no more: the scene and prefab tables, the player loop, and the commands
    // tap NAME, drag NAME X Y [HOLD], swipe X1 Y1 X2 Y2 [HOLD], pinch X Y FROM TO, wait SECONDS, back, tree [NAME], quit.
    // HOLD is seconds that the pointer stays down at the end point before it lets go.
    public class GameHost
    {
        public const string FirstScene = "Boot";
        /// <summary>
        /// Number of intermediate moves in drag, swipe and pinch; each move gets one frame.
        /// </summary>
        private const int DragSteps = 8;
        private readonly TextWriter m_Out;

        public GameHost(string dataPath, TextWriter output)
        {
            m_Out = output;
            EngineLoop.Reset();
            Directory.CreateDirectory(dataPath);
            EngineLoop.DataPath = dataPath;
            EngineLoop.PrefabTable = Tables.Prefab;
            EngineLoop.SceneBuilder = Tables.BuildScene;
            // Quit removes this handler; left attached, an old host would keep writing to its
            // output.
            Application.logMessageReceived += OnLog;
        }

        public void Boot()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(FirstScene);
            // A second of frames lets the first scene start before any command runs.
            EngineLoop.Run(1f);
        }

        public void Quit()
        {
            Application.logMessageReceived -= OnLog;
            EngineLoop.Reset();
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            // Plain logs print as they are; other types get a prefix, as in "Warning: text".
            m_Out.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
        }

        // Runs one command line; false on quit.
        public bool Execute(string line)
        {
            // Null separators split on any whitespace, and empty entries are dropped, so "tap
            // Start" gives two parts.
            string[] parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without being echoed.
            if (parts.Length == 0 || parts[0].StartsWith("#"))
                return true;
            m_Out.WriteLine("> " + line.Trim());
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "wait":
                    EngineLoop.Run(Num(parts[1]));
                    break;
                case "tap":
                    WithObject(parts, 1, go => Tap(ScreenOf(go)));
                    break;
                case "drag":
                    // The drag starts at the named object's screen centre and ends at X Y; a fifth
                    // part, if given, is the hold.
                    WithObject(parts, 1, go => Swipe(ScreenOf(go), new Vector2(Num(parts[2]), Num(parts[3])), parts.Length > 4 ? Num(parts[4]) : 0f));
                    break;
                case "swipe":
                    Swipe(new Vector2(Num(parts[1]), Num(parts[2])), new Vector2(Num(parts[3]), Num(parts[4])), parts.Length > 5 ? Num(parts[5]) : 0f);
                    break;
                case "pinch":
                    Pinch(new Vector2(Num(parts[1]), Num(parts[2])), Num(parts[3]), Num(parts[4]));
                    break;
                case "back":
                    // Back is an Escape key press followed by half a second of frames.
                    InputSim.PressKey(KeyCode.Escape);
                    EngineLoop.Run(0.5f);
                    break;
                case "tree":
                    if (parts.Length > 1)
                        WithObject(parts, 1, go => Print(go.transform, 0));
                    else
                        foreach (GameObject root in Roots())
                            Print(root.transform, 0);
                    break;
                default:
                    m_Out.WriteLine("unknown command: " + parts[0]);
                    break;
            }
            return true;
        }

        private static float Num(string s)
        {
            // The invariant culture keeps "0.5" meaning one half on every machine; text that is
            // not a number throws FormatException.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private void WithObject(string[] parts, int index, Action<GameObject> action)
        {
            // With no name given, the empty string is looked up.
            string name = parts.Length > index ? parts[index] : "";
            GameObject go = Find(name);
            if (go == null)
                m_Out.WriteLine("not found: " + name);
            else
                action(go);
        }

        // A name or a path ending ("Canvas/Start"); the most recently made active match wins, so a popup
        // comes before the scene under it.
        public static GameObject Find(string name)
        {
            GameObject found = null;
            // Each later match replaces the earlier one, so the last match in AllGameObjects order
            // is returned.
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (go == null || !go.activeInHierarchy)
                    continue;
                // There are three ways to match: the exact name, a path ending (tried only when
                // the query holds a slash), or the full path. For example, "Canvas/Start" matches
                // "Camera_UI/Canvas/Start" because that path ends with "/Canvas/Start".
                if (go.name == name || (name.Contains("/") && PathOf(go.transform).EndsWith("/" + name)) || PathOf(go.transform) == name)
                    found = go;
            }
            return found;
        }

        private static string PathOf(Transform t)
        {
            // Joins the names from the root down to t with slashes.
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        private static IEnumerable<GameObject> Roots()
        {
            // ToList takes a copy of the roots before printing walks them.
            return EngineLoop.AllGameObjects.Where(go => go != null && go.transform.parent == null && go.activeInHierarchy).ToList();
        }

        private static Vector2 ScreenOf(GameObject go)
        {
            return EventSystem.ScreenCenterOf(go);
        }

        public static void Tap(Vector2 p)
        {
            // The press gets a frame of its own before the release, then half a second of frames
            // lets reactions play out.
            InputSim.Down(p);
            EngineLoop.Step();
            InputSim.Up(p);
            EngineLoop.Run(0.5f);
        }

        public static void Swipe(Vector2 from, Vector2 to, float hold = 0f)
        {
            InputSim.Down(from);
            EngineLoop.Step();
            // i / DragSteps runs from 1/8 to 8/8, so the last move lands exactly on the end point;
            // from (0,0) to (80,0) the moves go 10, 20, … 80.
            for (int i = 1; i <= DragSteps; i++)
            {
                InputSim.Move(Vector2.Lerp(from, to, (float)i / DragSteps));
                EngineLoop.Step();
            }
            EngineLoop.Run(hold);
            InputSim.Up(to);
            EngineLoop.Run(0.5f);
        }

        // Two fingers side by side around the point, their gap going from one spread to the other.
        public static void Pinch(Vector2 at, float from, float to)
        {
            // half is half the gap. A pinch at (100,100) from 50 to 150 starts its fingers at x 75
            // and 125 and ends them at x 25 and 175.
            Vector2 half = new Vector2(from / 2, 0);
            InputSim.Down(at - half);
            InputSim.Second(TouchPhase.Began, at + half);
            EngineLoop.Step();
            for (int i = 1; i <= DragSteps; i++)
            {
                half.x = Mathf.Lerp(from, to, (float)i / DragSteps) / 2;
                InputSim.Move(at - half);
                InputSim.Second(TouchPhase.Moved, at + half);
                EngineLoop.Step();
            }
            // Both fingers lift where the last step left them.
            InputSim.Up(at - half);
            InputSim.Second(TouchPhase.Ended, at + half);
            EngineLoop.Run(0.5f);
        }

        private void Print(Transform t, int depth)
        {
            // Inactive objects are skipped together with all their children.
            if (!t.gameObject.activeInHierarchy)
                return;
            var sb = new StringBuilder();
            // Each level indents by two spaces. A zero scale is flagged because such an object is
            // active yet draws nothing.
            sb.Append(' ', depth * 2).Append(t.name).Append(t.localScale == Vector3.zero ? " (scale 0)" : "");
            var parts = new List<string>();
            foreach (Component c in t.GetComponents<Component>())
            {
                // Missing components, which compare equal to null, are skipped, and so is
                // Transform, since every object has one.
                if (c == null || c is Transform)
                    continue;
                string shows = Shows(c);
                parts.Add(shows == null ? c.GetType().Name : c.GetType().Name + "(" + shows + ")");
            }
            if (parts.Count > 0)
                sb.Append(" [").Append(string.Join(", ", parts)).Append(']');
            m_Out.WriteLine(sb.ToString());
            for (int i = 0; i < t.childCount; i++)
                Print(t.GetChild(i), depth + 1);
        }

        // What a player would see of a component.
        private static string Shows(Component c)
        {
            switch (c)
            {
                case Text text:
                    return "\"" + text.text + "\"";
                case Image image:
                    // The fill is shown when the image is of the filled type or not full, with up
                    // to two decimals, so 0.5 prints " fill 0.5".
                    string fill = image.type == Image.Type.Filled || image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "";
                    return (image.sprite != null ? image.sprite.name : "none") + Col(image.color) + fill;
                case RawImage raw:
                    return (raw.texture != null ? raw.texture.name : "none") + Col(raw.color);
                case SkinnedMeshRenderer skinned:
                    // MaterialOf may return null, and concatenating null gives the empty string;
                    // with no material and no shapes the component is printed bare.
                    string look = MaterialOf(skinned) + Shapes(skinned);
                    return look.Length > 0 ? look : null;
                case Renderer renderer:
                    return MaterialOf(renderer);
                case Animator animator:
                    return animator.runtimeAnimatorController != null ? animator.runtimeAnimatorController.name : null;
                default:
                    return null;
            }
        }

        // The blend shapes that are not zero, as index=weight.
        private static string Shapes(SkinnedMeshRenderer r)
        {
            var set = new List<string>();
            // The mesh is checked on each pass, so a renderer with no mesh gives "".
            for (int i = 0; r.sharedMesh != null && i < r.sharedMesh.blendShapeCount; i++)
                if (r.GetBlendShapeWeight(i) != 0)
                    set.Add(i + "=" + r.GetBlendShapeWeight(i).ToString(CultureInfo.InvariantCulture));
            // For example, weights 100 at index 3 and 50 at index 7 give " shapes 3=100 7=50".
            return set.Count > 0 ? " shapes " + string.Join(" ", set) : "";
        }

        private static string MaterialOf(Renderer r)
        {
            Material m = r.sharedMaterial;
            if (m == null)
                return null;
            // Input_Selection is shown only for a procedural material whose value is not zero.
            string fabric = m is ProceduralMaterial p && p.GetProceduralFloat("Input_Selection") != 0 ? " Input_Selection=" + p.GetProceduralFloat("Input_Selection") : "";
            Color dye = m.GetColor("_Discolor");
            // _Discolor is added only when its alpha is above zero.
            return m.name + (m.mainTexture != null ? " " + m.mainTexture.name : "") + Col(m.color) + fabric + (dye.a > 0 ? " _Discolor" + Rgba(dye) : "");
        }

        private static string Col(Color c)
        {
            // White is left out, so an untinted look adds nothing.
            return c == Color.white ? "" : Rgba(c);
        }

        private static string Rgba(Color c)
        {
            // Up to two decimals per channel, so (1, 0.5, 0, 1) prints " rgba(1,0.5,0,1)".
            return string.Format(CultureInfo.InvariantCulture, " rgba({0:0.##},{1:0.##},{2:0.##},{3:0.##})", c.r, c.g, c.b, c.a);
        }
    }
}
