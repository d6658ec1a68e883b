/*
 * The game's link to its analytics service. The service is a third party's and is not part of
 * this code: each tracked event is handed to it, which here means it is written to the log.
 */
using elbeRo.Singleton;
using UnityEngine;

namespace CYVATRA.ThirdParty
{
    public sealed class DaltavikCYVATRA : MonoBehaviourSingleton<DaltavikCYVATRA>
    {
        public void TrackRewardButtonClick(string eventName)
        {
            Debug.Log("track: reward button " + eventName);
        }
    }
}
