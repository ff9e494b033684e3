// The host's driver, not a Unity API: starts the first scene, runs frames, plays a player's touches and keys, shows the screen, resets everything.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Driver
    {
        internal static bool quit;
        public static bool QuitRequested { get { return quit; } }

        // Empties the engine; the save stays unless clearSave.
        public static void Reset(bool clearSave)
        {
            Engine.Reset();
            quit = false;
            PlayerPrefs.Forget();
            if (clearSave) PlayerPrefs.DeleteAll();
            PlayerPrefs.Flush();
        }

        // Loads the first scene (Awake and OnEnable run) and runs one frame.
        public static void Start(string firstScene)
        {
            Engine.LoadSceneNow(firstScene);
            Frame();
        }

        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / Engine.FrameLength - 0.001); n > 0; n--) Engine.Frame();
        }

        public static GameObject Find(string path) { return Engine.FindAnywhere(path); }

        static Vector2 ScreenPoint(GameObject go) { Vector3 p = go.transform.position; return new Vector2(p.x, p.y); }

        static bool Shown(string path, out GameObject go)
        {
            go = Find(path);
            if (go != null && go.activeInHierarchy) return true;
            Debug.Log("Not on screen: " + path);
            return false;
        }

        // A touch on the object: pointer down, up and click on it, in the next frame.
        public static bool Tap(string path)
        {
            if (!Shown(path, out GameObject go)) return false;
            var data = new PointerEventData(EventSystem.current) { position = ScreenPoint(go) };
            var input = new Input.FrameInput { touch = new Touch { position = data.position } };
            input.pointer.Add((go, "down", data));
            input.pointer.Add((go, "up", data));
            input.pointer.Add((go, "click", data));
            Input.queued.Enqueue(input);
            Frame();
            return true;
        }

        // A finger put on the object, the game run for that many seconds, the finger lifted.
        public static bool Hold(string path, float seconds)
        {
            if (!Shown(path, out GameObject go)) return false;
            var data = new PointerEventData(EventSystem.current) { position = ScreenPoint(go) };
            var down = new Input.FrameInput { touch = new Touch { position = data.position } };
            down.pointer.Add((go, "down", data));
            Input.queued.Enqueue(down);
            Run(seconds);
            var up = new Input.FrameInput { touch = new Touch { position = data.position } };
            up.pointer.Add((go, "up", data));
            Input.queued.Enqueue(up);
            Frame();
            return true;
        }

        // A swipe of dx pixels across the object: press, one move (or that many even moves, a slow swipe), release, a frame each.
        public static bool Drag(string path, float dx, int moves = 1)
        {
            if (!Shown(path, out GameObject go)) return false;
            Vector2 start = ScreenPoint(go), end = start + new Vector2(dx, 0);
            var data = new PointerEventData(EventSystem.current) { position = start };
            var down = new Input.FrameInput { touch = new Touch { position = start } };
            down.pointer.Add((go, "down", data));
            down.pointer.Add((go, "beginDrag", data));
            var frames = new List<Input.FrameInput> { down };
            for (int i = 1; i <= moves; i++)
            {
                Vector2 at = start + new Vector2(dx * i / moves, 0);
                var move = new Input.FrameInput { touch = new Touch { position = at } };
                move.pointer.Add((go, "drag", new PointerEventData(EventSystem.current) { position = at }));
                frames.Add(move);
            }
            var up = new Input.FrameInput { touch = new Touch { position = end } };
            up.pointer.Add((go, "endDrag", data));
            up.pointer.Add((go, "up", data));
            frames.Add(up);
            foreach (var f in frames) { Input.queued.Enqueue(f); Frame(); }
            return true;
        }

        // A key held and pressed for the next frame (Escape is the phone's back key).
        public static void Key(KeyCode key)
        {
            var input = new Input.FrameInput();
            input.keys.Add(key);
            Input.queued.Enqueue(input);
            Frame();
        }

        // The screen as text: every active object's path, with its Text where it has one, an Image's fill amount below 1, a Rigidbody's position.
        public static List<string> Screen()
        {
            var lines = new List<string>();
            foreach (GameObject root in Engine.roots.ToList()) Print(root.transform, lines);
            return lines;
        }
        static void Print(Transform t, List<string> lines)
        {
            if (!t.go.activeInHierarchy) return;
            Text text = t.go.components.OfType<Text>().FirstOrDefault();
            Image image = t.go.components.OfType<Image>().FirstOrDefault();
            lines.Add(Engine.PathOf(t.go) + (text != null && !string.IsNullOrEmpty(text.text) ? ": " + text.text : "")
                + (image != null && image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "")
                + (t.go.components.OfType<Rigidbody>().Any() ? " at " + t.position : ""));
            foreach (Transform c in t.children.ToList()) Print(c, lines);
        }
    }
}
