/*
 * Title screen: the play button raises the start-playing event, and Escape quits the application
 * while the screen is enabled.
 */
using Game.Input;
using UnityEngine;
using UnityEngine.UIElements;

namespace Game.UI
{
    public class TitleScreen : UIBaseScreen
    {
        private PlayerInput input;
        private Button btnPlay;

        protected void OnDisable()
        {
            if (btnPlay != null)
            {
                btnPlay.clickable.clicked -= Clickable_clicked;
            }
            if (input != null)
            {
                input.Escape.Disable();
            }
        }
        protected void OnEnable()
        {
            VisualElement root = uiDocument.rootVisualElement;
            btnPlay = root.Q<Button>("TitlePlayButton");
            btnPlay.clickable.clicked += Clickable_clicked;
            // The input wrapper is created once and reused, with only its Escape map toggled on
            // enable and disable.
            if(input == null)
            {
                input = new PlayerInput();
            }
            input.Escape.Enable();

        }
        void Update()
        {
            // Polled each frame; triggered is true only in the frame the action fires.
            if (input.Escape.Escape.triggered)
            {
                Application.Quit();
            }
        }
        private void Clickable_clicked()
        {
            events.RaiseStartPlaying();
        }
    }
}
