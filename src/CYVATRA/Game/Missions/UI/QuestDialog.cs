/*
 * Shows the current timed quest in a dialog: its description, a remaining-time label, and a
 * progress bar with a reward marker at each sub-goal's share of the quest target. Show registers a
 * QuestFinished listener, and Initialize binds the quest, hooks its timer, spawns pooled markers
 * and sets the bar to the progress last shown. When the show transition ends, AnimateProgress
 * tweens the bar to the quest's real progress and collects each goal's reward as the bar passes
 * it. lastShownProgress lives across openings, so only newly earned progress animates. The
 * continue button unhooks both listeners, finishes an ended quest, drops the quest reference and
 * runs the default dialog action.
 */
using CYVATRA.Game.Missions.Events;
using CYVATRA.Game.Missions.Records;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.EventSystems;
using elbeRo.Pooling;
using elbeRo.Audio;
using System;
using UnityEngine;
using System.Collections.Generic;
using CYVATRA.World;
using CYVATRA.Level;

namespace CYVATRA.Game.Missions.UI
{
    public class QuestDialog : CYVATRA.UI.Dialogues.AbstractDialog<QuestDialog>
    {
        #region Inspector Parameters

        [VerifyNotNull]
        [SerializeField]
        private UILabel descriptionLabel;

        [VerifyNotNull]
        [SerializeField]
        private GameObject prizeMarkerPrefab;

        [VerifyNotNull]
        [SerializeField]
        private GoalMarker mainGoalMarker;

        [VerifyNotNull]
        [SerializeField]
        private Transform prizeMarkerContainer;

        [VerifyNotNull]
        [SerializeField]
        private UILabel timerLabel;

        [VerifyNotNull]
        [SerializeField]
        private UILabel winMessageLabel;

        [VerifyNotNull]
        [SerializeField]
        private UILabel failedMessageLabel;

        [VerifyNotNull]
        [SerializeField]
        private GameObject continueButton;

        [Header("Progress Bar Settings")]
        [VerifyNotNull]
        [SerializeField]
        private UISprite progressBarSprite;

        /// <summary>
        /// Extra width added to the fill sprite beyond the indicator position: progress 0.5 on a
        /// 400-wide background puts the indicator at x=200 and makes the fill 244 wide.
        /// </summary>
        [SerializeField]
        private float barOffset = 44f;

        [VerifyNotNull]
        [SerializeField]
        private UISprite progressBarBackground;

        [VerifyNotNull]
        [SerializeField]
        private UILabel progressLabel;

        [VerifyNotNull]
        [SerializeField]
        private Transform progressIndicator;

        [SerializeField]
        private GoEaseType easeType;

        [Header("Effects")]
        [SerializeField]
        private GameObject barFilledFX;
        [SerializeField]
        private AudioObject barFilledSFX;

        [Header("Debug")]
        [SerializeField]
        [Range(0f, 1f)]
        private float debugProgress;

        #endregion

        #region Locals

        private int maxValue = 20;
        /// <summary>
        /// Sub-goal markers taken from the object pool; ClearMarkers creates the list on first use
        /// and returns every entry to the pool before a respawn.
        /// </summary>
        private List<GoalMarker> prizeMarkerInstances;

        private QuestRecord quest;
        private float currentProgress;
        /// <summary>
        /// Bar fraction already displayed to the player; -1 means nothing has been shown yet, so
        /// Initialize takes the quest's current value with no animation. TryShowNewQuest sets it to
        /// 0 so a fresh quest animates from empty.
        /// </summary>
        private float lastShownProgress = -1f;

        #endregion

        #region Properties

        /// <summary>
        /// The GoKit tween in AnimateProgress writes this through floatProp("CurrentProgress"), so
        /// renaming it breaks the animation. The setter reads quest, so it must only run while a
        /// quest is bound: 0.25 with a target of 40 shows "10" and moves the indicator a quarter of
        /// the background width.
        /// </summary>
        public float CurrentProgress
        {
            get
            {
                return currentProgress;
            }
            set
            {
                currentProgress = value;
                float barWidth = currentProgress * progressBarBackground.width;

                progressLabel.text = (currentProgress * quest.TargetValue).ToString("n0");

                progressIndicator.transform.localPosition = new Vector3(barWidth, 0, 0);
                progressBarSprite.width = Mathf.RoundToInt(barWidth + barOffset);
            }
        }

        #endregion

        #region Life Cycle

        protected override void OnAwake()
        {
            base.OnAwake();

            UIEventListener.Get(continueButton).onClick = HandleContinueButtonClicked;
            prizeMarkerPrefab.SetActive(false);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Without a current quest, onHide fires at once so the caller's flow goes on; onComplete
        /// is not called then.
        /// </summary>
        public void TryShowQuestProgress(Action onHide = null, Action onComplete = null)
        {
            if (QuestManager.CurrentQuest != null)
            {
                Show(onHide, onComplete);
            }
            else if (onHide != null)
            {
                onHide();
            }
        }

        public void TryShowNewQuest(Action onHide = null, Action onComplete = null)
        {
            // In world 1, levels 2 and below, no quest is started or shown and only onHide runs.
            if (WorldManager.CurrentWorld.WorldId == 1 && LevelManager.CurrentSelectedLevel.LevelId <= 2)
            {
                if (onHide != null)
                {
                    onHide();
                }
            }
            else
            {
                // A quest that was not started or has failed is replaced by a new one, and the
                // shown progress is reset to 0 so the whole bar animates.
                if (QuestManager.CurrentQuestState == QuestState.NotStarted || QuestManager.CurrentQuestState == QuestState.Failed)
                {
                    QuestManager.StartNewQuest();
                    lastShownProgress = 0f;
                }

                Show(onHide, onComplete);
            }
        }

        /// <summary>
        /// The progress tween starts only after the show transition completes; the caller's
        /// onComplete runs right after starting it and does not wait for the tween.
        /// </summary>
        public void Show(Action onHide = null, Action onComplete = null)
        {
            EventSystem.Instance.AddListener<QuestFinished>(HandleQuestFinishedEvent);
            if (Initialize())
            {
                ShowInternal(onHide, () =>
                {
                    AnimateProgress(quest.ProgressPercentage);

                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
            }
            else
            {
                Debug.LogError("Could not show quest dialog because initialization failed.");

                if (onHide != null)
                {
                    onHide();
                }
            }
        }

        /// <summary>
        /// Refreshes markers and the win, fail and timer labels for the bound quest;
        /// HandleQuestFinishedEvent calls it when the quest fails while the dialog is open.
        /// </summary>
        public override void UpdateData()
        {
            for (int i = 0; i < prizeMarkerInstances.Count; i++)
            {
                prizeMarkerInstances[i].UpdateData();
            }
            mainGoalMarker.UpdateData();

            NGUITools.SetActive(failedMessageLabel.gameObject, quest.QuestState == QuestState.Failed);
            NGUITools.SetActive(winMessageLabel.gameObject, quest.QuestState == QuestState.Successful);
            // The timer label stays visible on failure and is hidden only on success.
            NGUITools.SetActive(timerLabel.gameObject, quest.QuestState != QuestState.Successful);

            timerLabel.color = GetTimerColor();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Escape and blocker clicks both go through the continue button's OnClick, so they take
        /// the same cleanup path as a tap; without a button nothing happens.
        /// </summary>
        protected override void HandleEscapeEvent()
        {
            if (continueButton)
            {
#pragma warning disable elbeRo0009
                continueButton.SendMessage("OnClick");
#pragma warning restore elbeRo0009
            }
        }

        protected override void HandleBlockerClickedEvent(GameObject go)
        {
            if (continueButton)
            {
#pragma warning disable elbeRo0009
                continueButton.SendMessage("OnClick");
#pragma warning restore elbeRo0009
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns false only when there is no current quest; every other path binds the quest and
        /// fills the dialog.
        /// </summary>
        private bool Initialize()
        {
            quest = QuestManager.CurrentQuest;
            if (quest == null)
            {
                return false;
            }

            quest.Controller.Timer.OnTimerInterval += HandleTimerUpdate;
            quest.Controller.ReplaceOwnedRewards();

            SpawnGoalMarkers();

            // The shown value is reset when unset or when the quest now stands below it (for
            // example 0.1 after a previous 0.8), so the bar never starts ahead of the real value.
            if (lastShownProgress < 0 || quest.ProgressPercentage < lastShownProgress)
            {
                lastShownProgress = quest.ProgressPercentage;
            }
            CurrentProgress = lastShownProgress;
            // Continue stays hidden while progress remains to animate; AnimateProgress shows it
            // when done.
            NGUITools.SetActive(continueButton, quest.ProgressPercentage <= lastShownProgress);

            NGUITools.SetActive(failedMessageLabel.gameObject, quest.QuestState == QuestState.Failed);
            NGUITools.SetActive(winMessageLabel.gameObject, quest.QuestState == QuestState.Successful);
            NGUITools.SetActive(timerLabel.gameObject, quest.QuestState != QuestState.Successful);

            descriptionLabel.text = quest.GetLocalizedDescription();
            timerLabel.text = quest.Controller.GetRemainingTimeString();
            timerLabel.color = GetTimerColor();

            return true;
        }

        private void SpawnGoalMarkers()
        {
            ClearMarkers();

            for (int i = 0; i < quest.QuestGoals.Count; i++)
            {
                SubGoalRecord questReward = quest.QuestGoals[i];

                // A sub-goal of 10 in a quest target of 40 on a 400-wide background sits at x=100.
                float barPosition = ((float)questReward.TargetValue / quest.TargetValue) * progressBarBackground.width;

                GameObject marker = GameObjectPool.Instantiate(prizeMarkerPrefab, prizeMarkerContainer);
                marker.SetActive(true);
                marker.transform.localPosition = new Vector3(barPosition, 0, 0);

                GoalMarker prizeMarker = marker.GetComponent<GoalMarker>();
                prizeMarker.UpdateData(questReward, quest);
                prizeMarkerInstances.Add(prizeMarker);
            }

            mainGoalMarker.UpdateData(quest.MainGoal, quest);
        }

        private void ClearMarkers()
        {
            if (prizeMarkerInstances == null)
            {
                prizeMarkerInstances = new List<GoalMarker>();
                return;
            }

            // Every marker goes back to the pool before the list is emptied, so repeated spawns
            // reuse objects.
            int i = prizeMarkerInstances.Count;
            while (--i >= 0)
            {
                GameObjectPool.ReturnToPool(prizeMarkerInstances[i].gameObject);
            }
            prizeMarkerInstances.Clear();
        }

        private void UpdateSubGoalCompletion()
        {
            for (int i = 0; i < quest.QuestGoals.Count; i++)
            {
                SubGoalRecord subGoalRecord = quest.QuestGoals[i];
                if (subGoalRecord.PrizeCollected)
                    continue;

                // Converts the displayed fraction back to a quest value, so rewards follow what
                // the bar shows: 0.52 of 25 rounds to 13.
                int evaluationValue = Mathf.RoundToInt(CurrentProgress * quest.TargetValue);
                bool isFinished = subGoalRecord.GetIsFinished(evaluationValue);
 
                if (isFinished)
                {
                    CollectGoalReward(subGoalRecord);
                }
            }

            var mainGoalRecord = quest.MainGoal;
            // The main goal counts as reached only when the bar is full, not from its own target
            // value.
            bool isMainGoalFinished = CurrentProgress >= 1;
            if (!mainGoalRecord.PrizeCollected && isMainGoalFinished)
            {
                CollectGoalReward(mainGoalRecord);
            }
        }

        private void CollectGoalReward(SubGoalRecord subGoalRecord)
        {
            // Goals are matched by reference: the main marker first, otherwise every sub-goal
            // marker holding that record.
            if (mainGoalMarker.Goal == subGoalRecord)
            {
                mainGoalMarker.CollectGoalReward();
            }
            else
            {
                for (int i = 0; i < prizeMarkerInstances.Count; i++)
                {
                    if (prizeMarkerInstances[i].Goal == subGoalRecord)
                    {
                        prizeMarkerInstances[i].CollectGoalReward();
                    }
                }
            }
        }

        /// <summary>
        /// Tweens for 2 seconds to an absolute target, only when it exceeds the shown value or in
        /// debug. Each tween step checks goal completion; at the end the fill effect and sound
        /// play, the shown value is stored and continue appears.
        /// </summary>
        private void AnimateProgress(float targetProgress, Action onComplete = null, bool debug = false)
        {
            if (targetProgress > lastShownProgress || debug)
            {
                Go.to(this, 2f, new GoTweenConfig()
                    .setEaseType(easeType)
                    .floatProp("CurrentProgress", targetProgress, false)
                    .onUpdate((t) =>
                    {
                        UpdateSubGoalCompletion();

                    })
                    .onComplete((t) =>
                    {
                        GameObjectPool.Instantiate(barFilledFX, progressIndicator, progressIndicator.position);
                        AudioManager.Play(barFilledSFX);

                        lastShownProgress = targetProgress;
                        NGUITools.SetActive(continueButton, true);
                        if (onComplete != null)
                        {
                            onComplete();
                        }
                    })
                );
            }
            else
            {
                // With nothing to animate, goals are still checked at the current bar position so
                // uncollected rewards are handed out.
                UpdateSubGoalCompletion();
                NGUITools.SetActive(continueButton, true);
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        private Color GetTimerColor()
        {
            Color color = Color.yellow;
            // Red when the quest has failed or 5 minutes or less remain, otherwise yellow.
            if (quest.QuestState == QuestState.Failed || quest.Controller.GetRemainingTime().TotalMinutes <= 5)
            {
                color = Color.red;
            }
            return color;
        }

        #endregion

        #region Event handling

        private void HandleTimerUpdate()
        {
            timerLabel.text = quest.Controller.GetRemainingTimeString();
            timerLabel.color = GetTimerColor();
        }

        /// <summary>
        /// Only failure redraws the dialog here.
        /// </summary>
        private void HandleQuestFinishedEvent(QuestFinished e)
        {
            if (quest.QuestState == QuestState.Failed)
            {
                UpdateData();
            }
        }

        private void HandleContinueButtonClicked(GameObject go)
        {
            // Listeners are added on each Show and removed here, so every Show must be paired with
            // a continue click.
            EventSystem.Instance.RemoveListener<QuestFinished>(HandleQuestFinishedEvent);
            quest.Controller.Timer.OnTimerInterval -= HandleTimerUpdate;

            if (quest.QuestState == QuestState.Failed || quest.QuestState == QuestState.Successful)
            {
                QuestManager.FinishCurrentQuest();
            }

            // After this the quest is unbound; CurrentProgress and the timer handlers need it, so
            // nothing touching them may run until the next Show.
            quest = null;
            PerformDefaultAction();
        }

        #endregion

        #region Debugging

        /// <summary>
        /// Editor context-menu entry that tweens to the inspector value, even below the shown
        /// progress.
        /// </summary>
        [ContextMenu("Animate Progress")]
        private void DebugProgress()
        {
            AnimateProgress(debugProgress, null, true);
        }

        /// <summary>
        /// Refreshes the dialog and replays the tween from the current bar position to the quest's
        /// real progress.
        /// </summary>
        public void AnimateDebugProgress()
        {
            UpdateData();
            AnimateProgress(quest.ProgressPercentage, null, true);
        }

        #endregion
    }
}
