/*
 * Keeps a DOTween tween's speed matched to a Chronos timeline by copying its timeScale on every
 * update.
 */
using Chronos;
using DG.Tweening;

public static class MyExtensions {
    public static DG.Tweening.Tween RegisterTimeline(this DG.Tweening.Tween tween, Timeline timeline) {
        return tween.OnUpdate(() => {
            tween.timeScale = timeline.timeScale;
        });
    }
}
