/*
 * The parameter types the actions use. Float and bool parameters can be given a literal as their
 * default in a field initialiser.
 */
using System;
using UnityEngine;

namespace elbeRo.StateMachine.Parameters
{
    [Serializable]
    public class FloatParameter : AbstractParameter<float>
    {
        public static implicit operator FloatParameter(float value)
        {
            return new FloatParameter { Value = value };
        }
    }

    [Serializable]
    public class BoolParameter : AbstractParameter<bool>
    {
        public static implicit operator BoolParameter(bool value)
        {
            return new BoolParameter { Value = value };
        }
    }

    [Serializable]
    public class IntParameter : AbstractParameter<int>
    {
    }

    [Serializable]
    public class StringParameter : AbstractParameter<string>
    {
    }

    [Serializable]
    public class Vector2Parameter : AbstractParameter<Vector2>
    {
    }

    [Serializable]
    public class Vector3Parameter : AbstractParameter<Vector3>
    {
    }

    /// <summary>Holds any value, such as a hit or an array of colliders.</summary>
    [Serializable]
    public class InstanceParameter : AbstractParameter<object>
    {
    }

    [Serializable]
    public class ObjectParameter : AbstractParameter<UnityEngine.Object>
    {
    }

    [Serializable]
    public class GameObjectParameter : AbstractParameter<GameObject>
    {
    }
}
