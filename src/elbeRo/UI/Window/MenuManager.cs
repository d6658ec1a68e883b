/*
 * Switches between the menus of the scene. A menu is found by its GameObject's name. Activating a
 * menu deactivates the current one as the deactivation type says, remembers it as the previous
 * menu and then runs the new menu's activation, which calls onComplete when it is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using elbeRo.Singleton;

using UnityEngine;

namespace elbeRo.UI.Window
{
    public enum MenuDeactivationType
    {
        None,
        Deactivate,
    }

    public class Menu : MonoBehaviour
    {
        /// <summary>True while the menu is being activated or deactivated.</summary>
        public bool IsPending { get; protected set; }

        public bool IsActive { get { return gameObject.activeSelf; } }

        public bool IsDeactivated { get { return !gameObject.activeSelf && !IsPending; } }

        public virtual void Activate(Action onComplete)
        {
            gameObject.SetActive(true);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public virtual void Deactivate(Action onComplete)
        {
            gameObject.SetActive(false);
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public class MenuManager : MonoBehaviourSingleton<MenuManager>
    {
        private readonly List<Menu> history = new List<Menu>();

        public Menu CurrentMenu { get; private set; }

        public Menu GetMenu(string menuName)
        {
            return GameObject.All.Where(g => g.name == menuName).Select(g => g.GetComponent<Menu>()).FirstOrDefault(m => m != null);
        }

        public void ActivateMenu(string menuName, Action onComplete = null, MenuDeactivationType deactivationType = MenuDeactivationType.Deactivate)
        {
            Menu menu = GetMenu(menuName);
            if (!menu)
            {
                Debug.LogWarning("no menu by name '" + menuName + "' found");
                return;
            }
            ActivateMenu(menu, onComplete, deactivationType);
        }

        public void ActivateMenu(Menu menu, Action onComplete = null, MenuDeactivationType deactivationType = MenuDeactivationType.Deactivate)
        {
            if (CurrentMenu && CurrentMenu != menu)
            {
                history.Add(CurrentMenu);
                if (deactivationType == MenuDeactivationType.Deactivate)
                {
                    CurrentMenu.Deactivate(null);
                }
            }
            CurrentMenu = menu;
            menu.Activate(onComplete);
        }

        /// <summary>The menu that was current before menu, or null.</summary>
        public Menu GetPreviousMenu(Menu menu)
        {
            int index = menu == CurrentMenu ? history.Count : history.LastIndexOf(menu);
            return index > 0 ? history[index - 1] : null;
        }

        /// <summary>Goes back to the previous menu without remembering the one left.</summary>
        public void NavigateBack()
        {
            Menu previous = GetPreviousMenu(CurrentMenu);
            if (!previous)
            {
                return;
            }
            history.RemoveAt(history.Count - 1);
            CurrentMenu.Deactivate(null);
            CurrentMenu = previous;
            previous.Activate(null);
        }

        public void DeactivateMenu(string menuName, Action onComplete = null)
        {
            Menu menu = GetMenu(menuName);
            if (menu)
            {
                menu.Deactivate(onComplete);
            }
            else if (onComplete != null)
            {
                onComplete();
            }
        }

        public void DeactivateMenuImmediately(Menu menu)
        {
            menu.gameObject.SetActive(false);
            if (CurrentMenu == menu)
            {
                CurrentMenu = null;
            }
        }
    }
}
