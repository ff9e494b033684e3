// Stand-in for the Unity engine (UnityEngine): keys, mouse and touches, set by the host for a frame.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27, Space = 32,
        Alpha1 = 49, Alpha2 = 50, Alpha3 = 51,
        A = 97, D = 100, J = 106
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        // What the host sets for one frame: keys held and pressed, a touch, and the pointer events it makes.
        internal class FrameInput
        {
            public readonly List<KeyCode> keys = new List<KeyCode>();
            public Touch? touch;
            public readonly List<(GameObject target, string kind, PointerEventData data)> pointer = new List<(GameObject, string, PointerEventData)>();
        }

        internal static readonly Queue<FrameInput> queued = new Queue<FrameInput>();
        static FrameInput current = new FrameInput();

        /// <summary>
        /// Nothing here reads this flag, so touchCount is at most one whatever it is set to.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return current.touch.HasValue ? 1 : 0; } }
        public static Touch[] touches { get { return current.touch.HasValue ? new[] { current.touch.Value } : new Touch[0]; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKey(KeyCode key) { return current.keys.Contains(key); }
        /// <summary>
        /// This gives the same result as GetKey, true on every frame the key is listed. Unity's
        /// GetKeyDown is true only on the frame the key is first pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return current.keys.Contains(key); }

        internal static void Reset() { queued.Clear(); current = new FrameInput(); mousePosition = Vector3.zero; multiTouchEnabled = true; }
        internal static void BeginFrame()
        {
            current = queued.Count > 0 ? queued.Dequeue() : new FrameInput();
            if (current.touch.HasValue) mousePosition = current.touch.Value.position;
        }
        internal static void DispatchPointer()
        {
            foreach (var (target, kind, data) in current.pointer)
            {
                if (target == null || !target.activeInHierarchy) continue;
                switch (kind)
                {
                    case "down": ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler); break;
                    case "up": ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler); break;
                    case "click": ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler); break;
                    case "beginDrag": ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.beginDragHandler); break;
                    case "drag": ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dragHandler); break;
                    case "endDrag": ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.endDragHandler); break;
                }
            }
        }
        internal static void EndFrame() { }
    }
}
