using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The player's typed commands on a running scene: tap, type, drag, back, wait and show. Each
    /// command runs frames for a moment afterwards, so that its outcome shows.
    /// </summary>
    public class Player
    {
        public float settle = 2f;
        public readonly GameObject root;

        public Player(GameObject root)
        {
            this.root = root;
        }

        /// <summary>
        /// Runs one command line; returns what it prints.
        /// </summary>
        public string Run(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "tap":
                    return Tap(rest);
                case "type":
                    string[] field = rest.Split(' ', 2);
                    return Type(field[0], field.Length > 1 ? field[1] : string.Empty);
                case "drag":
                    string[] xs = rest.Split(' ');
                    return Drag(float.Parse(xs[0]), float.Parse(xs[1]));
                case "back":
                    return Back();
                case "wait":
                    Engine.Run(float.Parse(rest));
                    return string.Empty;
                case "show":
                    return Show();
                default:
                    return "commands: tap X[#n] | type X TEXT | drag X1 X2 | back | wait SECONDS | show | quit\n";
            }
        }

        /// <summary>
        /// Taps the active, interactable button whose object name or label is target; target#n
        /// takes the n-th of several.
        /// </summary>
        public string Tap(string target)
        {
            Button button = Find(target);
            if (button == null)
                return "no button " + target + "\n";
            button.Tap();
            Engine.Run(settle);
            return string.Empty;
        }

        public string Type(string target, string text)
        {
            InputField field = root.GetComponentsInChildren<InputField>().FirstOrDefault(f => f.name == target);
            if (field == null)
                return "no input field " + target + "\n";
            field.text = text;
            Engine.Step();
            return string.Empty;
        }

        /// <summary>
        /// A swipe from screen x1 to x2 at mid height.
        /// </summary>
        public string Drag(float x1, float x2)
        {
            float y = Screen.height / 2;
            for (int i = 0; i <= 10; i++)
            {
                Input.SetMouse(true, new Vector3(x1 + (x2 - x1) * i / 10, y, 0));
                Engine.Step();
            }
            Input.SetMouse(false, new Vector3(x2, y, 0));
            Engine.Run(settle);
            return string.Empty;
        }

        public string Back()
        {
            Input.PressKey(KeyCode.Escape);
            Engine.Run(settle);
            return string.Empty;
        }

        Button Find(string target)
        {
            int n = 1;
            int hash = target.LastIndexOf('#');
            if (hash > 0 && int.TryParse(target.Substring(hash + 1), out int index))
            {
                n = index;
                target = target.Substring(0, hash);
            }
            return root.GetComponentsInChildren<Button>()
                .Where(b => b.interactable && (Name(b) == target || Labels(b).Contains(target) || string.Join(" ", Labels(b)) == target))
                .Skip(n - 1).FirstOrDefault();
        }

        /// <summary>
        /// The visible screen: each active text in order, a button's texts on one line, in [ ]
        /// when it can be tapped; then what the stand-ins reported since the last show.
        /// </summary>
        public string Show()
        {
            StringBuilder screen = new StringBuilder();
            Write(root, screen);
            foreach (string report in Engine.reports)
                screen.Append("  * ").Append(report).Append('\n');
            Engine.reports.Clear();
            return screen.ToString();
        }

        static void Write(GameObject go, StringBuilder screen)
        {
            if (!go.activeInHierarchy)
                return;
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                if (!OnScreen(go))
                    return;
                screen.Append(Render(button)).Append('\n');
                return;
            }
            InputField field = go.GetComponent<InputField>();
            if (field != null)
                screen.Append("{" + go.name + ": " + field.text + "}\n");
            Text text = go.GetComponent<Text>();
            if (text != null && Plain(text.text).Length > 0 && OnScreen(go))
                screen.Append(Plain(text.text)).Append('\n');
            List<GameObject> children = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).Where(c => c.activeSelf).ToList();
            // A row of buttons, such as tiles or a page of stages, shows on one line.
            if (children.Count > 1 && children.All(c => c.GetComponent<Button>() != null))
            {
                string row = string.Join("  ", children.Where(OnScreen).Select(c => Render(c.GetComponent<Button>())).Where(r => r.Length > 0));
                if (row.Length > 0)
                    screen.Append(row).Append('\n');
                return;
            }
            foreach (GameObject child in children)
                Write(child, screen);
        }

        /// <summary>
        /// A button's texts, in [ ] when it can be tapped; an empty one shows its object's name.
        /// </summary>
        static string Render(Button button)
        {
            string label = string.Join(" ", Labels(button));
            if (label.Length == 0)
                label = button.interactable ? Name(button) : string.Empty;
            return button.interactable ? "[" + label + "]" : label;
        }

        /// <summary>
        /// Pages beside the current one lie off the screen.
        /// </summary>
        static bool OnScreen(GameObject go)
        {
            return Math.Abs(go.transform.position.x) < Screen.width / 2;
        }

        static string Name(Component c)
        {
            return c.name.Replace("(Clone)", string.Empty);
        }

        static List<string> Labels(Button button)
        {
            return button.GetComponentsInChildren<Text>().Select(t => Plain(t.text)).Where(t => t.Length > 0).ToList();
        }

        static string Plain(string text)
        {
            return Regex.Replace(text ?? string.Empty, "<[^>]+>", string.Empty).Trim().Replace("\n\n", "\n").Replace("\n", " / ");
        }
    }
}
