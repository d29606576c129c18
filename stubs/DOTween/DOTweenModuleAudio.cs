// Replacement for DOTween's AudioSource shortcut (DG.Tweening; the package can't be had here): DOFade tweens the volume.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleAudio
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.volume, v => target.volume = v, endValue, duration);
        }
    }
}
