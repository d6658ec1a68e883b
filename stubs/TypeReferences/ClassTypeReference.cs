// Stand-in for the TypeReferences plug-in: a serializable holder of a class type and the attribute
// that limits the inspector's type picker. Only the members this project calls.
using System;

namespace TypeReferences
{
    public enum ClassGrouping { None, ByNamespace }

    [Serializable]
    public sealed class ClassTypeReference
    {
        public Type Type { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ClassExtendsAttribute : Attribute
    {
        public ClassExtendsAttribute(Type baseType) { }

        public bool AllowAbstract { get; set; }
        public ClassGrouping Grouping { get; set; }
    }
}
