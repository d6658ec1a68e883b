// Stand-in for the GoKit tween library: only the members this project calls. A tween applies its
// end values and calls its completion at once, so no tween is ever left running.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tweens. In this stub, destroy, play and pause do nothing; in GoKit they remove,
/// resume or pause a running tween.
/// </summary>
public abstract class AbstractGoTween
{
    public float totalDuration { get; internal set; }
    public float totalElapsedTime { get; internal set; }

    public void destroy()
    {
    }

    public void play()
    {
    }

    public void pause()
    {
    }
}

public sealed class GoTween : AbstractGoTween
{
    public object target { get; internal set; }
}

public enum GoEaseType
{
    Linear,
    QuadInOut,
}

public sealed class GoTweenConfig
{
    internal readonly Dictionary<string, float> floatProperties = new Dictionary<string, float>();

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        // The ease type is dropped.
        return this;
    }

    /// <summary>Tweens the target's float property named to its end value.</summary>
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        // isRelative is ignored here, as it is in position and localPosition; GoKit would add a
        // relative end value to the property's start value.
        floatProperties[propertyName] = endValue;
        return this;
    }

    internal Vector3? endScale;
    internal Action<AbstractGoTween> completed;
    internal Action<AbstractGoTween> updated;
    internal Vector3? endPosition;
    internal Vector3? endLocalPosition;

    public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
    {
        endPosition = endValue;
        return this;
    }

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        endLocalPosition = endValue;
        return this;
    }

    public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate)
    {
        updated = onUpdate;
        return this;
    }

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
        var tween = new GoTween { target = target, totalDuration = duration, totalElapsedTime = duration };
        if (config.endScale.HasValue)
            ((Transform)target).localScale = config.endScale.Value;
        if (config.endPosition.HasValue)
            ((Transform)target).position = config.endPosition.Value;
        if (config.endLocalPosition.HasValue)
            ((Transform)target).localPosition = config.endLocalPosition.Value;
        foreach (var property in config.floatProperties)
            target.GetType().GetProperty(property.Key).SetValue(target, property.Value);
        if (config.updated != null)
            config.updated(tween);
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
