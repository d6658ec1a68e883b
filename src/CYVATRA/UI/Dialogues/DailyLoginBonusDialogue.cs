/*
 * Daily login bonus dialog that lays out a row of day slots for the current five-day cycle, marks
 * past days as collected and highlights today. On Collect it credits coins and hands over to
 * DailyLoginRewardDialogue. Show stores the day number and a callback; UpdateData takes the cycle
 * position from currentDay modulo interval and picks either a normal layout or a treasure-day
 * layout with a chest. On a treasure day Collect plays the chest animation, particles and a
 * delayed sound, and credits only after the animation plus a pause; on other days it credits at
 * once.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Localization;
using elbeRo.Singleton;
using CYVATRA.PowerUp;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    public sealed class DailyLoginBonusDialogue : AbstractDialog<DailyLoginBonusDialogue>
    {
        [Serializable]
        public struct Day
        {
            public string name;
            public UISprite coins;
            public UISprite background;
            public UISprite tick;
            public UILabel day;
            public UILabel coinsLabel;
            public GameObject selection;
        }

        [SerializeField] private UILabel descriptionLabel;
        [SerializeField] private GameObject collectButton;

        [SerializeField] private UILabel specialDayLabel;
        [SerializeField] private GameObject specialDayChest;
        [SerializeField] private Animator chestAnimator;
        [SerializeField] private ParticleSystem chestOpenParticles;

        [SerializeField] private GameObject topSlot;
        [SerializeField] private GameObject bottomSlot;

        private Action onCollect;
        private int currentDay;
        /// <summary>
        /// Records whether topSlot and bottomSlot have swapped positions. Because the dialog
        /// instance is reused, this flag makes the swap happen once on a treasure day and be undone
        /// on the next normal day.
        /// </summary>
        private bool swapped;

        [SerializeField] private List<Day> daySlots = new List<Day>();

        [SerializeField] private float stayOpenAfterAnimation = 2.0f;

        /// <summary>
        /// Coins for days 1 to 5, looked up by index day - 1. For days past the table, AddReward
        /// falls back to defaultReward, or to specialReward on multiples of interval; UpdateData
        /// falls back to defaultReward only.
        /// </summary>
        private List<int> rewardsTable = new List<int>() { 250, 500, 750, 1000, 3000 };
        private int defaultReward = 1000;
        private int specialReward = 3000;
        private int interval = 5;

        #region Public methods
        public void Show(int currentDay, Action onCollect)
        {
            this.currentDay = currentDay;
            this.onCollect = onCollect;

            ShowInternal();
        }
        #endregion

        public override void UpdateData()
        {
            // These are the position within the five-day cycle and the first day of that cycle.
            // Example: currentDay 7 gives 7 % 5 = 2 and indexOfDay 7 - 2 + 1 = 6, so the row
            // starts at day 6 and the next treasure day is 6 - 1 + 5 = 10.
            var valueToCompareWith = currentDay % interval;
            var indexOfDay = currentDay - valueToCompareWith + 1;

            // A treasure day is any nonzero multiple of interval, such as 5 or 10. Day 0 is
            // excluded so a first launch counts as a normal day.
            bool isSpecialDay = valueToCompareWith == 0 && currentDay != 0;

            if (currentDay == 0) // first time  there is no day0 it should start at 1
                valueToCompareWith = 1;

            if (isSpecialDay)
            {
                if (!swapped)
                {
                    var temp = topSlot.transform.position;
                    topSlot.transform.position = bottomSlot.transform.position;
                    bottomSlot.transform.position = temp;

                    swapped = true;
                }

                descriptionLabel.text = Localizer.Get("treasure_day_txt");
                string day = Localizer.Get("day_daily_bonus_txt");
                day = day.Substitute(new Dictionary<string, string> { { "{DAY}", currentDay.ToString() } });
                specialDayLabel.text = day;

                // On a treasure day every slot previews the following days at half alpha. Example:
                // currentDay 5 labels the slots 6, 7 and onward; ElementAtOrDefault(6 + i) falls
                // past the table, so each slot shows defaultReward 1000.
                for (int i = 0; i < daySlots.Count; i++)
                {
                    string slotDay = Localizer.Get("day_daily_bonus_txt");
                    slotDay = slotDay.Substitute(new Dictionary<string, string> { { "{DAY}", (currentDay + i + 1).ToString() } });

                    daySlots[i].day.text = slotDay;
                    daySlots[i].day.alpha = 0.5f;

                    daySlots[i].coins.enabled = true;
                    daySlots[i].coins.alpha = 0.5f;

                    daySlots[i].background.enabled = false;
                    daySlots[i].tick.enabled = false;
                    daySlots[i].coinsLabel.enabled = true;
                    daySlots[i].coinsLabel.alpha = 0.5f;

                    daySlots[i].selection.SetActive(false);

                    int reward = rewardsTable.ElementAtOrDefault((currentDay + i + 1));
                    int newReward = reward != 0 ? reward : defaultReward;
                    daySlots[i].coinsLabel.text = "+" + newReward.IntToStringCulture();
                }
            }
            else
            {
                if (swapped)
                {
                    var temp = topSlot.transform.position;
                    topSlot.transform.position = bottomSlot.transform.position;
                    bottomSlot.transform.position = temp;

                    swapped = false;
                }

                string specialReward = Localizer.Get("special_reward_txt");
                specialReward = specialReward.Substitute(new Dictionary<string, string> { { "{DAY}", (indexOfDay - 1 + interval).ToString() } });

                descriptionLabel.text = specialReward;

                for (int i = 0; i < daySlots.Count; i++)
                {
                    // Days at or after today's cycle position are open, and earlier days are shown
                    // collected with a tick. Example: currentDay 3 gives indexOfDay 1, so days 1
                    // and 2 get ticks, day 3 is today with rewardsTable[2] = 750, and day 4 shows
                    // 1000.
                    if ((indexOfDay + i) % interval >= valueToCompareWith)
                    {
                        // With currentDay 0 the compare value was raised to 1, so slot 0 (day 1)
                        // is today and shows rewardsTable[0] = 250.
                        bool isCurrentDay = (indexOfDay + i) % interval == valueToCompareWith;

                        string day = Localizer.Get("day_daily_bonus_txt");
                        day = day.Substitute(new Dictionary<string, string> { { "{DAY}", (indexOfDay + i).ToString() } });

                        daySlots[i].day.text = isCurrentDay ? Localizer.Get("today_daily_bonus_txt") : day;
                        daySlots[i].day.alpha = isCurrentDay ? 1f : 0.5f;

                        daySlots[i].coins.enabled = true;
                        daySlots[i].coins.alpha = isCurrentDay ? 1f : 0.5f;

                        daySlots[i].background.enabled = false;
                        daySlots[i].tick.enabled = false;
                        daySlots[i].coinsLabel.enabled = true;
                        daySlots[i].coinsLabel.alpha = isCurrentDay ? 1f : 0.5f;

                        daySlots[i].selection.SetActive(isCurrentDay);

                        int reward = rewardsTable.ElementAtOrDefault((indexOfDay + i - 1));
                        int newReward = reward != 0 ? reward : defaultReward;
                        daySlots[i].coinsLabel.text = "+" + newReward.IntToStringCulture();
                    }
                    else
                    {
                        string day = Localizer.Get("day_daily_bonus_txt");
                        day = day.Substitute(new Dictionary<string, string> { { "{DAY}", (indexOfDay + i).ToString() } });

                        daySlots[i].day.text = day;
                        daySlots[i].day.alpha = 1f;

                        daySlots[i].coins.enabled = false;
                        daySlots[i].coins.alpha = 1f;

                        daySlots[i].background.enabled = true;
                        daySlots[i].tick.enabled = true;
                        daySlots[i].coinsLabel.enabled = false;
                        daySlots[i].coinsLabel.alpha = 1f;

                        daySlots[i].selection.SetActive(false);
                    }
                }
                string specialDay = Localizer.Get("day_daily_bonus_txt");
                specialDay = specialDay.Substitute(new Dictionary<string, string> { { "{DAY}", (indexOfDay - 1 + interval).ToString() } });
                specialDayLabel.text = specialDay;
            }
            // Collect's collider is re-enabled and its handler reassigned on each refresh, because
            // the click handler disables the collider to block a second collection.
            if (collectButton)
            {
                collectButton.GetComponent<Collider>().enabled = true;
                UIEventListener.Get(collectButton).onClick = HandleCollectButtonClickedEvent;
            }
        }

        private void HandleCollectButtonClickedEvent(GameObject go)
        {
            if (collectButton != null)
                collectButton.GetComponent<Collider>().enabled = false;

            var valueToCompareWith = currentDay % interval;
            bool isSpecialDay = valueToCompareWith == 0 && currentDay != 0;

            if (isSpecialDay)
            {
                // This sets the chest animator's Open flag. The state length read next belongs to
                // the state the animator is in on this frame, and it drives both delays below.
                chestAnimator.SetBool("Open", true);

                float duration = chestAnimator.GetCurrentAnimatorStateInfo(0).length;

                if (chestOpenParticles)
                    chestOpenParticles.Play();

                // The sound plays halfway through that length, and the reward comes after the full
                // length plus stayOpenAfterAnimation. With a 1 second state and the default 2,
                // that is 0.5 and 3 seconds.
                elbeRo.General.Coroutine.Create(WaitAndPlaySound(duration / 2.0f), true);
                elbeRo.General.Coroutine.Create(WaitAndRewardPlayer(duration + stayOpenAfterAnimation), true);
            }
            else
            {
                AddReward();
            }
        }

        private System.Collections.IEnumerator WaitAndRewardPlayer(float delay)
        {
            yield return new WaitForSeconds(delay);

            AddReward();
        }

        private System.Collections.IEnumerator WaitAndPlaySound(float delay)
        {
            yield return new WaitForSeconds(delay);

            elbeRo.Audio.AudioManager.Play("Gaming-Add Point", null);
        }

        private void AddReward()
        {
            // The reward for day n is rewardsTable[n - 1], and day 0, the first launch, is paid as
            // day 1, as UpdateData shows it; past the table, the zero it returns falls back by
            // cycle position. Example: day 3 gives 750, day 7 gives defaultReward 1000, and day 10
            // gives specialReward 3000.
            int reward = rewardsTable.ElementAtOrDefault(Math.Max(currentDay, 1) - 1);
            if (reward == 0)
            {
                reward = currentDay % interval != 0 ? defaultReward : specialReward;
            }

            LocalPlayer.AddCredits(reward, MoneyType.Coin, SpilGames.Unity.Helpers.PlayerData.PlayerDataUpdateReasons.DailyBonus, "GameStart");

            // onCollect runs after the coins are credited and before the hide starts; the reward
            // dialog opens only once the hide completes.
            if (onCollect != null)
                onCollect();

            Hide(() =>
            {
                DailyLoginRewardDialogue.Instance.Show(reward);
            });
        }

        /// <summary>
        /// Blocker clicks, the base close-button handler and Escape all send a click to Collect
        /// here instead of closing the dialog.
        /// </summary>
        protected override void PerformDefaultAction()
        {
            collectButton.SendMessage("OnClick");
        }

        protected override void HandleEscapeEvent()
        {
            collectButton.SendMessage("OnClick");
        }
    }
}
