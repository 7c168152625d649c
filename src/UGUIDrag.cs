using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace NORTATRA
{
    /// <summary>
    /// Drags a UI tool with the pointer. The tool keeps the grab offset of its trigger point: while
    /// dragged, dragTarget moves so that triggerPos stays where the pointer is. With sendHoverEvent,
    /// every drag step looks up the Collider2Ds under triggerPos and sends onHoverMethodName (with
    /// the Collider2D[] found) to this GameObject by SendMessage, and onHoverOutMethodName once when
    /// none is left under it. On release the tool tweens home (BackPosition).
    /// BaseTool on the same GameObject listens to the drag events below.
    /// </summary>
    public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// The moved object; this object when left empty.
        /// </summary>
        public Transform dragTarget;

        /// <summary>
        /// The tool's working point (a tip, a brush...): hovers are looked up here. Optional; without
        /// it the hover point is dragTarget itself.
        /// </summary>
        public Transform triggerPos;

        /// <summary>
        /// When set, drag steps report hovers by SendMessage.
        /// </summary>
        public bool sendHoverEvent = false;
        public string onHoverMethodName = string.Empty;
        public string onHoverOutMethodName = string.Empty;

        // Seconds the way home takes.
        private const float BackDuration = 0.5f;

        /// <summary>
        /// Drag events, raised for an enabled drag only.
        /// </summary>
        public event Action<UGUIDrag, PointerEventData> OnBeginDragAction;
        public event Action<UGUIDrag, PointerEventData> OnDragAction;
        public event Action<UGUIDrag, PointerEventData> OnEndDragAction;

        /// <summary>
        /// Raised when BackPosition starts its tween and when the tool is home.
        /// </summary>
        public event Action<UGUIDrag> OnTweenStartAction;
        public event Action<UGUIDrag> OnTweenOverAction;

        // A drag is in progress (begun and not yet ended).
        private bool m_isDragging = false;
        // The tool follows the pointer in this drag; BackPosition and SetDragEnable(false) stop it.
        private bool m_isFollowing = false;
        // New drags are allowed; switched off by SetDragEnable(false) until the next return home.
        private bool m_dragEnable = true;
        // The return tween, while it runs.
        private Tween m_backTween;
        // Hover was reported and no hover-out since.
        private bool m_isHovering = false;

        // Home, taken at Start and again at each drag start.
        private Vector3 m_homeLocalPos;
        private Vector3 m_homeLocalEuler;
        private Vector3 m_homeLocalScale;
        private bool m_hasHome = false;

        /// <summary>
        /// Offset from the trigger point to the dragged object's origin: placing dragTarget at
        /// (some point + orginToTriggerOffset) puts the trigger point on that point.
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

        // The return tween is running (a tween killed by someone else counts as over).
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
            // A disabled or hidden tool gets no more pointer events, so a drag in progress is
            // dropped without its end event, as Unity does.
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
        /// Switches dragging off or on. Off stops the tool following the pointer in the current drag
        /// (its end event still comes on release, without the return home) and refuses new drags;
        /// the end of the next BackPosition switches dragging on again.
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
        /// Ends the drag. Scripts call it with null to end a drag by force while the pointer is still
        /// down: the end event is raised now, the tool goes home (unless dragging was switched off or
        /// it is already on its way), and the rest of that pointer drag is ignored.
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
        /// Tweens dragTarget back to its home position, rotation and scale. The tool stops following
        /// the pointer at once; OnTweenStartAction is raised now and OnTweenOverAction when it is
        /// home, where dragging is switched on again.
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
