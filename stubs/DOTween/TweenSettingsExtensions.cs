// Replacement for DOTween (DG.Tweening): only the tween settings the game calls.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // true = plays on unscaled time, so it still moves while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // -1 = forever (OnComplete then never fires); 0 counts as 1, as in DOTween.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }
}
