/*
 * The lists of shared levels: the latest ones and the player's own, each holding at most its
 * number of levels kept on the device.
 */
using UnityEngine;

namespace CYVATRA.LevelEditor.UI.Listings
{
    public enum LevelType
    {
        Latest,
        User,
    }

    public abstract class AbstractLevelList : MonoBehaviour
    {
        [SerializeField]
        private int maxLocalLevelAmount = 20;

        public int MaxLocalLevelAmount { get { return maxLocalLevelAmount; } }
    }

    public class LatestLevels : AbstractLevelList
    {
    }

    public class UserLevels : AbstractLevelList
    {
    }
}
