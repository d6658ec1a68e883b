/*
 * Static helpers shared by the level editor screens. Scores for played shared levels live in a
 * bounded PlayerPrefs list: AddScore writes it and GetScore reads it. The work-in-progress level,
 * the last loaded level and the tutorial flag are persisted through properties that touch storage
 * on every access. LoadLevel turns a SaveData's serialized tricksets into trick elements inside a
 * CustomLevelData and picks the arena from the stored world and show type. ShareLevel starts a
 * coroutine that submits CurrentEditorLevel to the backend from Settings, drives a loading
 * dialogue, and on success prepends the level to the cached Latest and User lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using elbeRo.General;
using elbeRo.Platform;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.LevelEditor.CloudStorage;
using CYVATRA.LevelEditor.Level;
using CYVATRA.LevelEditor.Tricks;
using CYVATRA.LevelEditor.UI;
using CYVATRA.LevelEditor.UI.Dialogues;
using CYVATRA.LevelEditor.UI.Listings;
using CYVATRA.LevelEditor.World;
using CYVATRA.Level;
using CYVATRA.Show.Tricks;
using CYVATRA.World;
using UnityEngine;

namespace CYVATRA.LevelEditor
{
    /// <summary>
    /// Class holding leveleditor helper functions.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// tutorialStep starts at Placement and is only a static field, so it lasts for the
        /// session; TutorialCompleted is the stored flag.
        /// </summary>
        public enum LevelEditorTutorialStep
        {
            Placement,
            Playmode,
            Deleting,
            Completed
        }

        #region Fields

        private static LevelEditorWorld cachedWorld;
        public static LevelEditorTutorialStep tutorialStep = LevelEditorTutorialStep.Placement;
        /// <summary>
        /// Capacity of the score ring buffer that AddScore maintains.
        /// </summary>
        private static int maxScoresSaved = 40;

        #endregion

        #region Properties

        /// <summary>
        /// Per list type, the levels last cached; UpdateCachedList prepends newly shared levels
        /// here.
        /// </summary>
        public static Cache<LevelType, SaveData[]> LevelCache = new Cache<LevelType, SaveData[]>();
        public static Cache<LevelType, DateTime> TimeCache = new Cache<LevelType, DateTime>();

        public static bool TutorialCompleted
        {
            get 
            {
                // Both the getter and the setter give CloudSave an OR merge of the two values, so
                // a true on either side yields true.
                return CloudSave.GetBool("LevelEditorTutorialCompleted", (local, cloud) => local || cloud);
            }
            set 
            {
                CloudSave.SetBool("LevelEditorTutorialCompleted", value, (target, cloud) => target || cloud);
            }
        }

        public static LevelEditorWorld LevelEditorWorld
        {
            get
            {
                if (cachedWorld == null)
                    cachedWorld = CYVATRA.World.WorldDatabase.GetWorldsOfType<LevelEditorWorld>().FirstOrDefault();

                return cachedWorld;
            }
        }

        public static CustomLevelData CustomLevel
        {
            get { return LevelEditorWorld.CustomLevel; }
        }

        public static bool IsTestMode { get; set; }

        /// <summary>
        /// Each get deserializes a fresh list from PlayerPrefs. Changes to the returned list are
        /// therefore lost unless the list is assigned back, as AddScore does.
        /// </summary>
        public static List<KeyValuePair<string, int>> LevelScores
        {
            get { return PlayerPrefsManager.GetObject("LevelEditor.Cache.LevelStars", new List<KeyValuePair<string, int>>()); }
            set { PlayerPrefsManager.SetObject("LevelEditor.Cache.LevelStars", value); }
        }

        public static SaveData LastLevelLoaded
        {
            get { return PlayerPrefsManager.GetObject<SaveData>("LevelEditor.Cache.LastLevelLoaded"); }
            set 
            { 
                PlayerPrefsManager.SetObject("LevelEditor.Cache.LastLevelLoaded", value); 
            }
        }

        public static int LastScoreIndex
        {
            get { return PlayerPrefsManager.GetInt("LevelEditor.Cache.LevelStarsIndex"); }
            private set { PlayerPrefsManager.SetInt("LevelEditor.Cache.LevelStarsIndex", value); }
        }

        /// <summary>
        /// Setting null removes the stored key instead of saving a null object.
        /// </summary>
        public static SaveData CurrentEditorLevel
        {
            get { return PlayerPrefsManager.GetObject<SaveData>("LevelEditorCurrentWIP"); }
            set 
            {
                if (value != null)
                    PlayerPrefsManager.SetObject("LevelEditorCurrentWIP", value);
                else
                    PlayerPrefsManager.DeleteKey("LevelEditorCurrentWIP");
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Returns the stored score for levelId, or 0 when the level has no entry.
        /// </summary>
        public static int GetScore(string levelId)
        {
            int score = 0;
            int scoreIndex = LevelScores.FindIndex(t => t.Key == levelId);

            if (scoreIndex != -1)
                score = LevelScores[scoreIndex].Value;

            return score;
        }

        /// <summary>
        /// Keeps at most maxScoresSaved entries in a ring buffer. A score for a known level
        /// replaces its entry in place; a new level goes to slot LastScoreIndex, which is appended
        /// while the list is still growing. Example: with 40 entries and LastScoreIndex 40, a new
        /// level resets the index to 0, overwrites entry 0, and leaves the index at 1.
        /// </summary>
        public static void AddScore(KeyValuePair<string, int> score)
        {
            List<KeyValuePair<string, int>> currentLevelscores = LevelScores;

            int scoreIndex = currentLevelscores.FindIndex(t => t.Key == score.Key);

            if (scoreIndex != -1)
                currentLevelscores[scoreIndex] = score;
            else
            {
                if (LastScoreIndex >= maxScoresSaved)
                    LastScoreIndex = 0;

                if (currentLevelscores.Count == LastScoreIndex)
                    currentLevelscores.Add(score);
                else
                    currentLevelscores[LastScoreIndex] = score;

                LastScoreIndex += 1;
            }

            // Writes the whole list back; without this the change would stay in the local copy
            // only.
            LevelScores = currentLevelscores;
        }

        /// <summary>
        /// Expects at least three elements, read as x, y, z, which is the layout Vector3ToList
        /// produces.
        /// </summary>
        public static Vector3 ListToVector3(List<float> list)
        {
            return new Vector3(list[0], list[1], list[2]);
        }

        public static List<float> Vector3ToList(Vector3 vector)
        {
            var list = new List<float> {
                vector.x,
                vector.y,
                vector.z
            };

            return list;
        }

        /// <summary>
        /// Projects the world position to screen space through fromCamera, or the world camera when
        /// none is given. It then converts the screen point back to world space through toCamera,
        /// or the UI camera when none is given.
        /// </summary>
        public static Vector3 TransformWorldObjectPosition(Transform worldObject, Camera fromCamera = null, Camera toCamera = null)
        {
            Vector3 position = Vector3.zero;

            if (fromCamera != null)
                position = fromCamera.WorldToScreenPoint(worldObject.position);
            else
                position = WorldCamera.Instance.GetComponent<Camera>().WorldToScreenPoint(worldObject.position);

            // Drops the depth so the screen point is converted at zero distance from the target
            // camera.
            position.z = 0f;

            if (toCamera != null)
                position = toCamera.ScreenToWorldPoint(position);
            else
                position = UICamera.mainCamera.ScreenToWorldPoint(position);

            return position;
        }

        /// <summary>
        /// Does nothing when the level has no serialized tricksets. Otherwise trickset i of the
        /// save fills customLevel.OrderedTricksets[i], so the save must not hold more tricksets
        /// than the custom level provides. World and show type default to world 1 and event show
        /// when Data is null.
        /// </summary>
        public static void LoadLevel(CustomLevelData customLevel, SaveData level)
        {
            List<List<Dictionary<string, string>>> serializedTricksets = level.Tricksets;
            Dictionary<string, object> levelData = level.Data;

            if (serializedTricksets != null)
            {
                string debugLog = "[PARSING] Custom Level (" + level.Id + ")...";

                List<Trickset> tricksets = new List<Trickset>();

                int worldID = 1;
                int regularLevel = 0;
                if (levelData != null)
                {
                    // int.TryParse sets the out value to 0 when parsing fails, so an unparsable
                    // World gives world 0 rather than the default 1.
                    int.TryParse(levelData["World"].ToString(), out worldID);
                    int.TryParse(levelData["Regular"].ToString(), out regularLevel);
                    // Only a "Regular" value of exactly 1 selects the normal show; any other
                    // value, including a failed parse, means event show.
                    string showType = (regularLevel == 1 ? "NormalShow" : "Eventshow");
                    debugLog += "World: " + worldID + "\nType: " + showType;
                }

                for (int i = 0; i < serializedTricksets.Count; i++)
                {
                    List<Dictionary<string, string>> serializedTrickset = serializedTricksets[i];

                    ObstacleTrickset trickset = customLevel.OrderedTricksets[i] as ObstacleTrickset;
                    List<TricksetElement> prefabs = new List<TricksetElement>();
                    bool addedCollectCoin = false;
                    float timeBonus = 0;

                    for (int j = 0; j < serializedTrickset.Count; j++)
                    {
                        Dictionary<string, string> serializedPrefab = serializedTrickset[j];
                        int trickId = -1;

                        // Entries whose Id is not an integer are logged and skipped. Position
                        // components use float.Parse, which throws on malformed text, with the
                        // dot decimals that levels are saved with on any device.
                        if (int.TryParse(serializedPrefab["Id"].ToString(), out trickId))
                        {
                            Vector3 position = new Vector3(float.Parse(serializedPrefab["PositionX"], CultureInfo.InvariantCulture), float.Parse(serializedPrefab["PositionY"], CultureInfo.InvariantCulture), float.Parse(serializedPrefab["PositionZ"], CultureInfo.InvariantCulture));
                            var trickData = Settings.Instance.GetTrickItemByID(trickId);
                            // Bonus times of all tricks in the trickset are summed; for example,
                            // tricks with BonusTime 2 and 3 give a TimeBonus of 5.
                            timeBonus += trickData.BonusTime;

                            List<TricksetElement> elements = trickData.GetElements(position);

                            for (int k = 0; k < elements.Count; k++)
                            {
                                debugLog += "\n\nPrefab: " + elements[k].Prefab.name + " (" + trickId + ")";
                                debugLog += "\nPosition: " + elements[k].Position;
                                debugLog += "\nRotation: " + elements[k].Rotation;
                                debugLog += "\nScale: " + elements[k].Scale;
                            }

                            // The first trick with ID 0 in a trickset also adds one coin-collect
                            // objective ahead of its elements; later ID-0 tricks add none.
                            if (trickId == 0 && !addedCollectCoin)
                            {
                                prefabs.Add(CreateCollectCoinObjective());
                                addedCollectCoin = true;
                            }

                            prefabs.AddRange(elements);
                        }
                        else
                        {
                            debugLog += "\n\nId: " + serializedPrefab["Id"] + " not found!";
                        }
                    }

                    trickset.TrickPrefabs = prefabs;
                    trickset.TimeBonus = timeBonus;
                    tricksets.Add(trickset);
                }

                // A missing world is only logged: FillData is skipped, but LastLevelLoaded is
                // still set below.
                LevelWorld world = WorldDatabase.GetWorld(worldID) as LevelWorld;

                if(world != null)
                {
                    ShowType showType = (regularLevel == 1 ? ShowType.NormalShow : ShowType.EventShow);
                    ArenaSettings settings = world.GetArenaByType(showType);

                    // Fill data with the right level environment
                    customLevel.FillData(showType, settings.arenaPrefab, tricksets, settings.music);
                    customLevel.IsOwnedByPlayer = level.Creator == SystemInfo.deviceUniqueIdentifier;
                }
                else
                {
                    Debug.LogError("could not find world '" + worldID + "' parsed from LevelData!");
                }

                LastLevelLoaded = level;

                debugLog += "\n\n[PARSING] Done";
                Debug.Log(debugLog);
            }
        }

        public static void UnlockAllEditorItems()
        {
            List<Settings.WorldImage> worldImages = Settings.Instance.Worlds;

            for (int i = 1; i <= worldImages.Count; i++)
            {
                CloudSave.SetBool("BackgroundBought" + i, true, (target, cloud) => target || cloud);
            }

            List<TrickData> trickData = Settings.Instance.Tricks;

            for (int j = 0; j < trickData.Count; j++)
            {
                trickData[j].IsBought = true;
            }
        }

        /// <summary>
        /// Returns at once while the coroutine runs. onComplete is called on success, passed to the
        /// failure dialogue on failure, or called immediately when there is no current level.
        /// </summary>
        public static void ShareLevel(Action onComplete = null)
        {
            elbeRo.General.Coroutine.Create(ShareLevelProcess(onComplete));
        }

        private static TricksetElement CreateCollectCoinObjective()
        {
            TricksetElement tricksetElement = new TricksetElement();

            tricksetElement.Prefab = Settings.Instance.CoinCollectObjective;
            tricksetElement.Position = Vector3.zero;

            return tricksetElement;
        }

        /// <summary>
        /// The loading dialogue, capped at 30 seconds, runs alongside the submission. The loop ends
        /// when the cloud callback reports a result or the dialogue finishes first; a state still
        /// In_Progress after that is treated as a failure. Both branches set the dialogue's
        /// background state, then wait for the bar to finish before touching caches or showing the
        /// failure dialogue.
        /// </summary>
        private static IEnumerator ShareLevelProcess(Action onComplete = null)
        {
            SaveData currentLevel = Utilities.CurrentEditorLevel;

            if (currentLevel != null)
            {
                ILevelEditorCloudStorage cloudStorage = Settings.Instance.GetCloudServiceImplementation();
                EditorHUD.ShareState shareState = EditorHUD.ShareState.In_Progress;

                bool loadingBarFinished = false;

                string path = currentLevel.GetSavePath(currentLevel.FileName);

                cloudStorage.SubmitToCloud(currentLevel,
                    (id) =>
                    {
                        Debug.Log("Success!");
                        // Saves the level back to its own path and as the editor's level, with the
                        // cloud id, so the Submitted flag persists locally and the cached lists get it.
                        currentLevel.Submitted = true;
                        currentLevel.Id = id;
                        currentLevel.Save(path);
                        Utilities.CurrentEditorLevel = currentLevel;

                        shareState = EditorHUD.ShareState.Success;
                    },
                    () =>
                    {
                        shareState = EditorHUD.ShareState.Failed;

                        Debug.Log("Failure!");
                    }
                );

                LoadingDialogue.Instance.MaximumLoadingTime = 30;
                LoadingDialogue.Instance.Show("LevelEditor.Loading", 
                    (bool success) => { loadingBarFinished = true;} );

                while (shareState == EditorHUD.ShareState.In_Progress && !loadingBarFinished)
                    yield return null;

                switch(shareState)
                {
                    case EditorHUD.ShareState.Success:
                        LoadingDialogue.Instance.BackgroundLoadingState = LoadingDialogue.LoadingState.Success;
                        while (!loadingBarFinished) yield return null;

                        UpdateCachedList<LatestLevels>(LevelType.Latest, "LevelEditorNew");
                        UpdateCachedList<UserLevels>(LevelType.User, "LevelEditorCreate");

                        if (onComplete != null)
                            onComplete();
                        break;

                    case EditorHUD.ShareState.Failed:
                    case EditorHUD.ShareState.In_Progress:
                        LoadingDialogue.Instance.BackgroundLoadingState = LoadingDialogue.LoadingState.Failure;
                        while (!loadingBarFinished) yield return null;

                        LevelSavedDialogue.Instance.Show(Settings.Instance.ShareFailedDialogTitleLoca, Settings.Instance.ShareFailedDialogMessageLoca, "OK", 
                            currentLevel, onComplete);

                        break;
                }
            }
            else
            {
                Debug.LogError("Saved level is null!");

                if (onComplete != null)
                    onComplete();
            }
        }

        /// <summary>
        /// Prepends CurrentEditorLevel to the cached array for cacheType, and does nothing when no
        /// array is cached yet or no current level exists. When the menu's list component caps
        /// local levels, one trailing entry is dropped if the count exceeds MaxLocalLevelAmount.
        /// Example: a cap of 20 with 20 cached levels gives 21 entries, trimmed back to 20.
        /// </summary>
        private static void UpdateCachedList<T>(LevelType cacheType, string menuName) where T : AbstractLevelList
        {
            SaveData newLevel = Utilities.CurrentEditorLevel;
            SaveData[] cachedLevels = LevelCache.Get(cacheType);

            if (cachedLevels != null)
            {
                if (newLevel != null)
                {
                    List<SaveData> cachedLevelList = new List<SaveData>(cachedLevels);
                    cachedLevelList.Insert(0, newLevel);

                    Menu menu = MenuManager.Instance.GetMenu(menuName);

                    if (menu != null)
                    {
                        T levelsList = menu.GetComponentInChildren<T>(true);

                        if (levelsList != null && cachedLevelList.Count > levelsList.MaxLocalLevelAmount)
                            cachedLevelList.RemoveAt(cachedLevelList.Count - 1);
                    }

                    LevelCache.Set(cacheType, cachedLevelList.ToArray());
                }
            }
        }

        #endregion
    }
}
