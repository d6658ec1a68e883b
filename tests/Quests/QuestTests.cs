// The timed quests: the shipped quest counts won shows from the game's level events, saves its
// record, finishes or runs out of time, and the quest dialog hands out each goal's prize as its
// progress bar passes it.
using System.Collections.Generic;
using System.Linq;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Missions;
using CYVATRA.Game.Missions.Events;
using CYVATRA.Game.Missions.Records;
using CYVATRA.Game.Missions.UI;
using CYVATRA.Level;
using CYVATRA.LevelEditor.Level;
using elbeRo.EventSystems;
using elbeRo.Platform;
using UnityEngine;
using Xunit;

namespace Tests.Quests
{
    /// <summary>
    /// Every test starts and ends with no current quest, so finished holds only the quests finished
    /// in that test.
    /// </summary>
    public class QuestTests : Host, System.IDisposable
    {
        private readonly List<QuestRecord> finished = new List<QuestRecord>();

        public QuestTests()
        {
            // QuestManager state is static. Ending any leftover quest before listening keeps an
            // earlier test's quest out of finished.
            QuestManager.FinishCurrentQuest();
            EventSystem.Instance.AddListener<QuestFinished>(Finished);
        }

        /// <summary>
        /// A named method is used so that Dispose can remove an equal delegate.
        /// </summary>
        private void Finished(QuestFinished e) => finished.Add(e.Quest);

        public void Dispose()
        {
            EventSystem.Instance.RemoveListener<QuestFinished>(Finished);
            // Ending the quest after the listener is removed keeps its finish out of the list, and
            // out of the next test.
            QuestManager.FinishCurrentQuest();
        }

        /// <summary>
        /// StartLevel then FinishLevel is the whole level cycle the quest listens to.
        /// </summary>
        private static void Play(PlayableLevelData level, bool won)
        {
            LevelManager.StartLevel(level);
            LevelManager.FinishLevel(won);
        }

        private static RegularLevelData Reef => Resources.Load<RegularLevelData>("Levels/Reef1");

        [Fact]
        public void QuestCountsOnlyWonQuestLevelsSavesItsRecordAndFinishesAtItsTarget()
        {
            QuestManager.StartNewQuest();
            Assert.Equal(QuestState.Running, QuestManager.CurrentQuestState);
            // Only the first game counts: a lost Reef and a won custom level leave the saved
            // progress at 1.
            Play(Reef, true);
            Play(Reef, false);
            Play(Resources.Load<CustomLevelData>("Levels/CustomLevel"), true);
            Assert.Equal(1, PlayerPrefsManager.GetObject<QuestRecord>("Quest.Current").Progress);

            // The two more wins reach the target of 3. The state turns Successful and exactly one
            // QuestFinished carries the current quest.
            Play(Reef, true);
            Play(Reef, true);
            Assert.Equal(QuestState.Successful, QuestManager.CurrentQuestState);
            Assert.Same(QuestManager.CurrentQuest, finished.Single());
            // A win after success is not counted; progress stays at 3.
            Play(Reef, true);
            Assert.Equal(3, QuestManager.CurrentQuest.Progress);
        }

        [Fact]
        public void QuestRestoredFromThePrefsCountsAWonShowAndFailsAndTellsSoWhenItsTimeRunsOut()
        {
            // The record is written to prefs before the first access, so CurrentQuest is restored
            // from it with progress 1.
            PlayerPrefsManager.SetObject("Quest.Current", new QuestRecord { QuestId = 1, StartTime = System.DateTime.Now, Progress = 1 });
            Assert.Equal(1, QuestManager.CurrentQuest.Progress);
            Play(Reef, true);
            Assert.Equal(2, QuestManager.CurrentQuest.Progress);
            // Moving the start back two days and broadcasting Update with deltaTime 1 to every
            // root object lets the running controller notice that time is up.
            QuestManager.CurrentQuest.StartTime = System.DateTime.Now.AddDays(-2);
            Time.deltaTime = 1;
            foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                root.BroadcastMessage("Update");
            Assert.Equal(QuestState.Failed, QuestManager.CurrentQuestState);
            Assert.Single(finished);
            // Time that has run out reads as zero rather than a negative value.
            Assert.Equal("00m 00s", QuestManager.CurrentQuest.Controller.GetRemainingTimeString());
        }

        [Fact]
        public void QuestDialogShowsProgressHandsOutEachPrizeTheBarPassesAndContinueEndsTheQuest()
        {
            // The inactive marker is wired as a template for prize markers.
            var marker = new GameObject("Marker");
            marker.SetActive(false);
            Wire(marker.AddComponent<GoalMarker>());
            var go = new GameObject("QuestDialog");
            // The dialog stays inactive while its fields are wired, so its handlers run on
            // activation with every field set. The bar width of 300 gives the markers a length to
            // be placed along.
            go.SetActive(false);
            var dialog = Wire(go.AddComponent<QuestDialog>(), ("prizeMarkerPrefab", marker),
                ("mainGoalMarker", Wire(new GameObject("MainMarker").AddComponent<GoalMarker>())));
            ((UISprite)Get(dialog, "progressBarBackground")).width = 300;
            go.SetActive(true);
            QuestManager.StartNewQuest();
            Play(Reef, true);

            // After one win the bar has passed the first goal, so costume 1 is already unlocked
            // and costume 2 is not.
            dialog.TryShowQuestProgress();
            Assert.Equal("Win 3 shows", ((UILabel)Get(dialog, "descriptionLabel")).text);
            Assert.Equal("1", ((UILabel)Get(dialog, "progressLabel")).text);
            Assert.True(CostumeDatabase.GetCostumeItem(1).IsUnlocked);
            Assert.False(CostumeDatabase.GetCostumeItem(2).IsUnlocked);

            GameObject continueButton = (GameObject)Get(dialog, "continueButton");
            // The first Continue comes while the quest is still running; the quest goes on
            // counting the next two wins.
            continueButton.SendMessage("OnClick");
            Play(Reef, true);
            Play(Reef, true);
            // At 3 wins the second prize, costume 2, is handed out and the win message is shown.
            dialog.TryShowQuestProgress();
            Assert.True(CostumeDatabase.GetCostumeItem(2).IsUnlocked);
            Assert.True(((UILabel)Get(dialog, "winMessageLabel")).gameObject.activeSelf);

            // Continue after success ends the quest and hides the dialog.
            continueButton.SendMessage("OnClick");
            Assert.Null(QuestManager.CurrentQuest);
            Assert.False(go.activeSelf);
        }
    }
}
