using UnityEngine;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    /// <summary>
    /// Pointer events of one UI object as plain delegates. Get adds the listener to an object
    /// the first time and returns the same one afterwards, so handlers added with += stack.
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
    {
        public delegate void PointerDelegate(GameObject go, PointerEventData eventData);

        /// <summary>
        /// Fired with this object and the event data when the object is clicked.
        /// </summary>
        public PointerDelegate OnClick;

        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (OnClick != null)
            {
                OnClick(gameObject, eventData);
            }
        }
    }
}
