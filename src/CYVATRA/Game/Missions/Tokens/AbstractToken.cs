/*
 * A token a quest places in its levels for the player to collect.
 */
using UnityEngine;

namespace CYVATRA.Game.Missions.Tokens
{
    public abstract class AbstractToken : ScriptableObject
    {
    }
}
