// Stand-in for the screen and the mouse: a person plays from a terminal. Commands come one a line on standard
// input (# starts a comment); answers go to standard output. Every command but look and wait is followed by
// one second of game time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Execute dispatches each command. Click and hover go through Target, which needs an active
    /// object with an enabled BoxCollider. Slide needs an active UIProgressBar. Send looks up a
    /// plain name through GameObject.Find rather than a path. Find and Look share Label, so a path
    /// printed by look can be typed back. Look keeps active objects that show a label, sprite,
    /// texture, slider value or click handler, that lie within ±960 by ±540 once the positions of
    /// ancestors below the root are added in, and that have nonzero alpha and scale. It orders them
    /// by panel depth, then tree order. A command that throws is reported and the loop goes on.
    /// </summary>
    public static class Terminal
    {
        private const float Left = -960, Right = 960, Bottom = -540, Top = 540;

        /// <summary>Reads commands until quit, the end of input, or the game quits.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Engine.quitRequested && (line = input.ReadLine()) != null)
            {
                int hash = line.IndexOf('#');
                if (hash >= 0) line = line.Substring(0, hash);
                line = line.Trim();
                if (line.Length == 0) continue;
                string verb = line.Split(' ')[0];
                string rest = line.Substring(verb.Length).Trim();
                if (verb == "quit") break;
                try
                {
                    Execute(verb, rest, output);
                }
                catch (Exception e)
                {
                    output.WriteLine("error: " + e.Message);
                }
                if (verb != "look" && verb != "wait") Engine.Run(1f);
            }
            Engine.Quit();
        }

        private static void Execute(string verb, string rest, TextWriter output)
        {
            switch (verb)
            {
                case "look":
                    foreach (string shown in Look()) output.WriteLine(shown);
                    break;
                case "wait":
                    Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    {
                        GameObject go = Target(rest, output);
                        UIEventListener listener = go != null ? go.GetComponent<UIEventListener>() : null;
                        if (go != null) Input.PressMouse();
                        if (listener != null && listener.onClick != null) listener.onClick(go);
                        break;
                    }
                case "hover":
                    {
                        int space = rest.LastIndexOf(' ');
                        GameObject go = Target(rest.Substring(0, space), output);
                        UIEventListener listener = go != null ? go.GetComponent<UIEventListener>() : null;
                        if (listener != null && listener.onHover != null) listener.onHover(go, rest.Substring(space + 1) == "on");
                        break;
                    }
                case "slide":
                    {
                        int space = rest.LastIndexOf(' ');
                        GameObject go = Find(rest.Substring(0, space));
                        UIProgressBar slider = go != null ? go.GetComponent<UIProgressBar>() : null;
                        if (slider == null || !go.activeInHierarchy) output.WriteLine("refused: no active slider at " + rest.Substring(0, space));
                        else slider.value = float.Parse(rest.Substring(space + 1), CultureInfo.InvariantCulture);
                        break;
                    }
                case "key":
                    Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                    break;
                case "send":
                    {
                        string[] parts = rest.Split(new[] { ' ' }, 3);
                        GameObject go = GameObject.Find(parts[0]);
                        if (go == null) output.WriteLine("refused: no object " + parts[0]);
                        else go.SendMessage(parts[1], parts.Length > 2 ? parts[2] : null);
                        break;
                    }
                default:
                    output.WriteLine("unknown command: " + verb);
                    break;
            }
        }

        /// <summary>The object at the path, if it is active and has an enabled BoxCollider; otherwise says why not.</summary>
        private static GameObject Target(string path, TextWriter output)
        {
            GameObject go = Find(path);
            BoxCollider box = go != null ? go.GetComponent<BoxCollider>() : null;
            if (go == null) output.WriteLine("refused: no object at " + path);
            else if (!go.activeInHierarchy) output.WriteLine("refused: " + path + " is inactive");
            else if (box == null || !box.enabled) output.WriteLine("refused: " + path + " takes no clicks");
            else return go;
            return null;
        }

        /// <summary>Finds an object by the path look prints; a name shared by siblings carries [n], counted from 1.</summary>
        public static GameObject Find(string path)
        {
            List<Transform> level = Engine.roots.Where(g => !g.destroyed).Select(g => g.transform).ToList();
            Transform found = null;
            foreach (string part in path.Split('/'))
            {
                found = level.FirstOrDefault(t => Label(t, level) == part);
                if (found == null) return null;
                level = found.children.ToList();
            }
            return found != null ? found.gameObject : null;
        }

        private static string Label(Transform t, List<Transform> siblings)
        {
            List<Transform> same = siblings.Where(s => s.gameObject.name == t.gameObject.name).ToList();
            return same.Count > 1 ? t.gameObject.name + "[" + (same.IndexOf(t) + 1) + "]" : t.gameObject.name;
        }

        /// <summary>One line per visible object that shows something or takes clicks, top panel last.</summary>
        public static List<string> Look()
        {
            List<(int depth, string text)> lines = new List<(int, string)>();
            List<Transform> roots = Engine.roots.Select(g => g.transform).ToList();
            foreach (Transform root in roots) Visit(root, Label(root, roots), lines);
            return lines.Select((l, i) => (l, i)).OrderBy(x => x.l.depth).ThenBy(x => x.i).Select(x => x.l.text).ToList();
        }

        private static void Visit(Transform t, string path, List<(int, string)> lines)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return;
            string shown = Shows(go);
            if (shown != null && OnScreen(t) && Alpha(t) > 0.001f && Size(t) > 0.0001f) lines.Add((PanelDepth(t), path + shown));
            List<Transform> children = t.children.ToList();
            foreach (Transform child in children)
                Visit(child, path + "/" + Label(child, children), lines);
        }

        private static string Shows(GameObject go)
        {
            StringBuilder text = new StringBuilder();
            foreach (Component c in go.components)
            {
                if (c is UILabel label) text.Append(" \"" + label.text + "\"");
                else if (c is UISprite sprite && sprite.spriteName != "") text.Append(" sprite:" + sprite.spriteName);
                else if (c is UITexture texture && texture.mainTexture != null) text.Append(" texture:" + texture.mainTexture.name);
                else if (c is UIProgressBar bar) text.Append(" value:" + bar.value.ToString(CultureInfo.InvariantCulture));
            }
            BoxCollider box = go.GetComponent<BoxCollider>();
            UIEventListener listener = go.GetComponent<UIEventListener>();
            if (box != null && box.enabled && listener != null && listener.onClick != null) text.Append(" [click]");
            return text.Length > 0 ? text.ToString() : null;
        }

        private static bool OnScreen(Transform t)
        {
            Vector3 p = t.localPosition;
            for (Transform a = t.parent; a != null && a.parent != null; a = a.parent)
                p = a.localPosition + new Vector3(a.localScale.x * p.x, a.localScale.y * p.y, a.localScale.z * p.z);
            if (t.parent == null) p = Vector3.zero;
            return p.x >= Left && p.x <= Right && p.y >= Bottom && p.y <= Top;
        }

        /// <summary>How much the scales down to the root shrink an object: 0 when one of them is zero.</summary>
        private static float Size(Transform t)
        {
            float size = 1f;
            for (Transform a = t; a != null; a = a.parent) size *= Math.Abs(a.localScale.x * a.localScale.y);
            return size;
        }

        private static float Alpha(Transform t)
        {
            float alpha = 1f;
            for (Transform a = t; a != null; a = a.parent)
                foreach (Component c in a.gameObject.components)
                    if (c is UIRect rect) alpha *= rect.alpha;
            return alpha;
        }

        private static int PanelDepth(Transform t)
        {
            for (Transform a = t; a != null; a = a.parent)
            {
                UIPanel panel = a.GetComponent<UIPanel>();
                if (panel != null) return panel.depth;
            }
            return 0;
        }
    }
}
