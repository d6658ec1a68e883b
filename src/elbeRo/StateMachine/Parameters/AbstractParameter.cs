/*
 * A value an action reads or writes, set in the inspector or shared between actions by reference.
 * It converts to its value type, and a missing parameter reads as that type's default.
 */
using System;
using UnityEngine;

namespace elbeRo.StateMachine.Parameters
{
    [Serializable]
    public abstract class AbstractParameter<T>
    {
        [SerializeField]
        private T value;

        public T Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public static implicit operator T(AbstractParameter<T> parameter)
        {
            return parameter != null ? parameter.value : default(T);
        }

        public override string ToString()
        {
            return value != null ? value.ToString() : "null";
        }
    }
}
