using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    /// <summary>
    /// Taps on world-space objects. A tap is a press and a release of the left mouse button over
    /// the same enabled Collider2D; it is reported through onClick as a TouchEvent whose
    /// pointerOnObject is the collider's GameObject. Objects without a collider, or with the
    /// collider switched off, do not react. When several colliders lie under the pointer, the one
    /// nearest the camera (smallest z) is taken. A press while the pointer is over UI is no tap.
    /// </summary>
    public class SpriteLayerInputManager : MonoBehaviour
    {
        /// <summary>
        /// What a tap hit.
        /// </summary>
        public class TouchEvent
        {
            public GameObject pointerOnObject;
        }

        /// <summary>
        /// Event type with the tap as its argument, so a scene can bind a handler that takes it.
        /// </summary>
        [Serializable]
        public class TouchEventHandler : UnityEvent<TouchEvent>
        {
        }

        /// <summary>
        /// Raised once per tap.
        /// </summary>
        public TouchEventHandler onClick = new TouchEventHandler();

        // The object under the pointer when the button went down.
        private GameObject m_pressedObject;

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A press on UI (a button, a popup, a block layer) is not a tap on the world below it.
                bool overUi = EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
                m_pressedObject = overUi ? null : ObjectUnderPointer();
            }

            if (Input.GetMouseButtonUp(0))
            {
                GameObject pressed = m_pressedObject;
                m_pressedObject = null;
                // The release must be over the pressed object, as with a button.
                if (pressed != null && pressed == ObjectUnderPointer())
                {
                    TouchEvent evt = new TouchEvent();
                    evt.pointerOnObject = pressed;
                    onClick.Invoke(evt);
                }
            }
        }

        GameObject ObjectUnderPointer()
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return null;
            }
            Vector3 world = cam.ScreenToWorldPoint(Input.mousePosition);
            Collider2D[] hits = Physics2D.OverlapPointAll(new Vector2(world.x, world.y));
            Collider2D best = null;
            foreach (Collider2D hit in hits)
            {
                if (best == null || hit.transform.position.z < best.transform.position.z)
                {
                    best = hit;
                }
            }
            return best != null ? best.gameObject : null;
        }
    }
}
