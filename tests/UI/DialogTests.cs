// The dialogs on the window framework, the deal banner, the rewarded video button and the surprise
// chest, with the ad network's video made ready and closed as the host does.
using System.Collections.Generic;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.Shop;
using CYVATRA.UI;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Menu;
using CYVATRA.UI.PowerUp;
using elbeRo.Extensions;
using elbeRo.Platform;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.UI
{
    /// <summary>
    /// Drives the game's dialogs, the deal banner, the rewarded video button, the parental gate and
    /// the surprise chest by hand. Each is built as a GameObject tree, its fields are filled with
    /// Set by name, and then it gets the Unity messages (Awake, OnEnable, OnClick, Update) the
    /// engine would send. Frames stands in for the game loop: it fixes the delta time, broadcasts
    /// Update from every scene root and ends the input frame, so timed behaviour is counted in
    /// half-second frames. Videos are made ready and closed through AdNetwork, and only
    /// CloseVideo(true) leads to a payout or a try-out in these tests. The constructor resets the
    /// static state that tests change.
    /// </summary>
    public class DialogTests : Host
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test and undoes
        /// what an earlier test left in static state: the try-out costume, the iPhone platform the
        /// parental gate test switches to, and any pending video.
        /// </summary>
        public DialogTests()
        {
            ShopManager.CurrentTryOutCostume = null;
            Application.platform = RuntimePlatform.LinuxPlayer;
            // A video left ready or open by another test is played off unwatched.
            AdNetwork.ShowRewardedVideo(_ => { });
            AdNetwork.CloseVideo(false);
        }

        /// <summary>
        /// Parenting matters because Frames broadcasts Update only from root objects, and
        /// BroadcastMessage then carries it down to children made here.
        /// </summary>
        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        /// <summary>
        /// The Collider's enabled flag is what the tests read to tell whether a button can
        /// currently be clicked.
        /// </summary>
        private static GameObject Button(GameObject parent, string name)
        {
            GameObject button = Child(parent, name);
            button.AddComponent<Collider>();
            return button;
        }

        private static T Widget<T>(GameObject parent, string name) where T : Component, new() => Child(parent, name).AddComponent<T>();

        /// <summary>A dialog in the scene as Unity wakes it, with a close button and a blocker.</summary>
        private static T Dialog<T>(out GameObject close, out GameObject blocker, params (string field, object value)[] fields) where T : MonoBehaviour, new()
        {
            var go = new GameObject(typeof(T).Name);
            T dialog = go.AddComponent<T>();
            close = Button(go, "Close");
            blocker = Button(go, "Blocker");
            // The close button and blocker are set before the extra fields, so an extra tuple with
            // the same field name would overwrite them.
            Set(dialog, "closeButton", close);
            Set(dialog, "blocker", blocker);
            foreach (var (field, value) in fields)
                Set(dialog, field, value);
            // Awake is sent only after every field is set, so it sees all references; the first
            // test shows a dialog is inactive once Awake has run.
            go.SendMessage("Awake");
            return dialog;
        }

        /// <summary>
        /// A click is delivered as the OnClick message the UI components answer, not as a simulated
        /// pointer.
        /// </summary>
        private static void Click(GameObject button) => button.SendMessage("OnClick");

        /// <summary>Frames of dt seconds over the scene, as Unity runs them.</summary>
        private static void Frames(int count, float dt = 0.5f)
        {
            // One delta time holds for all frames of a call; at the default 0.5 s, Frames(4)
            // advances 2 s.
            Time.deltaTime = dt;
            for (int i = 0; i < count; i++)
            {
                foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                    root.BroadcastMessage("Update");
                Input.EndFrame();
            }
        }

        private static CostumeItem Costume(int id) => CostumeDatabase.GetCostumeItem(id);

        [Fact]
        public void ShowFillsTheDialogAndTheCloseButtonHidesIt()
        {
            var label = Widget<UILabel>(new GameObject("Labels"), "Coins");
            var dialog = Dialog<DailyLoginRewardDialogue>(out GameObject close, out _, ("coinsLabel", label));
            // A freshly awoken dialog starts hidden until Show is called.
            Assert.False(dialog.gameObject.activeSelf);

            dialog.Show(750);
            Assert.True(dialog.gameObject.activeSelf);
            // The amount is written with the culture-aware integer formatting, not as raw digits.
            Assert.Equal(750.IntToStringCulture(), label.text);
            // The close button's Collider is enabled only while the dialog is shown and is
            // disabled again when it closes.
            Assert.True(close.GetComponent<Collider>().enabled);

            Click(close);
            Assert.False(dialog.gameObject.activeSelf);
            Assert.False(close.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void BlockerAndEscapeCloseOnlyTheTopDialogAndRunItsOnHide()
        {
            var warning = Dialog<MoneyWarningDialogue>(out _, out GameObject blocker);
            var rotate = Dialog<RotateScreenDialogue>(out _, out GameObject rotateBlocker);
            int hidden = 0;

            // With a single dialog shown, its blocker closes it and runs the onHide callback
            // exactly once.
            warning.Show(() => hidden++);
            Assert.True(blocker.GetComponent<Collider>().enabled);
            Click(blocker);
            Assert.Equal(1, hidden);

            warning.Show(() => hidden++);
            // The rotate dialog is shown last, so it is on top; Escape, its blocker and Cancel all
            // leave it open, and none of them reaches the warning beneath, whose onHide count
            // stays at one.
            rotate.Show();
            Input.Release("Escape");
            Frames(1);
            Assert.True(warning.gameObject.activeSelf);
            Click(rotateBlocker);
            Assert.True(rotate.gameObject.activeSelf);

            Input.Release("Cancel");
            Frames(1);
            Assert.Equal(1, hidden);
            Assert.True(rotate.gameObject.activeSelf);
        }

        [Fact]
        public void EscapeClosesTheTopDialogThroughItsCloseButton()
        {
            var warning = Dialog<MoneyWarningDialogue>(out _, out _);
            int hidden = 0;
            // With only this dialog open, one frame after Escape it is hidden and its onHide has
            // run once, the same as with its close button.
            warning.Show(() => hidden++);
            Input.Release("Escape");
            Frames(1);
            Assert.Equal(1, hidden);
            Assert.False(warning.gameObject.activeSelf);
        }

        /// <summary>
        /// Builds a bonus dialog with five day slots whose widgets sit on their own root, and first
        /// awakes a reward dialog because the collect test checks DailyLoginRewardDialogue.Instance
        /// afterwards.
        /// </summary>
        private DailyLoginBonusDialogue DailyBonus(out GameObject collect, out List<DailyLoginBonusDialogue.Day> days, out Animator chest)
        {
            var ui = new GameObject("DailyUI");
            days = new List<DailyLoginBonusDialogue.Day>();
            for (int i = 0; i < 5; i++)
                days.Add(new DailyLoginBonusDialogue.Day
                {
                    coins = Widget<UISprite>(ui, "Coins"), background = Widget<UISprite>(ui, "Background"), tick = Widget<UISprite>(ui, "Tick"),
                    day = Widget<UILabel>(ui, "Day"), coinsLabel = Widget<UILabel>(ui, "CoinsLabel"), selection = Child(ui, "Selection")
                });
            // The Animator is handed back so the treasure-day test can read its Open parameter.
            chest = ui.AddComponent<Animator>();
            var go = new GameObject("DailyLoginRewardDialogue");
            Set(go.AddComponent<DailyLoginRewardDialogue>(), "coinsLabel", Widget<UILabel>(ui, "Reward"));
            go.SendMessage("Awake");
            collect = null;
            return Dialog<DailyLoginBonusDialogue>(out collect, out _, ("collectButton", collect = Button(ui, "Collect")),
                ("descriptionLabel", Widget<UILabel>(ui, "Description")), ("specialDayLabel", Widget<UILabel>(ui, "Special")),
                ("topSlot", Child(ui, "Top")), ("bottomSlot", Child(ui, "Bottom")), ("chestAnimator", chest), ("daySlots", days));
        }

        [Fact]
        public void DailyBonusMarksCollectedDaysAndTodayAndCollectingPaysAndShowsTheReward()
        {
            var dialog = DailyBonus(out GameObject collect, out var days, out _);
            int collected = 0;
            // With Show(3), slots 0 and 1 get ticks, slot 2 is marked Today with its selection and
            // coin amount, and slot 3 still shows its day number, Day 4.
            dialog.Show(3, () => collected++);

            Assert.True(days[0].tick.enabled);
            Assert.True(days[1].tick.enabled);
            Assert.Equal("Today", days[2].day.text);
            Assert.True(days[2].selection.activeSelf);
            Assert.Equal("+" + 750.IntToStringCulture(), days[2].coinsLabel.text);
            Assert.Equal("Day 4", days[3].day.text);

            Click(collect);
            // Collecting pays 750 coins, runs the callback once, hides the bonus dialog and shows
            // the reward dialog.
            Assert.Equal(750, LocalPlayer.GetCredits(MoneyType.Coin));
            Assert.Equal(1, collected);
            Assert.False(dialog.gameObject.activeSelf);
            Assert.True(DailyLoginRewardDialogue.Instance.gameObject.activeSelf);

            // The first launch is day 0, shown and paid as day 1.
            dialog.Show(0, null);
            // A null callback is accepted; collecting still pays, bringing the total to 750 + 250
            // = 1000.
            Assert.Equal("+" + 250.IntToStringCulture(), days[0].coinsLabel.text);
            Click(collect);
            Assert.Equal(750 + 250, LocalPlayer.GetCredits(MoneyType.Coin));
        }

        [Fact]
        public void OnATreasureDayTheChestOpensAndPaysOnlyAfterItsAnimation()
        {
            var dialog = DailyBonus(out GameObject collect, out var days, out Animator chest);
            // Show(5) puts Day 6 in the first slot, so the five slots no longer start at day 1.
            dialog.Show(5, null);
            Assert.Equal("Day 6", days[0].day.text);

            // On this day the click only sets the chest's Open parameter; the coins wait for the
            // animation.
            Click(collect);
            Assert.True(chest.GetBool("Open"));
            Input.Release("Escape");
            // Five frames of 0.5 s are 2.5 s and pay nothing, even with Escape released; two more
            // make 3.5 s and pay 3000, so the payout falls within that last second.
            Frames(5);
            Assert.Equal(0, LocalPlayer.GetCredits(MoneyType.Coin));
            Frames(2);
            Assert.Equal(3000, LocalPlayer.GetCredits(MoneyType.Coin));
        }

        [Fact]
        public void CopyrightShowsTheVersionAndOpensItsLinks()
        {
            var go = new GameObject("Buttons");
            var label = Widget<UILabel>(go, "Version");
            var (terms, privacy, parents) = (Button(go, "Terms"), Button(go, "Privacy"), Button(go, "Parents"));
            // The three link fields and the two loca IDs are passed as plain values, like the
            // widget references.
            var dialog = Dialog<CopyrightDialogue>(out _, out _, ("termsOfUseButton", terms), ("privacyPolicyButton", privacy),
                ("parentsButton", parents), ("versionLabel", label), ("softwareVersionLocaID", "software_version_txt"),
                ("unityCopyrightLocaID", "unity_copyright_txt"), ("privacyPolicyURL", "https://privacy"), ("termsOfUseURL", "https://terms"),
                ("parentsURL", "https://parents"));
            dialog.Show();
            Assert.Equal("Version " + RuntimePlayerSettings.BundleVersion + "\nMade with Unity", label.text);
            // Each click is checked at once because Application.lastOpenedURL holds only the
            // latest URL, so every button is matched to its own link separately.
            Click(terms);
            Assert.Equal("https://terms", Application.lastOpenedURL);
            Click(privacy);
            Assert.Equal("https://privacy", Application.lastOpenedURL);
            Click(parents);
            Assert.Equal("https://parents", Application.lastOpenedURL);
        }

        [Fact]
        public void CostumeRewardShowsTheCostumeUntilOk()
        {
            var go = new GameObject("Reward");
            var sprite = Widget<UISprite>(go, "Costume");
            GameObject ok = Button(go, "Ok");
            var dialog = Dialog<CostumeRewardDialogue>(out _, out _, ("okButton", ok), ("titleLabel", Widget<UILabel>(go, "Title")), ("costumeSprite", sprite));
            // The sprite takes the costume's sprite name, and the Ok button, not the close button,
            // hides the dialog.
            dialog.Show(Costume(2));
            Assert.Equal("Diver", sprite.spriteName);
            Click(ok);
            Assert.False(dialog.gameObject.activeSelf);
        }

        [Fact]
        public void RecommendedCostumeNeedsAVideoAndAWatchedVideoStartsTheTryOut()
        {
            var go = new GameObject("Recommended");
            GameObject watch = Button(go, "Watch");
            var dialog = Dialog<RecommendedCostumeDialog>(out _, out _, ("watchVideoButton", watch), ("costumeSprite", Widget<UISprite>(go, "Costume")));
            int done = 0;
            // Without a ready video TryShow returns false and still runs the callback at once, so
            // a caller waiting on it goes on.
            Assert.False(dialog.TryShow(() => done++));
            Assert.Equal(1, done);

            AdNetwork.MakeVideoReady();
            Assert.True(dialog.TryShow(() => done++));
            Click(watch);
            // Closing the video unwatched sets no try-out costume but still hides the dialog.
            AdNetwork.CloseVideo(false);
            Assert.Null(ShopManager.CurrentTryOutCostume);
            Assert.False(dialog.gameObject.activeSelf);

            // The costume was shown once as recommended, so the next one is offered.
            AdNetwork.MakeVideoReady();
            Assert.True(dialog.TryShow());
            Click(watch);
            AdNetwork.CloseVideo(true);
            // A watched video makes the newly offered costume the try-out costume.
            Assert.Same(Costume(1), ShopManager.CurrentTryOutCostume);
        }

        [Fact]
        public void TryMorePowerfulCostumeRestartsTheLevelWithTheCostumeAfterAWatchedVideo()
        {
            var level = Asset<RegularLevelData>("Level 3");
            // A level is running first so that the dialog has a level controller to replace.
            LevelManager.StartLevel(level);
            var go = new GameObject("TryMore");
            GameObject tryOut = Button(go, "TryOut");
            var dialog = Dialog<TryMorePowerfulCostumeDialog>(out _, out _, ("tryOutButton", tryOut), ("tryOutSprite", Widget<UISprite>(go, "Costume")));
            dialog.Show();
            // With no video ready, Show leaves the dialog hidden.
            Assert.False(dialog.gameObject.activeSelf);

            AdNetwork.MakeVideoReady();
            dialog.Show();
            // Kept to prove that a watched video brings a new level controller that plays the same
            // level data.
            LevelController before = LevelManager.CurrentLevelController;
            Click(tryOut);
            AdNetwork.CloseVideo(true);
            Assert.NotNull(ShopManager.CurrentTryOutCostume);
            Assert.False(dialog.gameObject.activeSelf);
            Assert.NotSame(before, LevelManager.CurrentLevelController);
            Assert.Same(level, LevelManager.CurrentLevelController.Level);
        }

        [Fact]
        public void PowerUpDialogueShowsBothPowersOffersATryOutAndIgnoresTheBlocker()
        {
            var go = new GameObject("PowerUps");
            // Each slot gets its viewVideoButton and buyButton as child objects of the slot
            // itself.
            PowerUpSlot Slot(string name)
            {
                var slot = Widget<PowerUpSlot>(go, name);
                Set(slot, "viewVideoButton", Child(slot.gameObject, "Video"));
                Set(slot, "buyButton", Child(slot.gameObject, "Buy"));
                return slot;
            }
            var (slot1, slot2) = (Slot("Slot1"), Slot("Slot2"));
            GameObject container = Child(go, "TryOut");
            var dialog = Dialog<PowerUpDialogue>(out _, out GameObject blocker, ("slot01", slot1), ("slot02", slot2),
                ("containerTable", Widget<UITable>(go, "Table")), ("tryOutContainer", container), ("tryOutButton", Button(go, "TryOutButton")),
                ("tryOutSprite", Widget<UISprite>(go, "Costume")));
            var power1 = Asset<CYVATRA.PowerUp.Parachute>("Parachute");
            var power2 = Asset<CYVATRA.PowerUp.DoubleJump>("DoubleJump");

            // Show puts power2 in the second slot; the try-out container stays hidden while no
            // video is ready.
            dialog.Show(power1, power2);
            Assert.Same(power2, slot2.Power);
            Assert.True(slot1.gameObject.activeSelf);
            Assert.False(container.activeSelf);
            // The blocker does not close this dialog, so CloseDialogue is called to close it
            // before the second Show.
            Click(blocker);
            Assert.True(dialog.gameObject.activeSelf);
            dialog.CloseDialogue();

            // Once a video is ready, the same Show call also reveals the try-out container.
            AdNetwork.MakeVideoReady();
            dialog.Show(power1, power2);
            Assert.True(container.activeSelf);
        }

        [Fact]
        public void OnIOSTheParentalGateLetsTheVideoRunOnlyAfterTheRightAnswer()
        {
            var gate = new GameObject("Gate").AddComponent<UIParentalGate>();
            Set(gate, "questions", new List<Question> { new Question { question = "3 + 4?", result = "7" } });
            Set(gate, "questionLabel", Widget<UILabel>(gate.gameObject, "Question"));
            // Switched to iPhone only for this test; the constructor sets Linux again for the next
            // one.
            Application.platform = RuntimePlatform.IPhonePlayer;
            int passed = 0, failed = 0;
            // Showing the gate runs neither callback; an answer is needed first.
            gate.ShowIOS("Test", false, null, null, () => passed++, () => failed++);
            Assert.Equal(0, passed);
            // A wrong answer runs only the fail callback.
            gate.Answer("8");
            Assert.Equal((0, 1), (passed, failed));
            // Shown again without a fail callback; the right answer now runs the pass callback
            // once.
            gate.ShowIOS("Test", false, null, null, () => passed++);
            gate.Answer("7");
            Assert.Equal(1, passed);
        }

        [Fact]
        public void DealBannerShowsTheDealAndCountsDownUntilItHidesInTheNextScene()
        {
            IAPItemSettings deal = GameSettings.OrderedPromotionDeals[0];
            LocalPlayer.CurrentDealPromotion = deal;
            // The start is set to now minus (Duration − 1 s): with a duration D the deal began D −
            // 1 s ago, so about one second is left and a timer exists.
            PlayerPrefsManager.SetObject("Promotion.DealStart", System.DateTime.Now - deal.GetComponent<PromotionDealComponent>().Duration.Add(System.TimeSpan.FromSeconds(-1)));
            Assert.NotNull(LocalPlayer.DealPromotionTimer);
            SceneManager.LoadScene("Shop");

            var go = new GameObject("Deal");
            var button = go.AddComponent<DealPromotionButton>();
            var (timer, title, image) = (Widget<UILabel>(go, "Timer"), Widget<UILabel>(go, "Name"), Widget<UITexture>(go, "Image"));
            Set(button, "timerLabel", timer);
            Set(button, "dealNameLabel", title);
            Set(button, "imageTexture", image);
            // OnEnable fills the title, sizes the image and writes a non-empty countdown.
            go.SendMessage("OnEnable");
            Assert.Equal("Explorer Pack deal", title.text);
            Assert.Equal((256, 85), (image.width, image.height));
            Assert.NotEqual(string.Empty, timer.text);

            // The deal's start was set from DateTime.Now, so real time must pass for the last
            // second to run out; the frames after that hide the banner and end the deal.
            System.Threading.Thread.Sleep(1100);
            Frames(3);
            Assert.False(go.activeSelf);
            Assert.False(LocalPlayer.DealPromotionActive);
        }

        [Fact]
        public void RewardedVideoButtonGreysOutAtTheDailyLimitAndAWatchedVideoPays()
        {
            var menuObject = new GameObject("ChartboostVideo");
            var message = Widget<UILabel>(menuObject, "Message");
            Set(menuObject.AddComponent<UIChartboostVideoMenu>(), "messageLabel", message);
            var go = new GameObject("VideoButton");
            var checker = go.AddComponent<RewardedVideoChecker>();
            var (time, coins) = (Widget<UILabel>(go, "Time"), Widget<UILabel>(go, "Coins"));
            Set(checker, "timeLabel", time);
            Set(checker, "coinAmountLabel", coins);
            go.SendMessage("OnEnable");
            // The coin amount uses the n0 format, and the button is fully saturated while it is
            // still usable.
            Assert.Equal(GameSettings.RewardedVideoCoins.ToString("n0"), coins.text);
            Assert.Equal(1f, go.GetComponent<UIBaseSaturation>().saturation);

            AdNetwork.MakeVideoReady();
            go.SendMessage("OnClick");
            // A watched video pays RewardedVideoCoins once and activates the message menu.
            AdNetwork.CloseVideo(true);
            Assert.Equal(GameSettings.RewardedVideoCoins, LocalPlayer.GetCredits(MoneyType.Coin));
            Assert.True(menuObject.activeSelf);

            // Four more views are recorded straight at the General location to reach the daily
            // limit; one frame later the button is greyed to saturation 0 and its time label
            // shows.
            for (int i = 0; i < 4; i++)
                CYVATRA.Ads.RewardVideoData.AddWatched(CYVATRA.Ads.AdLocation.General);
            Frames(1);
            Assert.Equal(0f, go.GetComponent<UIBaseSaturation>().saturation);
            Assert.True(time.gameObject.activeSelf);
            AdNetwork.MakeVideoReady();
            go.SendMessage("OnClick");
            AdNetwork.CloseVideo(true);
            // The credits are unchanged, so a watched video at the limit pays nothing more.
            Assert.Equal(GameSettings.RewardedVideoCoins, LocalPlayer.GetCredits(MoneyType.Coin));
        }

        [Fact]
        public void SurpriseChestOpensAfterItsRewardTimeAndUnlocksThePrize()
        {
            var go = new GameObject("Chest");
            go.AddComponent<Animator>();
            var chest = go.AddComponent<SurpriseChest>();
            GameObject open = Child(go, "Open");
            var (icon, label) = (Widget<UISprite>(go, "Icon"), Widget<UILabel>(go, "Prize"));
            Set(chest, "button", open);
            Set(chest, "prizeIcon", icon);
            Set(chest, "prizeLabel", label);
            Set(chest, "previewMeshRoot", go.transform);
            // SetReward fills the label and takes the icon from the costume's sprite name.
            chest.SetReward(Costume(3), 1);
            Assert.Equal("New", label.text);
            Assert.Equal("Astronaut", icon.spriteName);

            SurpriseChest opened = null;
            chest.OnChestOpened = c => opened = c;
            // OpenChest hides the button at once; after two frames (1 s) the callback has not run,
            // after four (2 s) it has run with this chest and the costume is unlocked.
            chest.OpenChest();
            Assert.False(open.activeSelf);
            Frames(2);
            Assert.Null(opened);
            Frames(2);
            Assert.Same(chest, opened);
            Assert.True(Costume(3).IsUnlocked);
        }
    }
}
