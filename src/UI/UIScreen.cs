/*
 * Abstract screen whose Show activates the object before calling OnShow, and whose Hide calls
 * OnHide before deactivating, so both hooks run while the object is active.
 */
using Game.Events;
using UnityEngine;
using UnityEngine.UIElements;

namespace Game.UI
{

    public abstract class UIScreen : MonoBehaviour
    {

        [SerializeField] protected UIDocument document;
        [SerializeField] string screenName;
        [Space()]
        [SerializeField] protected GameEventSO events;

        public string ScreenName => screenName;

        public void Show()
        {
            gameObject.SetActive(true);
            OnShow();
        }
        public void Hide()
        {

            OnHide();
            gameObject.SetActive(false);
        }
        protected abstract void OnShow();
        protected abstract void OnHide();
    }
}
