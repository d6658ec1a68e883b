/*
 * World entry for the level editor. Its unlock requirement is fulfilled once a configured regular
 * level has at least one won star. It exposes the CustomLevelData that Utilities loads shared
 * levels into. On interaction it opens the "LevelEditorCreate" menu or shows the locked message.
 */
using System;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.General.GlobalNotifications;
using elbeRo.Localization;
using elbeRo.UI.Window;
using CYVATRA.LevelEditor.Level;
using CYVATRA.LevelEditor.UI.Dialogues;
using CYVATRA.LevelEditor.UI.Listings;
using CYVATRA.Levelselect;
using CYVATRA.Level;
using CYVATRA.World;
using UnityEngine;

namespace CYVATRA.LevelEditor.World
{
    public class LevelEditorWorld : AbstractWorld
    {
        #region Fields

        [SerializeField]
        private LocalizationSelector unlockMessageLoca = null;

        [SerializeField]
        private LocalizationSelector unlockWorldLoca = null;

        [SerializeField]
        private RegularLevelData unlockRequirement = null;

        [SerializeField]
		private CustomLevelData customLevel = null;

        #endregion

        #region Properties

        public override bool UnlockRequirementsFulfilled
        {
            get
            {
                // Evaluates to false when no requirement level is assigned.
                return unlockRequirement != null && unlockRequirement.WonStars > 0;
            }
        }

        public CustomLevelData CustomLevel
        {
            get
            {
                return customLevel;
            }
        }

        public override string UnlockWorldLoca
        {
            get
            {
                // Returns translated text, unlike the Settings Loca properties, which return IDs.
                return unlockWorldLoca.LocalizedString;
            }
        }

        #endregion

        #region Functions

        public override void TryInteraction(Action<bool> onInteraction = null)
        {
            if(IsUnlocked)
                MenuManager.Instance.ActivateMenu("LevelEditorCreate");
            else
                ErrorMessageDialogue.Instance.Show(unlockMessageLoca.LocaID, "OK");

            // The callback receives the unlock state whichever branch ran.
            if (onInteraction != null)
                onInteraction(IsUnlocked);

        }

        #endregion
    }
}
