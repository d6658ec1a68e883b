/*
 * Base of the game's menus on the window framework: the menu keeps its GameObject and Transform,
 * and the system back button (Escape), while no dialog is open over the current menu, reaches it
 * through HandleNavigateBack, which goes back by default.
 * The main menu, world selection and level selection are such menus; the add-coins buttons name
 * the menu that sells coins.
 */
using UnityEngine;
using elbeRo.UI.Window;

namespace CYVATRA.UI.Menu
{
    public class UIMDSMenu : elbeRo.UI.Window.Menu
    {
        public GameObject cachedGameObject { get { return gameObject; } }
        public Transform cachedTransform { get { return transform; } }

        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape) && MenuManager.Instance.CurrentMenu == this && ShownModalDialogs.Stack.Count == 0)
            {
                HandleNavigateBack(MenuManager.Instance.GetPreviousMenu(this));
            }
        }

        protected virtual void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
        {
            MenuManager.Instance.NavigateBack();
        }
    }

    public class UIMainMenu : UIMDSMenu
    {
    }

    public class UIWorldSelectionMenu : UIMDSMenu
    {
    }

    public class UILevelSelectMenu : UIMDSMenu
    {
    }

    public static class UIPurchaseCreditsButtonOffer
    {
        /// <summary>The menu that sells coins.</summary>
        public static string GetMoreCoinsMenu()
        {
            return "PurchaseCredits";
        }
    }
}
