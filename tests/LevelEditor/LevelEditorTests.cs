// The level editor as the game ships it: its settings asset, its world entry, the scores of played
// levels, loading a saved level into the custom level slot and sharing the editor's level through
// the cloud store on this machine.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CYVATRA.LevelEditor;
using CYVATRA.LevelEditor.CloudStorage;
using CYVATRA.LevelEditor.Level;
using CYVATRA.LevelEditor.UI.Dialogues;
using CYVATRA.LevelEditor.UI.Listings;
using CYVATRA.Show.Tricks;
using CYVATRA.UI.Menu;
using CYVATRA.World;
using elbeRo.UI.Window;
using Parse;
using UnityEngine;
using Xunit;

namespace Tests.LevelEditor
{
    public class LevelEditorTests : Host
    {
        public LevelEditorTests()
        {
            // Statics carry over between tests, so each test starts with the store reachable and
            // an empty level cache.
            ParseLevelStore.Reachable = true;
            Utilities.LevelCache = new elbeRo.General.Cache<LevelType, SaveData[]>();
        }

        /// <summary>A wired dialog, woken.</summary>
        private static T Dialog<T>() where T : Component, new()
        {
            var go = new GameObject(typeof(T).Name);
            // The GameObject stays inactive while Wire fills the serialized fields, so the dialog
            // wakes only after they are set.
            go.SetActive(false);
            T dialog = Wire(go.AddComponent<T>());
            go.SetActive(true);
            return dialog;
        }

        /// <summary>
        /// Reads a dialog's serialized UILabel field and returns its text.
        /// </summary>
        private static string Label(Object dialog, string field) => ((UILabel)Get(dialog, field)).text;

        private static Dictionary<string, string> Trick(int id, float x, int y) =>
            new Dictionary<string, string> { { "Id", id.ToString() }, { "PositionX", x.ToString(CultureInfo.InvariantCulture) }, { "PositionY", y.ToString() }, { "PositionZ", "0" } };

        [Fact]
        public void SettingsFindTricksPickTheParseStoreOnceAndAddThisDeviceOnlyOnce()
        {
            Settings settings = Settings.Instance;
            // Trick 2 has a bonus time of 3.5 in the settings; no trick has ID 7.
            Assert.Equal(3.5f, settings.GetTrickItemByID(2).BonusTime);
            Assert.Null(settings.GetTrickItemByID(7));
            Assert.IsType<LevelEditorParse>(settings.GetCloudServiceImplementation());
            // The cloud service is created once and then returned as the same instance.
            Assert.Same(settings.GetCloudServiceImplementation(), settings.GetCloudServiceImplementation());

            CloudSave.SetString("deviceIds", "{\"deviceIds\":[\"tablet\"]}");
            // Called twice, the update adds this device's ID only once, after the stored tablet.
            settings.UpdateDeviceIds();
            settings.UpdateDeviceIds();
            Assert.Equal(new[] { "tablet", SystemInfo.deviceUniqueIdentifier }, JsonUtility.FromJson<DeviceIds>(CloudSave.GetString("deviceIds", "")).deviceIds);
        }

        [Fact]
        public void EditorWorldShowsTheLockedMessageUntilItsLevelHasAStarThenOpensTheEditor()
        {
            var error = Dialog<ErrorMessageDialogue>();
            var create = new GameObject("LevelEditorCreate").AddComponent<UIMDSMenu>();
            create.gameObject.SetActive(false);
            var answers = new List<bool>();

            // While level 1 has no star, the callback gets false and the error dialog shows the
            // locked message.
            Utilities.LevelEditorWorld.TryInteraction(answers.Add);
            Assert.Equal("Win a star in the first level to build your own shows.", Label(error, "messageLabel"));
            Assert.False(create.gameObject.activeSelf);

            // One star in level 1 opens the create menu, and the callback then gets true.
            PlayerPrefs.SetInt("Level.1.Stars", 1);
            Utilities.LevelEditorWorld.TryInteraction(answers.Add);
            Assert.Same(create, MenuManager.Instance.CurrentMenu);
            Assert.Equal(new[] { false, true }, answers);
        }

        [Fact]
        public void ScoresUpdateAKnownLevelAndKeepOnlyTheLast40Levels()
        {
            Utilities.AddScore(new KeyValuePair<string, int>("first", 1));
            // A second score for the same level replaces the first, so 1 becomes 3.
            Utilities.AddScore(new KeyValuePair<string, int>("first", 3));
            Assert.Equal(3, Utilities.GetScore("first"));
            // Forty new levels push out the oldest entry, "first". A level that is no longer kept
            // reads as 0.
            for (int i = 0; i < 40; i++)
                Utilities.AddScore(new KeyValuePair<string, int>("level" + i, 2));
            Assert.Equal(0, Utilities.GetScore("first"));
            Assert.Equal(2, Utilities.GetScore("level39"));
            Assert.Equal(40, Utilities.LevelScores.Count);
        }

        [Fact]
        public void LoadLevelTurnsSavedTricksIntoTricksetsWithTheCoinObjectiveArenaAndOwnership()
        {
            var level = new SaveData
            {
                Id = "reef-show", Creator = SystemInfo.deviceUniqueIdentifier,
                Tricksets = { new List<Dictionary<string, string>> { Trick(0, 1, 2), Trick(1, 3.5f, 4) }, new List<Dictionary<string, string>> { Trick(2, 5, 6) } },
                Data = { { "World", 1 }, { "Regular", 0 } },
            };
            Utilities.CurrentEditorLevel = level;
            level = Utilities.CurrentEditorLevel;

            CustomLevelData custom = Utilities.CustomLevel;
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German culture writes decimals with a comma. Loading under it shows the saved "3.5"
            // is still read as 3.5.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Utilities.LoadLevel(custom, level);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            var first = (ObstacleTrickset)custom.OrderedTricksets[0];
            // The coin objective comes first, then one prefab per saved trick in order: ID 0 as
            // Coin, ID 1 as Ring.
            Assert.Equal(new[] { "CoinCollectObjective", "Coin", "Ring" }, first.TrickPrefabs.Select(e => e.Prefab.name));
            Assert.Equal(new Vector3(3.5f, 4, 0), first.TrickPrefabs[2].Position);
            Assert.Equal(2f, first.TimeBonus);
            // The second trickset holds trick 2 alone, and its bonus matches trick 2's 3.5 from
            // the settings.
            Assert.Equal(3.5f, ((ObstacleTrickset)custom.OrderedTricksets[1]).TimeBonus);
            Assert.Equal(ShowType.EventShow, custom.ShowType);
            // The level counts as owned because its Creator is this device's ID.
            Assert.True(custom.IsOwnedByPlayer);
            Assert.Equal("reef-show", Utilities.LastLevelLoaded.Id);
        }

        [Fact]
        public void SharingStoresTheLevelUnderANewIdAndPutsItFirstInTheCachedLists()
        {
            // Sharing uses the loading dialog, so one has to be wired into the scene.
            Dialog<LoadingDialogue>();
            Utilities.LevelCache.Set(LevelType.Latest, new[] { new SaveData { Id = "older" } });
            Utilities.CurrentEditorLevel = new SaveData { Id = "wip", Creator = "me" };
            bool done = false;

            Utilities.ShareLevel(() => done = true);
            Assert.True(done);
            // The shared copy goes to index 0 of the Latest list, ahead of the cached older level.
            SaveData shared = Utilities.LevelCache.Get(LevelType.Latest)[0];
            Assert.True(shared.Submitted);
            Assert.NotEqual("wip", shared.Id);
            // The store keeps each level in its folder as a JSON file named after the new ID.
            Assert.True(File.Exists(Path.Combine(ParseLevelStore.Folder, shared.Id + ".json")));
            Assert.Equal("older", Utilities.LevelCache.Get(LevelType.Latest)[1].Id);
            // The User list was never cached and stays unset.
            Assert.Null(Utilities.LevelCache.Get(LevelType.User));
        }

        [Fact]
        public void AFailedShareShowsTheNotSharedDialogAndLeavesTheCachesAlone()
        {
            Dialog<LoadingDialogue>();
            var saved = Dialog<LevelSavedDialogue>();
            Utilities.LevelCache.Set(LevelType.Latest, new SaveData[0]);
            Utilities.CurrentEditorLevel = new SaveData { Id = "wip" };
            // With the store unreachable, the share fails.
            ParseLevelStore.Reachable = false;

            Utilities.ShareLevel();
            Assert.True(saved.gameObject.activeSelf);
            Assert.Equal("Not shared", Label(saved, "titleLabel"));
            Assert.Empty(Utilities.LevelCache.Get(LevelType.Latest));
            // The editor level is not marked as submitted.
            Assert.False(Utilities.CurrentEditorLevel.Submitted);
        }

        [Fact]
        public void UnlockingEveryEditorItemBuysEachBackgroundAndTrick()
        {
            Utilities.UnlockAllEditorItems();
            Assert.Equal("Reef", Settings.Instance.Worlds.Single().name);
            // The merge function counts the background as bought if either the local copy or the
            // cloud copy says so.
            Assert.True(CloudSave.GetBool("BackgroundBought1", (local, cloud) => local || cloud));
            Assert.All(Settings.Instance.Tricks, t => Assert.True(t.IsBought));
        }

        [Fact]
        public void PositionsTurnIntoListsAndBackAndWorldObjectsMapOntoTheScreenPlane()
        {
            var position = new Vector3(1, 2, 3);
            Assert.Equal(position, Utilities.ListToVector3(Utilities.Vector3ToList(position)));
            // A WorldCamera with a Camera on the same GameObject is set up for the mapping.
            new GameObject("WorldCamera").AddComponent<WorldCamera>().gameObject.AddComponent<Camera>();
            var ring = new GameObject("Ring");
            ring.transform.position = position;
            // The world point (1, 2, 3) keeps its x and y, and its z is flattened to 0.
            Assert.Equal(new Vector3(1, 2, 0), Utilities.TransformWorldObjectPosition(ring.transform));
        }
    }
}
