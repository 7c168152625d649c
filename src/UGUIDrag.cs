using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace NORTATRA
{
    /// <summary>
    /// Drags a UI tool so that triggerPos stays under the pointer; on release it tweens home.
    /// With sendHoverEvent, each drag step sends onHoverMethodName (with the Collider2D[] under
    /// triggerPos) by SendMessage, and onHoverOutMethodName once none is left. BaseTool listens.
    /// </summary>
    public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// This object when left empty.
        /// </summary>
        public Transform dragTarget;

        /// <summary>
        /// The tool's working point (a tip, a brush...); dragTarget itself when left empty.
        /// </summary>
        public Transform triggerPos;

        public bool sendHoverEvent = false;
        public string onHoverMethodName = string.Empty;
        public string onHoverOutMethodName = string.Empty;

        private const float BackDuration = 0.5f;

        /// <summary>
        /// Raised for an enabled drag only.
        /// </summary>
        public event Action<UGUIDrag, PointerEventData> OnBeginDragAction;
        public event Action<UGUIDrag, PointerEventData> OnDragAction;
        public event Action<UGUIDrag, PointerEventData> OnEndDragAction;

        public event Action<UGUIDrag> OnTweenStartAction;
        public event Action<UGUIDrag> OnTweenOverAction;

        private bool m_isDragging = false;
        // BackPosition and SetDragEnable(false) stop it.
        private bool m_isFollowing = false;
        // Off from SetDragEnable(false) until the next return home.
        private bool m_dragEnable = true;
        private Tween m_backTween;
        private bool m_isHovering = false;

        // Home, taken at Start and again at each drag start.
        private Vector3 m_homeLocalPos;
        private Vector3 m_homeLocalEuler;
        private Vector3 m_homeLocalScale;
        private bool m_hasHome = false;

        /// <summary>
        /// Placing dragTarget at (p + orginToTriggerOffset) puts the trigger point on p.
        /// </summary>
        public Vector3 orginToTriggerOffset
        {
            get
            {
                if (triggerPos == null)
                {
                    return Vector3.zero;
                }
                return dragTarget.position - triggerPos.position;
            }
        }

        // A tween killed by someone else counts as over.
        bool isBacking
        {
            get { return m_backTween != null && m_backTween.IsActive(); }
        }

        void Awake()
        {
            if (dragTarget == null)
            {
                dragTarget = transform;
            }
        }

        void Start()
        {
            if (!m_hasHome)
            {
                SaveHome();
            }
        }

        void OnDisable()
        {
            // No more pointer events come: the drag is dropped without its end event, as in Unity.
            m_isDragging = false;
            m_isFollowing = false;
            m_isHovering = false;
        }

        void SaveHome()
        {
            m_homeLocalPos = dragTarget.localPosition;
            m_homeLocalEuler = dragTarget.localEulerAngles;
            m_homeLocalScale = dragTarget.localScale;
            m_hasHome = true;
        }

        /// <summary>
        /// Off: the tool stops following the pointer (its end event still comes, without the return
        /// home) and new drags are refused until the next BackPosition ends.
        /// </summary>
        public void SetDragEnable(bool enable)
        {
            m_dragEnable = enable;
            if (!enable)
            {
                m_isFollowing = false;
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!enabled || m_isDragging || !m_dragEnable || isBacking)
            {
                return;
            }
            m_isDragging = true;
            m_isFollowing = true;
            m_isHovering = false;
            // The tool is at rest here, so this is where it returns to.
            SaveHome();
            if (OnBeginDragAction != null)
            {
                OnBeginDragAction(this, eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!enabled || !m_isDragging || !m_isFollowing)
            {
                return;
            }
            if (eventData != null && Camera.main != null)
            {
                Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0));
                Vector3 offset = orginToTriggerOffset;
                dragTarget.position = new Vector3(world.x + offset.x, world.y + offset.y, dragTarget.position.z);
            }
            if (OnDragAction != null)
            {
                OnDragAction(this, eventData);
            }
            // A handler above may have ended the drag or sent the tool home.
            if (m_isDragging && m_isFollowing && sendHoverEvent)
            {
                CheckHover();
            }
        }

        void CheckHover()
        {
            Transform point = triggerPos != null ? triggerPos : dragTarget;
            Collider2D[] hits = Physics2D.OverlapPointAll(new Vector2(point.position.x, point.position.y));
            if (hits != null && hits.Length > 0)
            {
                m_isHovering = true;
                if (!string.IsNullOrEmpty(onHoverMethodName))
                {
                    SendMessage(onHoverMethodName, hits, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                SendHoverOut();
            }
        }

        void SendHoverOut()
        {
            if (m_isHovering)
            {
                m_isHovering = false;
                if (!string.IsNullOrEmpty(onHoverOutMethodName))
                {
                    SendMessage(onHoverOutMethodName, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        /// <summary>
        /// Scripts pass null to end a drag by force while the pointer is down; the rest of that
        /// pointer drag is then ignored.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (!m_isDragging)
            {
                return;
            }
            bool goBack = m_isFollowing && m_dragEnable;
            m_isDragging = false;
            m_isFollowing = false;
            SendHoverOut();
            if (OnEndDragAction != null)
            {
                OnEndDragAction(this, eventData);
            }
            if (goBack && !isBacking)
            {
                BackPosition();
            }
        }

        /// <summary>
        /// Dragging is switched on again once the tool is home.
        /// </summary>
        public void BackPosition()
        {
            m_isFollowing = false;
            dragTarget.DOKill(false);
            if (OnTweenStartAction != null)
            {
                OnTweenStartAction(this);
            }
            dragTarget.DOLocalRotate(m_homeLocalEuler, BackDuration);
            dragTarget.DOScale(m_homeLocalScale, BackDuration);
            m_backTween = dragTarget.DOLocalMove(m_homeLocalPos, BackDuration).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                m_backTween = null;
                m_dragEnable = true;
                if (OnTweenOverAction != null)
                {
                    OnTweenOverAction(this);
                }
            });
        }
    }
}
