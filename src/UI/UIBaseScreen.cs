/*
 * Base for screens that UIManager shows and hides: hiding sets the document root to not display
 * and deactivates the object, showing reverses that, and subclasses can hook OnShowScreen and
 * OnHideScreen.
 */
using Game.Events;
using Game.UI;
using UnityEngine;
using UnityEngine.UIElements;
namespace Game.UI
{
    public class UIBaseScreen : MonoBehaviour
    {
        public string screenName;
        [SerializeField] protected UIDocument uiDocument;
        [SerializeField] protected GameEventSO events;

        protected virtual void Awake()
        {

        }

        protected virtual void OnDestroy()
        {

        }

        internal void hideScreen()
        {
            if (uiDocument?.rootVisualElement != null)
            {
                uiDocument.rootVisualElement.style.display = DisplayStyle.None;
                OnHideScreen();
            }
            // Unity's object check is false for a destroyed object, so a torn-down screen is not
            // touched.
            if (gameObject)
            {
                gameObject.SetActive(false);
            }
        }

        internal void showScreen()
        {
            if (gameObject)
            {
                // Activating first runs subclass OnEnable before the root is shown and
                // OnShowScreen is called.
                gameObject.SetActive(true);

            }

            if (uiDocument?.rootVisualElement != null)
            {
                uiDocument.rootVisualElement.style.display = DisplayStyle.Flex;
                OnShowScreen();
            }
        }

        protected virtual void OnShowScreen()
        {

        }

        protected virtual void OnHideScreen()
        {

        }


    }
}
