/*
 * LeanTween-based press animations for UI RectTransforms. Most variants scale the button up and
 * back, and some also nudge its position, then pass the action to
 * DTGameSystem.Instance.WaittingForAction. AnimationBounce calls its action itself, and Bound
 * loops with no action. LeanTween.cancel on the GameObject stops every tween running on the
 * button, which AnimationBobblePlay and CancelTween rely on.
 */
using System;
using UnityEngine;

public static class SMPAnimationButtonExtension
{
    /// <summary>
    /// Starts at scale 1.3 and ping-pongs between 1.3 and 1 with an elastic ease until it is
    /// cancelled.
    /// </summary>
    public static void Bound(this RectTransform rectTransform)
    {
        rectTransform.transform.localScale = new Vector3(1.3f, 1.3f, 1);
        LeanTween.scale(rectTransform, Vector3.one, 1f).setEase(LeanTweenType.easeOutElastic).setLoopPingPong();
    }

    /// <summary>
    /// Grows to 1.3 over 0.1 s, settles back to 1 over 0.6 s, and only then invokes the action,
    /// skipping a null one.
    /// </summary>
    public static void AnimationBounce(this RectTransform button, Action action)
    {
        LeanTween.scale(button, new Vector3(1.3f, 1.3f, 1.3f), 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete(delegate()
        {
            LeanTween.scale(button, new Vector3(1f, 1f, 1f), 0.6f).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate()
                {
                    if (action != null)
                        action();
                });
        });
    }

    /// <summary>
    /// Two 0.05 s steps, up to 1.25 and back to 1, before the action is passed on.
    /// AnimationScaleToPlay does the same with 1.2 and two linear 0.15 s steps.
    /// </summary>
    public static void AnimationButtonPlay(this RectTransform button, Action action)
    {
        Vector2 scale = new Vector2(1.25f, 1.25f);
        LeanTween.scale(button, scale, 0.05f).setEase(LeanTweenType.easeInOutBack).setOnComplete(delegate()
        {
            LeanTween.scale(button, new Vector2(1, 1), 0.05f).setEase(LeanTweenType.easeInOutBack).setOnComplete(delegate()
            {
            DTGameSystem.Instance.WaittingForAction(action);
            });
        });
    }

    public static void AnimationScaleToPlay(this RectTransform button , Action action)
    {
        Vector2 scale = new Vector2(1.2f, 1.2f);
        LeanTween.scale(button, scale, 0.15f).setEase(LeanTweenType.linear).setOnComplete(delegate()
        {
            LeanTween.scale(button, new Vector2(1, 1), 0.15f).setEase(LeanTweenType.linear).setOnComplete(delegate()
            {
                DTGameSystem.Instance.WaittingForAction(action);
            });
        });
    }

    /// <summary>
    /// Shifts the button 18 units right and 18 units down in 0.02 s. It then scales to 1.3 and back
    /// while a second move returns it to its start, and the action follows the scale-down.
    /// AnimationZoomButtonPlay runs the same sequence.
    /// </summary>
    public static void AnimationButtonBackPlay(this RectTransform button, Action action)
    {
        Vector2 scale = new Vector2(1.3f, 1.3f);
        Vector2 position_Original = button.anchoredPosition;
        Vector2 position = new Vector2(position_Original.x + 0.18f * 100, position_Original.y - 0.18f * 100);
        LeanTween.move(button, position, 0.02f).setEase(LeanTweenType.easeOutBack).setOnComplete(delegate()
        {
            LeanTween.scale(button, scale, 0.05f).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate()
            {
                LeanTween.scale(button, new Vector2(1, 1), 0.05f).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate()
                {
                    DTGameSystem.Instance.WaittingForAction(action);
                });
            });
            LeanTween.move(button, position_Original, 0.02f).setEase(LeanTweenType.easeOutBack);

        });
    }

    /// <summary>
    /// Cancels any running tween first, so repeated taps start a fresh animation. The grow and the
    /// shrink, which is delayed by 0.12 s, both last 0.6 s, but the action is passed on at once
    /// rather than after either tween ends.
    /// </summary>
    public static void AnimationBobblePlay(this RectTransform button, Action action = null)
    {
        if (LeanTween.isTweening(button.gameObject))
        {
            LeanTween.cancel(button.gameObject);
        }
        Vector2 scale = new Vector2(1.3f, 1.3f);
        LeanTween.scale(button, scale, 0.6f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scale(button, new Vector2(1, 1), 0.6f).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate()
            {

            }).setDelay(0.12f);
        DTGameSystem.Instance.WaittingForAction(action);
    }

    public static void AnimationZoomButtonPlay(this RectTransform button, Action action)
    {
        Vector2 scale = new Vector2(1.3f, 1.3f);
        Vector2 position_Original = button.anchoredPosition;
        Vector2 position = new Vector2(position_Original.x + 0.18f * 100, position_Original.y - 0.18f * 100);
        LeanTween.move(button, position, 0.02f).setEase(LeanTweenType.easeOutBack).setOnComplete(delegate()
        {
            LeanTween.scale(button, scale, 0.05f).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate()
            {
                LeanTween.scale(button, new Vector2(1, 1), 0.05f).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate()
                {
                    DTGameSystem.Instance.WaittingForAction(action);
                });
            });
            LeanTween.move(button, position_Original, 0.02f).setEase(LeanTweenType.easeOutBack);
        });
    }

    /// <summary>
    /// Stops every tween on the button's GameObject and leaves its scale and position wherever they
    /// were.
    /// </summary>
    public static void CancelTween(this RectTransform button)
    {
        if (LeanTween.isTweening(button.gameObject))
        {
            LeanTween.cancel(button.gameObject);
        }
    }
}
