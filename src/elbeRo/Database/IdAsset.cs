/*
 * An asset with a numeric id, the unit that the object databases hold and look up.
 */
using UnityEngine;

namespace elbeRo.Database
{
    public interface IIdAsset
    {
        int Id { get; }
    }

    public abstract class IdAsset : ScriptableObject, IIdAsset
    {
        [SerializeField]
        private int id;

        public int Id { get { return id; } }
    }
}
