/*
 * Shows a costume's model at its place: SetCostume puts a copy of the costume's model below the
 * spawner in place of the one before.
 */
using CYVATRA.Game.Costumes;
using elbeRo.Pooling;
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{
    public class DolphinSpawner : MonoBehaviour
    {
        private GameObject spawned;

        public DolphinCostume Spawned { get { return spawned ? spawned.GetComponent<DolphinCostume>() : null; } }

        public void SetCostume(int costumeId)
        {
            if (spawned)
            {
                GameObjectPool.ReturnToPool(spawned);
            }
            spawned = GameObjectPool.Instantiate(CostumeDatabase.GetCostumeItem(costumeId).CostumePrefab.gameObject, transform);
        }
    }
}
