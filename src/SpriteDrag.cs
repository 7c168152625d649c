using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    /// <summary>
    /// Drags a world-space object with the mouse. A press on the object's Collider2D (the nearest
    /// one to the camera among the colliders on dragRayCastMask under the pointer) starts the drag;
    /// the object then follows the pointer every frame until the button is released. Only one
    /// object is dragged at a time.
    /// </summary>
    public class SpriteDrag : MonoBehaviour
    {
        /// <summary>
        /// Layers whose colliders can be picked up (all layers by default).
        /// </summary>
        public int dragRayCastMask = -1;

        /// <summary>
        /// When set, a press over a UI object does not start a drag.
        /// </summary>
        public bool dragCheckUGUI = false;

        /// <summary>
        /// Added to z while dragged (negative brings the object forward); z is restored on release.
        /// </summary>
        public float dragOffsetZ = 0;

        /// <summary>
        /// When set, the object's origin is put on the pointer plus dragOffset; otherwise it keeps
        /// the offset it was grabbed at.
        /// </summary>
        public bool isDragOriginPoint = false;
        public Vector2 dragOffset = Vector2.zero;

        /// <summary>
        /// Raised with this GameObject on every frame of a drag, after the move, and on release.
        /// </summary>
        public event Action<GameObject> OnDragAction;
        public event Action<GameObject> OnEndDragAction;

        // The object being dragged, if any.
        private static SpriteDrag m_current;

        private bool m_isDragging = false;
        private Vector3 m_grabOffset;
        private float m_startZ;

        protected virtual void Update()
        {
            if (!m_isDragging)
            {
                if (Input.GetMouseButtonDown(0) && m_current == null && IsPressedOnThis())
                {
                    m_isDragging = true;
                    m_current = this;
                    Vector3 pointer = PointerWorld();
                    m_grabOffset = transform.position - pointer;
                    m_startZ = transform.position.z;
                }
                else
                {
                    return;
                }
            }

            if (Input.GetMouseButton(0))
            {
                Vector3 pointer = PointerWorld();
                Vector3 pos = isDragOriginPoint ? pointer + (Vector3)dragOffset : pointer + m_grabOffset;
                transform.position = new Vector3(pos.x, pos.y, m_startZ + dragOffsetZ);
                OnSpriteDrag();
                if (OnDragAction != null)
                {
                    OnDragAction(gameObject);
                }
            }
            else
            {
                EndDrag();
            }
        }

        /// <summary>
        /// Called on every frame of a drag, before OnDragAction.
        /// </summary>
        protected virtual void OnSpriteDrag()
        {
        }

        void EndDrag()
        {
            m_isDragging = false;
            if (m_current == this)
            {
                m_current = null;
            }
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x, p.y, m_startZ);
            if (OnEndDragAction != null)
            {
                OnEndDragAction(gameObject);
            }
        }

        protected virtual void OnDisable()
        {
            // A hidden object drops its drag without the end event.
            if (m_isDragging)
            {
                m_isDragging = false;
                if (m_current == this)
                {
                    m_current = null;
                }
            }
        }

        static Vector3 PointerWorld()
        {
            Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            return new Vector3(world.x, world.y, 0);
        }

        bool IsPressedOnThis()
        {
            if (Camera.main == null)
            {
                return false;
            }
            if (dragCheckUGUI && EventSystem.current != null && EventSystem.current.IsPointerOverGameObject())
            {
                return false;
            }
            Vector3 pointer = PointerWorld();
            Collider2D[] hits = Physics2D.OverlapPointAll(new Vector2(pointer.x, pointer.y), dragRayCastMask);
            Collider2D best = null;
            foreach (Collider2D hit in hits)
            {
                SpriteDrag drag = hit.GetComponent<SpriteDrag>();
                if (drag == null || !drag.enabled)
                {
                    continue;
                }
                if (best == null || hit.transform.position.z < best.transform.position.z)
                {
                    best = hit;
                }
            }
            return best != null && best.gameObject == gameObject;
        }
    }
}
