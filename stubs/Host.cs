// Stands in for the Unity player on this machine: it builds the scenes that the start hands it, runs frames, and takes typed commands for the pointer and the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Host
    {
        readonly Dictionary<string, Action> _scenes;
        GameObject _down, _drag, _up, _click;

        public Host(Dictionary<string, Action> scenes) => _scenes = scenes;

        // How many exceptions the scripts have raised since the start.
        public int Errors => Engine.errors;

        // Loads the first scene, then runs the [RuntimeInitializeOnLoadMethod] statics once, as Unity does after its first scene loads.
        public void Start(string firstScene)
        {
            Engine.Reset(_scenes);
            Engine.Build(firstScene);
            Assembly game = _scenes.Values.First().Method.DeclaringType.Assembly;
            foreach (MethodInfo method in game.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
            {
                Engine.Safely(() => method.Invoke(null, null));
            }
        }

        // One command a line: tap POINT, drag POINT POINT, wait SECONDS, screen, quit.
        public void Run(TextReader input, string firstScene)
        {
            Start(firstScene);
            string line;
            while ((line = input.ReadLine()?.Trim()) != null && line != "quit")
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                Console.WriteLine("> " + line);
                switch (words[0])
                {
                    case "tap" when words.Length == 2:
                        if (Point(words[1]) is Vector2 at) Tap(at);
                        break;
                    case "drag" when words.Length == 3:
                        if (Point(words[1]) is Vector2 from && Point(words[2]) is Vector2 to) Drag(from, to);
                        break;
                    case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                        Wait(seconds);
                        break;
                    case "screen" when words.Length == 1:
                        PrintScreen();
                        break;
                    default:
                        Console.WriteLine("unknown command: " + line);
                        break;
                }
            }
        }

        // A point on the screen: X,Y in pixels from the bottom left, or where an active object of that name stands.
        public Vector2? Point(string text)
        {
            string[] xy = text.Split(',');
            Vector2? point = null;
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                point = new Vector2(x, y);
            }
            else if (GameObject.Find(text) is GameObject found)
            {
                point = found.transform.position;
            }
            if (point == null) Console.WriteLine("unknown point: " + text);
            else if (point.Value.x < 0 || point.Value.x > Screen.width || point.Value.y < 0 || point.Value.y > Screen.height)
            {
                Console.WriteLine("off screen: " + text + " " + point.Value);
                point = null;
            }
            return point;
        }

        public void Tap(Vector2 at)
        {
            Press(at);
            Release(at);
        }

        public void Drag(Vector2 from, Vector2 to)
        {
            Press(from);
            for (int i = 1; i <= 10; i++) Move(from + (to - (Vector3)from) * (i / 10f));
            Release(to);
        }

        // The press goes to the topmost raycast target under the point, and up its parents to the first handler.
        public void Press(Vector2 at)
        {
            Input.mousePosition = at;
            Input.down = true;
            GameObject hit = Hit(at);
            (_down, _drag, _up, _click) = (Handler<IPointerDownHandler>(hit), Handler<IDragHandler>(hit), Handler<IPointerUpHandler>(hit), Handler<IPointerClickHandler>(hit));
            Each<IPointerDownHandler>(_down, h => h.OnPointerDown(new PointerEventData { position = at }));
            Engine.Frame();
        }

        public void Move(Vector2 at)
        {
            Input.mousePosition = at;
            Each<IDragHandler>(_drag, h => h.OnDrag(new PointerEventData { position = at }));
            Engine.Frame();
        }

        // A click follows when the pointer is released over the object that it pressed.
        public void Release(Vector2 at)
        {
            Input.mousePosition = at;
            Each<IPointerUpHandler>(_up, h => h.OnPointerUp(new PointerEventData { position = at }));
            if (_click != null && Handler<IPointerClickHandler>(Hit(at)) == _click)
            {
                Each<IPointerClickHandler>(_click, h => h.OnPointerClick(new PointerEventData { position = at }));
            }
            _down = _drag = _up = _click = null;
            Engine.Frame();
        }

        public void Wait(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / Engine.FrameLength); frames > 0; frames--) Engine.Frame();
        }

        // Each active, enabled Graphic on the screen, in draw order: name, position, sprite or text, alpha when under 1.
        public void PrintScreen()
        {
            foreach (GameObject g in Engine.All())
            {
                // The screen grown by the object's size holds its centre when some of it shows
                var grown = new Bounds(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), new Vector3(Screen.width, Screen.height, 0) + Scaled(g.transform));
                if (!grown.Contains(g.transform.position)) continue;
                foreach (Graphic graphic in g.components.OfType<Graphic>().Where(x => x.enabled))
                {
                    string shown = graphic is Image image ? image.sprite?.name ?? "-"
                        : "\"" + (graphic is TMPro.TextMeshProUGUI tmp ? tmp.text : ((Text)graphic).text).Replace("\n", "\\n") + "\"";
                    string alpha = graphic.color.a < 1 ? " alpha " + graphic.color.a.ToString("0.##", CultureInfo.InvariantCulture) : "";
                    Console.WriteLine(g.name + " " + g.transform.position + " " + shown + alpha);
                }
            }
        }

        static GameObject Hit(Vector2 at) => Engine.All().LastOrDefault(g =>
            g.components.OfType<Graphic>().Any(x => x.enabled && x.raycastTarget)
            && new Bounds(g.transform.position, Scaled(g.transform)).Contains(at));

        static Vector3 Scaled(Transform t)
        {
            Vector2 size = ((RectTransform)t).sizeDelta;
            return new Vector3(size.x * Math.Abs(t.lossyScale.x), size.y * Math.Abs(t.lossyScale.y), 0);
        }

        static GameObject Handler<T>(GameObject hit)
        {
            for (Transform t = hit?.transform; t != null; t = t.parent)
            {
                if (t.gameObject.components.OfType<T>().Any()) return t.gameObject;
            }
            return null;
        }

        static void Each<T>(GameObject target, Action<T> action)
        {
            if (target == null) return;
            foreach (T handler in target.components.OfType<T>().ToList()) Engine.Safely(() => action(handler));
        }
    }
}
