/*
 * Shows an int or LayerMask field as a choice of physics layers in the inspector.
 */
using System;
using UnityEngine;

namespace elbeRo.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LayerFieldAttribute : PropertyAttribute
    {
    }
}
