// Replacement for DOTween (DG.Tweening): only the shortcuts the game calls on transforms and UI.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return TweenManager.Create(target, duration, p => target.localScale = Lerp(start, endValue, p));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.position;
            return TweenManager.Create(target, duration, p => target.position = Snap(Lerp(start, endValue, p), snapping));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.localPosition;
            return TweenManager.Create(target, duration, p => target.localPosition = Snap(Lerp(start, endValue, p), snapping));
        }

        // The single-axis moves change only their axis, so other tweens may move the rest.
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.localPosition.x;
            return TweenManager.Create(target, duration, p =>
            {
                Vector3 v = target.localPosition;
                target.localPosition = new Vector3(Snap(Lerp(start, endValue, p), snapping), v.y, v.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.localPosition.y;
            return TweenManager.Create(target, duration, p =>
            {
                Vector3 v = target.localPosition;
                target.localPosition = new Vector3(v.x, Snap(Lerp(start, endValue, p), snapping), v.z);
            });
        }

        // Goes straight from the current localPosition through each point, the time split by segment length.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored: a CatmullRom path still
            // runs in straight segments here, while DOTween curves it through the points.
            Vector3[] points = new Vector3[path.Length + 1];
            points[0] = target.localPosition;
            Array.Copy(path, 0, points, 1, path.Length);
            float[] lengths = new float[path.Length];
            float total = 0f;
            for (int i = 0; i < lengths.Length; i++)
            {
                Vector3 d = new Vector3(points[i + 1].x - points[i].x, points[i + 1].y - points[i].y, points[i + 1].z - points[i].z);
                lengths[i] = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
                total += lengths[i];
            }
            return TweenManager.Create(target, duration, p => target.localPosition = PointAt(points, lengths, total, p));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        private static Vector3 PointAt(Vector3[] points, float[] lengths, float total, float t)
        {
            float distance = t * total;
            for (int i = 0; i < lengths.Length; i++)
            {
                if (distance <= lengths[i] && lengths[i] > 0f)
                    return Lerp(points[i], points[i + 1], distance / lengths[i]);
                distance -= lengths[i];
            }
            return points[points.Length - 1];
        }

        internal static float Lerp(float a, float b, float t) => a + (b - a) * t;

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) =>
            new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));

        internal static float Snap(float value, bool snapping) => snapping ? MathF.Round(value) : value;

        internal static Vector3 Snap(Vector3 value, bool snapping) =>
            snapping ? new Vector3(MathF.Round(value.x), MathF.Round(value.y), MathF.Round(value.z)) : value;
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.anchoredPosition3D;
            return TweenManager.Create(target, duration,
                p => target.anchoredPosition3D = ShortcutExtensions.Snap(ShortcutExtensions.Lerp(start, endValue, p), snapping));
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = target.color;
            return TweenManager.Create(target, duration, p => target.color = new Color(
                ShortcutExtensions.Lerp(start.r, endValue.r, p), ShortcutExtensions.Lerp(start.g, endValue.g, p),
                ShortcutExtensions.Lerp(start.b, endValue.b, p), ShortcutExtensions.Lerp(start.a, endValue.a, p)));
        }
    }
}
