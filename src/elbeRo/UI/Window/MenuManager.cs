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

        public void ActivateMenu(Menu menu, Action onComplete, MenuDeactivationType deactivationType)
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
