// Replacement for DOTween's UI shortcuts (DG.Tweening; the package can't be had here): CanvasGroup.DOFade, Image.DOColor and Text.DOColor.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return ColorTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return ColorTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        static Tweener ColorTween(Object target, System.Func<Color> getter, System.Action<Color> setter, Color endValue, float duration)
        {
            Tweener t = DOTween.To(getter, setter, endValue, duration);
            t.target = target;
            return t;
        }
    }
}
