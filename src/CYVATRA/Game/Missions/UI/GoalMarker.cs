/*
 * A quest goal on the progress bar: its prize's icon, its target, and whether its prize was
 * collected. Collecting hands out the prize and keeps the quest's record.
 */
using CYVATRA.Game.Missions.Records;
using elbeRo.Legacy.NGUIExtensions.Extension;
using UnityEngine;

namespace CYVATRA.Game.Missions.UI
{
    public class GoalMarker : MonoBehaviour
    {
        [SerializeField]
        private UISprite prizeIcon;
        [SerializeField]
        private UILabel targetLabel;
        [SerializeField]
        private GameObject collectedState;

        private QuestRecord quest;

        public SubGoalRecord Goal { get; private set; }

        public void UpdateData(SubGoalRecord goal, QuestRecord quest)
        {
            Goal = goal;
            this.quest = quest;
            UpdateData();
        }

        public void UpdateData()
        {
            if (Goal.Prize != null)
                prizeIcon.ApplySerializedSprite(Goal.Prize.PrizeIcon);
            targetLabel.text = Goal.TargetValue.ToString();
            collectedState.SetActive(Goal.PrizeCollected);
        }

        public void CollectGoalReward()
        {
            quest.CollectPrize(Goal);
            QuestManager.Save();
            UpdateData();
        }
    }
}
