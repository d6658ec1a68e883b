/*
 * Holds the level editor's configuration as one asset, loaded lazily from Resources under the name
 * "LevelEditorSettings" and reached through Instance. Most members are read-only views of
 * serialized data: placement limits and offsets, audio ducking curves, the trick catalogue,
 * selectable worlds, reward entries and localization IDs for sharing and tutorial texts. Three
 * methods add behaviour. One looks up a trick by ID. One builds and caches the cloud storage
 * backend chosen in cloudService. UpdateDeviceIds merges the running device's identifier into a
 * list kept in cloud save.
 */
using System.Collections.Generic;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Localization;
using CYVATRA.LevelEditor.CloudStorage;
using CYVATRA.LevelEditor.Tricks;
using CYVATRA.Show;
using UnityEngine;

namespace CYVATRA.LevelEditor
{
    /// <summary>
    /// The Settings are necessary for basic functionalities of the LevelEditor.
    /// It contains all available tricks, worlds, colors and a few more things.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/Settings")]
    public class Settings : ScriptableObject
    {
        #region Enums

        /// <summary>
        /// Selects which backend GetCloudServiceImplementation builds; None makes it return null.
        /// </summary>
        public enum CloudService
        {
            None,
            Parse,
        }

        #endregion

        #region Fields

        /// <summary>
        /// Handles singleton function of the class.
        /// </summary>
        private static Settings instance = null;

        [Header("General Settings")]
        [SerializeField]
        private int version = 1;
        /// <summary>
        /// The field is public, so besides the read-only MaximumObjectAmount property it can be
        /// changed directly.
        /// </summary>
        [SerializeField]
        public int maximumObjectAmount = 20;

        [SerializeField]
        private CloudService cloudService;

        [SerializeField]
        private float levelBaseHeight = 50f;

        [SerializeField]
        private float initialFingerOffset = 10f;

        [SerializeField]
        private AnimationCurve audioDuckingCurve = null;

        [SerializeField]
        private AnimationCurve audioUnduckingCurve = null;

        [Header("Editor Assets")]
        [VerifyNotNull]
        [SerializeField]
        private ShowSettings editModeShow = null;

        [SerializeField]
        private List<TrickData> tricks;

        [SerializeField]
        private List<WorldImage> worlds;

        /// <summary>
        /// Three default int-to-int entries; for example, looking up key 25 yields 2500.
        /// RewardsTable exposes the whole dictionary and can replace it.
        /// </summary>
        [SerializeField]
        private Dictionary<int, int> rewardsTable = new Dictionary<int, int>()
        {
            { 5, 1000 },
            { 25, 2500 },
            { 50, 5000 },
        };

        /// <summary>
        /// Prefab that LoadLevel places at the origin, through CreateCollectCoinObjective, into a
        /// trickset that contains a trick with ID 0.
        /// </summary>
        [SerializeField]
        private GameObject coinCollectObjective = null;

        [Header("Editor UI settings")]
        [SerializeField]
        private Material coloredOutlineMaterial = null;

        /// <summary>
        /// Returned unchanged by EditorObjectPositionOffset.
        /// </summary>
        [SerializeField]
        private Vector3 editorObjectPositionOffset;

        [Header("Localiaztions")]
        [SerializeField]
        private LocalizationSelector shareButton = null;
        [SerializeField]
        private LocalizationSelector shareDialogMessage = null;
        [SerializeField]
        private LocalizationSelector shareDialogUnfinishedMessage = null;
        [SerializeField]
        private LocalizationSelector shareFailedDialogTitle = null;
        [SerializeField]
        private LocalizationSelector shareFailedDialogMessage = null;
        [SerializeField]
        private LocalizationSelector tutorialPlaceObject = null;
        [SerializeField]
        private LocalizationSelector tutorialPlayTestMode = null;
        [SerializeField]
        private LocalizationSelector tutorialSelectObject = null;
        [SerializeField]
        private LocalizationSelector tutorialDeleteObject = null;
        [SerializeField]
        private LocalizationSelector tutorialTricksets = null;
        [SerializeField]
        private LocalizationSelector tutorialShareLevel = null;
        [SerializeField]
        private LocalizationSelector currentTricksetLoca = null;
        [SerializeField]
        private LocalizationSelector invalidTricksetsLoca = null;

        /// <summary>
        /// Filled by UpdateDeviceIds; until then it stays empty unless the DeviceIds setter
        /// replaces it.
        /// </summary>
        private List<string> deviceIds = new List<string>();
        /// <summary>
        /// Cache for GetCloudServiceImplementation. It stays null while cloudService is None, so
        /// that case is evaluated again on each call.
        /// </summary>
        private ILevelEditorCloudStorage currentCloudImplementation = null;

        #endregion

        #region Properties

        /// <summary>
        /// The asset is loaded on first access, and again whenever the cached reference is null or
        /// points to a destroyed object, because the check uses Unity's object truth test. If no
        /// asset with that name exists in a Resources folder, the getter returns null.
        /// </summary>
        public static Settings Instance
        {
            get
            {
                if (!instance)
                {
                    instance = Resources.Load<Settings>("LevelEditorSettings");
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets the possible Tricks for this LevelEditor.
        /// </summary>
        public List<TrickData> Tricks
        {
            get { return tricks; }
            set { tricks = value; }
        }

        /// <summary>
        /// Gets the material used for the highlighters.
        /// </summary>
        public Material ColoredOutline
        {
            get { return coloredOutlineMaterial; }
        }

        /// <summary>
        /// Sets the offset in wich a tricket should be placed. Preferably you need 
        /// a little space in between Tricks for this to work nicely.
        /// </summary>
        public Vector3 EditorObjectPositionOffset
        {
            get { return editorObjectPositionOffset; }
        }

        /// <summary>
        /// Sets the maximum amount of Objekts which can be placed in a Level.
        /// </summary>
        public int MaximumObjectAmount
        {
            get { return maximumObjectAmount; }
        }

        public GameObject CoinCollectObjective 
        {
            get { return coinCollectObjective; } 
            set { coinCollectObjective = value; } 
        }
        /// <summary>
        /// These <see cref="WorldImage">WorldImages</see> are other possible sceneries for the Level.
        /// Attention: This also includes the level names.
        /// </summary>
        public List<WorldImage> Worlds
        {
            get { return worlds; }
        }

        /// <summary>
        /// Sets the height offset of the finger which is placing the object.
        /// A high value may cause issues with small devices.
        /// </summary>
        public float InitialFingerOffset
        {
            get { return initialFingerOffset; }
            set { initialFingerOffset = value; }
        }

        /// <summary>
        /// An int saved in the editor which can later be used to see if this level is compatible 
        /// to use with the current update of the game.
        /// </summary>
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        public AnimationCurve AudioDuckingCurve
        {
            get { return audioDuckingCurve; }
        }

        public AnimationCurve AudioUnduckingCurve
        {
            get { return audioUnduckingCurve; }
        }

        public float LevelBaseHeight
        {
            get { return levelBaseHeight; }
            set { levelBaseHeight = value; }
        }

        /// <summary>
        /// Like the other Loca properties below, this returns the selector's localization ID rather
        /// than translated text; callers pass such IDs to dialogues.
        /// LevelEditorWorld.UnlockWorldLoca, by contrast, returns LocalizedString.
        /// </summary>
        public string ShareButtonLoca
        {
            get { return shareButton.LocaID; }
        }

        public string ShareDialogMessageLoca
        {
            get { return shareDialogMessage.LocaID; }
        }

        public string ShareDialogUnfinishedMessageLoca
        {
            get { return shareDialogUnfinishedMessage.LocaID; }
        }

        public string ShareFailedDialogTitleLoca
        {
            get { return shareFailedDialogTitle.LocaID; }
        }

        public string ShareFailedDialogMessageLoca
        {
            get { return shareFailedDialogMessage.LocaID; }
        }

        public string TutorialPlaceObjectLoca
        {
            get { return tutorialPlaceObject.LocaID; }
        }

        public string TutorialPlayTestModeLoca
        {
            get { return tutorialPlayTestMode.LocaID; }
        }

        public string TutorialSelectObjectLoca
        {
            get { return tutorialSelectObject.LocaID; }
        }

        public string TutorialDeleteObjectLoca
        {
            get { return tutorialDeleteObject.LocaID; }
        }

        public string TutorialTricksetsLoca
        {
            get { return tutorialTricksets.LocaID; }
        }

        public string TutorialShareLevelLoca
        {
            get { return tutorialShareLevel.LocaID; }
        }

        public string CurrentTricksetLoca
        {
            get { return currentTricksetLoca.LocaID; }
        }

        public string InvalidTricksetsLoca
        {
            get { return invalidTricksetsLoca.LocaID; }
        }

        public Dictionary<int, int> RewardsTable
        {
            get { return rewardsTable; }
            set { rewardsTable = value; }
        }

        public List<string> DeviceIds
        {
            get { return deviceIds; }
            set { deviceIds = value; }
        }

        public ShowSettings EditModeShow
        {
            get { return editModeShow; }
        }
        #endregion

        /// <summary>
        /// Linear scan that returns the first trick whose Id matches, or null when none does.
        /// LoadLevel reads BonusTime from the result directly, so every trick ID stored in a level
        /// is expected to exist in tricks.
        /// </summary>
        public TrickData GetTrickItemByID(int id)
        {
            for (var i = 0; i < tricks.Count; i++)
            {
                if (tricks[i].Id == id)
                {
                    return tricks[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the backend once and returns the same instance afterwards; ShareLevelProcess
        /// calls this on every share. Once a Parse instance exists, later changes to cloudService
        /// have no effect.
        /// </summary>
        public ILevelEditorCloudStorage GetCloudServiceImplementation()
        {
            if (currentCloudImplementation != null)
            {
                return currentCloudImplementation;
            }

            switch (cloudService)
            {
                case CloudService.None:
                    return null;

                case CloudService.Parse:
                    currentCloudImplementation = new LevelEditorParse();
                    break;
            }

            return currentCloudImplementation;
        }

        /// <summary>
        /// Reads the JSON list stored under "deviceIds" in cloud save, adopts it as deviceIds, and
        /// appends SystemInfo.deviceUniqueIdentifier if it is missing. The cloud value is rewritten
        /// only when the current ID was added, so repeated calls on the same device read but do not
        /// write.
        /// </summary>
        public void UpdateDeviceIds()
        {
            var storedIds = CloudSave.GetString("deviceIds", string.Empty);
            var loaded = JsonUtility.FromJson<DeviceIds>(storedIds);

            // Falls back to a fresh DeviceIds object when parsing yields null.
            if (loaded == null)
            {
                loaded = new DeviceIds();
            }

            // deviceIds now refers to the list inside the parsed object, so the Add below also
            // changes that list before it is serialized.
            deviceIds = loaded.deviceIds;

            var currentId = SystemInfo.deviceUniqueIdentifier;

            if (!deviceIds.Contains(currentId))
            {
                deviceIds.Add(currentId);

                var newInstance = new DeviceIds();
                newInstance.deviceIds = deviceIds;

                var newIds = JsonUtility.ToJson(newInstance);
                CloudSave.SetString("deviceIds", newIds);
            }
        }

        #region Nested Classes

        /// <summary>
        /// Entry of the Worlds list. UnlockAllEditorItems numbers these from 1 when it writes
        /// "BackgroundBought" keys.
        /// </summary>
        [System.Serializable]
        public struct WorldImage
        {
            #region Fields
            public string name;
            public SerializedSprite worldIcon; 
            #endregion
        }

        #endregion
    }
}
