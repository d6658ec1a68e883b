/*
 * Marks how a parameter field may be filled: AllowedType ParameterReference asks for a shared
 * parameter the action writes into, and Optional lets the field be left unset.
 */
using System;

namespace elbeRo.StateMachine.Parameters
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ParameterAttribute : Attribute
    {
        public enum Type
        {
            Any,
            ParameterReference
        }

        public enum OptionalType
        {
            Required,
            Optional
        }

        public Type AllowedType { get; set; }

        public OptionalType Optional { get; set; }
    }
}
