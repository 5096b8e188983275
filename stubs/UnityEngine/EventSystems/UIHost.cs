// Stand-in for the player's pointer on the UI, for the host's commands: click, hover and leave
// send the pointer events as Unity's EventSystem does, and Screen lists what the player reads.
// A path names active objects from a root; the n-th active sibling of the same name is "Name[n]".
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class UIHost
    {
        static GameObject s_hovered;

        public static GameObject Find(string path)
        {
            IEnumerable<GameObject> level = Engine.Roots;
            GameObject found = null;
            foreach (var part in path.Trim('/').Split('/'))
            {
                string name = part;
                int index = 0, open = part.LastIndexOf('[');
                if (part.EndsWith("]") && open > 0 && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index))
                    name = part.Substring(0, open);
                found = level.Where(g => g.activeInHierarchy && g.name == name).Skip(index).FirstOrDefault();
                if (found == null) return null;
                level = found.transform.m_children.Select(c => c.gameObject);
            }
            return found;
        }

        /// <summary>Pointer down, up and click at the mouse's position, each to the object that handles it, as a left click does.</summary>
        public static bool Click(string path)
        {
            var go = Reachable(path);
            if (go == null) return false;
            var data = new PointerEventData { position = InputSystem.Mouse.current.position.ReadValue() };
            var down = Handler<IPointerDownHandler>(go);
            Execute<IPointerDownHandler>(down, h => h.OnPointerDown(data));
            var click = Handler<IPointerClickHandler>(go);
            var press = down ?? click;
            Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            Execute<IPointerClickHandler>(click, h => h.OnPointerClick(data));
            return press != null;
        }

        /// <summary>Moves the pointer onto the object: exits for what it left, enters for the object and its parents.</summary>
        public static bool Hover(string path)
        {
            var go = Reachable(path);
            if (go == null) return false;
            var chain = Chain(go);
            var old = Chain(s_hovered);
            s_hovered = go;
            var data = new PointerEventData();
            foreach (var g in old.Except(chain)) Execute<IPointerExitHandler>(g, h => h.OnPointerExit(data));
            foreach (var g in chain.Except(old)) Execute<IPointerEnterHandler>(g, h => h.OnPointerEnter(data));
            return chain.Any(g => Handles<IPointerEnterHandler>(g));
        }

        /// <summary>Moves the pointer off the object to empty space: exits for the object and its parents.</summary>
        public static bool Leave(string path)
        {
            var go = Find(path);
            if (go == null) return false;
            if (s_hovered != null && s_hovered.transform.IsChildOf(go.transform)) s_hovered = null;
            var data = new PointerEventData();
            var chain = Chain(go);
            foreach (var g in chain) Execute<IPointerExitHandler>(g, h => h.OnPointerExit(data));
            return chain.Any(g => Handles<IPointerExitHandler>(g));
        }

        /// <summary>One line per active text, input field, toggle, slider and image, in hierarchy order.</summary>
        public static IEnumerable<string> Screen()
        {
            var lines = new List<string>();
            Collect(Engine.Roots, "", lines);
            return lines;
        }

        static void Collect(IEnumerable<GameObject> level, string prefix, List<string> lines)
        {
            var seen = new Dictionary<string, int>();
            foreach (var go in level.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                seen.TryGetValue(go.name, out int n);
                seen[go.name] = n + 1;
                var path = prefix + go.name + (n > 0 ? $"[{n}]" : "");
                if (go.GetComponents<CanvasGroup>().Any(g => g.enabled && g.alpha <= 0f)) continue;
                foreach (var c in go.m_components)
                {
                    if (!(c is Behaviour b) || !b.enabled) continue;
                    var line = c switch
                    {
                        Text t => "text: " + Line(t.text),
                        TMP_Text t => "text: " + Line(t.text),
                        TMP_InputField f => "input: " + Line(f.text),
                        Toggle t => "toggle: " + (t.isOn ? "on" : "off"),
                        Slider s => FormattableString.Invariant($"slider: {s.value}"),
                        Image i => "image: " + (i.sprite ? i.sprite.name : "none") + (i.fillAmount < 1f ? FormattableString.Invariant($" fill {i.fillAmount:0.##}") : ""),
                        _ => null,
                    };
                    if (line != null) lines.Add(path + " " + line);
                }
                Collect(go.transform.m_children.Select(t => t.gameObject), path + "/", lines);
            }
        }

        static string Line(string s) => s.Replace("\r", "").Replace("\n", "\\n");

        static GameObject Reachable(string path)
        {
            var go = Find(path);
            return go == null || CanvasGroup.AnyOff(go, g => g.blocksRaycasts) ? null : go;
        }

        // The object and its parents, the object first.
        static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (var t = go ? go.transform : null; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }

        static IEnumerable<T> Handlers<T>(GameObject go) =>
            go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled);

        static bool Handles<T>(GameObject go) => Handlers<T>(go).Any();

        // The first object from go up its parents that handles T, as ExecuteEvents.ExecuteHierarchy finds it.
        static GameObject Handler<T>(GameObject go) => Chain(go).FirstOrDefault(Handles<T>);

        static void Execute<T>(GameObject go, Action<T> send)
        {
            if (go == null) return;
            foreach (var h in Handlers<T>(go).ToArray())
            {
                try
                {
                    send(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
