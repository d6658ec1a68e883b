// Stand-in for the GoKit tween library: only the members this project calls. A tween applies its
// end values and calls its completion at once, so no tween is ever left running.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractGoTween
{
}

public sealed class GoTween : AbstractGoTween
{
}

public sealed class GoTweenConfig
{
    internal Vector3? endScale;
    internal Action<AbstractGoTween> completed;

    public GoTweenConfig scale(Vector3 endValue)
    {
        endScale = endValue;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        completed = onComplete;
        return this;
    }
}

public static class Go
{
    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween();
        if (config.endScale.HasValue)
            ((Transform)target).localScale = config.endScale.Value;
        if (config.completed != null)
            config.completed(tween);
        return tween;
    }

    /// <summary>The running tweens on the target: none, as every tween finishes when it starts.</summary>
    public static List<GoTween> tweensWithTarget(object target)
    {
        return new List<GoTween>();
    }

    public static void killAllTweensWithTarget(object target)
    {
    }
}

public static class GoKitTweenExtensions
{
    public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue)
    {
        return Go.to(self, duration, new GoTweenConfig().scale(endValue));
    }
}
