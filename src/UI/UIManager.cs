/*
 * Keeps one screen visible at a time: on enable it indexes the configured screens by name, hides
 * them all and shows the start screen, then follows switch and hide events from the shared event
 * asset. The manager object itself is kept across scene loads.
 */
using System.Collections.Generic;
using Game.Events;
using Game.UI;
using UnityEngine;

namespace Game.UI
{
    public class UIManager : MonoBehaviour
    {
        [SerializeField] private GameEventSO events;
        [SerializeField] private string startScreen;
        [SerializeField] private List<UIBaseScreen> screens;
        private Dictionary<string, UIBaseScreen> screenDict;
        private UIBaseScreen currentScreen;

        protected void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void AddScreen(UIBaseScreen screen)
        {
            if (!screenDict.ContainsKey(screen.screenName))
            {
                screenDict.Add(screen.screenName, screen);
                return;
            }
            Debug.Log($"{name} already contains screen '{screen.screenName}'");
        }
        private void RemoveScreen(UIBaseScreen screen)
        {
            // A screen that is showing is hidden before it leaves the table.
            if (screen == currentScreen)
            {
                screen.hideScreen();
            }
            if (screenDict.ContainsKey(screen.screenName))
            {
                screenDict.Remove(screen.screenName);
            }
        }

        private void OnEnable()
        {
            if(screenDict == null)
            {
                screenDict = new Dictionary<string, UIBaseScreen>();
            }
            screenDict.Clear();
            screens.ForEach(s =>
            {
                // Add throws on a repeated name, so each configured screen needs a unique
                // screenName.
                screenDict.Add(s.screenName, s);
                s.hideScreen();
            });
            // Shows the start screen before any switch event is handled.
            SwitchScreen(startScreen);
            events.OnSwitchScreen += SwitchScreen;
            events.OnHideScreen += HideScreen;
        }

        private void OnDisable()
        {
            events.OnSwitchScreen -= SwitchScreen;
            events.OnHideScreen -= HideScreen;
        }
        private void SwitchScreen(string screen)
        {
            if (currentScreen != null)
            {
                currentScreen.hideScreen();
            }
            // TryGetValue sets currentScreen to null on an unknown name, leaving no screen shown
            // and making a later HideScreen do nothing.
            if (screenDict.TryGetValue(screen, out currentScreen))
            {
                currentScreen.showScreen();
            }
        }

        private void HideScreen()
        {
            if (currentScreen != null)
            {
                currentScreen.hideScreen();
            }
        }
    }
}
