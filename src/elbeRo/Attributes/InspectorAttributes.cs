/*
 * Inspector attributes: a preview of an asset field, hiding a field by another field's value, a
 * float shown as a time span and a reorderable list. They only mark fields; the inspector reads
 * them.
 */
using System;

using UnityEngine;

namespace elbeRo.Attributes
{
    public sealed class PreviewAttribute : PropertyAttribute
    {
        public PreviewAttribute(Type type) { }
    }

    public sealed class HideIfAttribute : PropertyAttribute
    {
        public HideIfAttribute(string fieldName, object value) { }
    }

    public sealed class TimeSpanAttribute : PropertyAttribute
    {
    }

    public sealed class ReorderableListAttribute : PropertyAttribute
    {
        public ReorderableListAttribute(bool draggable, bool displayHeader, bool displayAddButton, bool displayRemoveButton) { }
    }
}
