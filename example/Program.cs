// The start: does Unity's part for the Expedition scene. It builds the scene, then reads commands
// from standard input, turns them into clicks, taps and keys, runs frames for a fixed game time
// after each and prints the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BeastBreaker.Expedition;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BeastBreaker.Example
{
    public static class Program
    {
        /// <summary>
        /// Game seconds run after each input command; wait runs its own amount, and show runs none.
        /// </summary>
        const float secondsPerCommand = 1f;
        const string help = "Commands: click <label>, tap <x> <y> <z>, key <KeyCode>, type <text>, wait <seconds>, show, quit";

        public static void Main(string[] args)
        {
            // With --seed N, runs repeat exactly; without it the tick count seeds them. A --seed
            // with nothing after it throws IndexOutOfRangeException.
            var seedAt = Array.IndexOf(args, "--seed");
            Build(seedAt >= 0 ? int.Parse(args[seedAt + 1]) : Environment.TickCount);
            Console.WriteLine(help);
            Console.WriteLine(Screen());
            // Ends at the end of input, where ReadLine gives null, or at a line reading quit.
            for (var line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
                Console.WriteLine(Run(line));
        }

        public static void Build(int seed)
        {
            UnityEngine.Random.InitState(seed);
            ExpeditionScene.Build();
            PlayerLoop.RunFrame();
        }

        // Runs one command and returns the screen after it.
        public static string Run(string line)
        {
            // Splits at the first space only: "click New Game" gives the verb click and the
            // argument "New Game".
            var words = line.Trim().Split(' ', 2);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            Action input;
            switch (words[0])
            {
                // Labels drawn by GUI.Button in the last frame are tried before uGUI buttons.
                case "click" when GUI.buttons.Contains(argument):
                    input = () => GUI.Click(argument);
                    break;
                case "click":
                    // Matches an interactable button whose first text equals the argument: its own
                    // text, or else the first child text found depth first. If several match, the
                    // last one found wins.
                    var button = UnityEngine.Object.FindObjectsOfType<Button>()
                        .LastOrDefault(b => b.interactable && Texts(b.transform).FirstOrDefault()?.text == argument);
                    if (button == null)
                        return $"No button '{argument}' to click.";
                    // Bound now, but invoked inside the next frame like the other inputs.
                    input = button.onClick.Invoke;
                    break;
                case "tap":
                    var c = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
                    var view = RegionViewController.I.view;
                    // Region coordinates go to the view's local space, then to world space. The
                    // screen point is taken when the input runs, using the camera as it is at that
                    // moment.
                    var world = view.transform.TransformPoint(view.CoordsToWorld(new Vector3(c[0], c[1], c[2])));
                    input = () => Input.Click(RegionViewController.I.regionCamera.WorldToScreenPoint(world));
                    break;
                case "key" when Enum.TryParse<KeyCode>(argument, out var key):
                    input = () => Input.Press(key);
                    break;
                // Sets the last input field's text in one step; with no field present, the help
                // prints.
                case "type" when UnityEngine.Object.FindObjectsOfType<TMP_InputField>().LastOrDefault() is TMP_InputField field:
                    input = () => field.text = argument;
                    break;
                case "wait":
                    PlayerLoop.Run(float.Parse(argument));
                    return Screen();
                case "show":
                    return Screen();
                default:
                    return help;
            }
            // The input holds for this frame only; then secondsPerCommand of game time runs before
            // the screen is read.
            PlayerLoop.RunFrame(input);
            PlayerLoop.Run(secondsPerCommand);
            return Screen();
        }

        // Every active text in the order of the scene, the avatar's cell, the map a line a cell, and
        // after a transition the data handed on.
        public static string Screen()
        {
            // Header, e.g. "== Expedition: 1280x720, vSync 1 ==" when windowed.
            var lines = new List<string>
            {
                $"== {SceneManager.GetActiveScene().name}: {UnityEngine.Screen.width}x{UnityEngine.Screen.height}" +
                $"{(UnityEngine.Screen.fullScreen ? " full screen" : "")}, vSync {QualitySettings.vSyncCount} =="
            };
            lines.AddRange(GUI.buttons.Select(label => $"[{label}]"));
            foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            {
                // A text whose parent has a Button prints as that button, even when empty. Other
                // texts print only when non-empty, and input fields end with _ as a caret.
                if (behaviour is TMP_Text text && text.transform.parent?.GetComponent<Button>() is Button button)
                    lines.Add(ButtonLine(button, text.text));
                else if (behaviour is TMP_Text label && label.text != "")
                    lines.Add($"{Name(label)}: {label.text}");
                else if (behaviour is TMP_InputField field)
                    lines.Add($"{Name(field)}: {field.text}_");
            }

            // RegionViewController.I may be null, which ?. allows; the map prints only while the
            // Expedition scene is active.
            var region = RegionViewController.I?.region;
            if (region != null && SceneManager.GetActiveScene().name == "Expedition")
            {
                lines.Add("Avatar: " + Coords(RegionViewController.I.avatarCoords));
                lines.Add("Map:");
                foreach (var cell in UnityEngine.Object.FindObjectsOfType<RegionCellView>())
                    lines.Add("  " + CellLine(cell));
            }
            // In the duel scene, each handed-on object is listed by its type name and Format.
            if (SceneManager.GetActiveScene().name == "BeastsVisionDuel")
                lines.AddRange(SceneTransitioner.I.sceneData.data.Select(d => $"Handed on: {d.GetType().Name} {Format(d)}"));
            return string.Join(Environment.NewLine, lines);
        }

        static string ButtonLine(Button button, string text)
        {
            // An active direct child named Strikethrough marks the label as crossed out, printed
            // as ~~text~~.
            var struck = Children(button.transform).Any(c => c.name == "Strikethrough" && c.gameObject.activeSelf);
            return $"[{(struck ? $"~~{text}~~" : text)}]{(button.interactable ? "" : " (can't click)")}";
        }

        static string CellLine(RegionCellView view)
        {
            var line = Coords(view.cell.coords);
            if (view.unexplored.activeSelf)
                return line + " unexplored";
            line += view.fogOfWar.activeSelf ? " fog" : " visible";
            // The first child of objectView that has a RegionObject names what the cell shows.
            var shown = Children(view.objectView.transform).Select(c => c.GetComponent<RegionObject>()).FirstOrDefault(o => o != null);
            if (shown != null)
                line += " " + shown.displayName;
            // Each cell view needs a direct child named Decor, or First throws
            // InvalidOperationException.
            var decor = Children(view.transform).First(c => c.name == "Decor").GetComponent<SpriteRenderer>();
            return line + "; decor " + (decor.sprite == null ? "none" : decor.sprite.name + (decor.flipX ? " flipped" : ""));
        }

        /// <summary>
        /// Casts truncate toward zero: (1.9, -0.5, 2) prints (1, 0, 2).
        /// </summary>
        static string Coords(Vector3 c) => $"({(int)c.x}, {(int)c.y}, {(int)c.z})";

        static string Name(Component component) => component.name.Replace("(Clone)", "");

        static IEnumerable<Transform> Children(Transform transform) =>
            Enumerable.Range(0, transform.childCount).Select(transform.GetChild);

        /// <summary>
        /// The transform's own text comes first, then each child's, depth first; children without a
        /// text are dropped.
        /// </summary>
        static IEnumerable<TMP_Text> Texts(Transform transform) =>
            Children(transform).SelectMany(Texts).Prepend(transform.GetComponent<TMP_Text>()).Where(t => t != null);

        // Public fields, named things by name, lists in brackets, values as they print themselves.
        static string Format(object value)
        {
            // string is tested before IEnumerable so that text is not printed as a list of
            // characters.
            switch (value)
            {
                case null: return "none";
                case UnityEngine.Object obj: return obj.name;
                case string text: return text;
                case IEnumerable items: return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
            }
            // A type overriding ToString prints by it, e.g. a Resource as 3/5 or an enum by name.
            // Other types show public fields only, e.g. {beastIdentity=..., essenceType=Attack,
            // ...}.
            if (value.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object))
                return value.ToString();
            return "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(value)))) + "}";
        }
    }
}
