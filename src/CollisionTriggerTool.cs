/*
 * Tracks a dragged tool against a set of target colliders, taken from the inspector or from the
 * children of collidersContainer and optionally ordered by z. Start gives the drag component the
 * hover and hover-out method names, and the hovered colliders it reports arrive in OnToolHover.
 * There the first matching target becomes currentCollider, followed by a hover particle, a short
 * hover sound and the hover event. Drag begin refreshes the targets, starts the drag particle and,
 * when tooltips are on, shows indicators; drag end stops the particles, removes the indicators and
 * refreshes again. m_sendCount is shared with subclasses and, with sendHoverEvtOnce, lets one
 * hover event through until it is reset.
 */
using System.Collections;
using System.Collections.Generic;
using NORTATRA;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

namespace NORTATRA {
    public class CollisionTriggerTool : BaseTool
    {
        /// <summary>
        /// The send hover evt once.
        /// </summary>
        [Header("Collision Trigger Tool")]
        public bool sendHoverEvtOnce = false;

        /// <summary>
        /// 碰撞体。
        /// </summary>
        public Collider2D[] colliders;

        public bool isCollidersSort;

        Collider2D[] sortedColliders;

        /// <summary>
        /// The colliders container.
        /// </summary>
        public Transform collidersContainer;


        /// <summary>
        /// 拖拽时特效。
        /// </summary>
        public ParticleSystem dragingParticle;

        /// <summary>
        /// 悬浮时特效。
        /// </summary>
        public ParticleSystem hoverParticle;

        /// <summary>
        /// 悬停音效路径。
        /// </summary>
        public string hoverSoundPath;

        /// <summary>
        /// Tooltips.
        /// </summary>
        public ToolTips toolTipsPrefab;

        /// <summary>
        /// ToolTips can be shown.
        /// </summary>
        public bool IsShowToolTips = true;

        // 悬浮时发送次数。
        protected int m_sendCount = 0;

        // 悬停音效Id
        private string m_hoverSoundId = string.Empty;

        // 悬浮对象。
        private Collider2D m_currentCollider;

        /// <summary>
        /// 悬浮对象。
        /// </summary>
        public Collider2D currentCollider
        {
            get { return m_currentCollider; }
            set { m_currentCollider = value; }
        }

        [SerializeField]
        protected UnityEvent m_onHoverCollisions = new UnityEvent();

        [SerializeField]
        protected UnityEvent m_onHoverOut = new UnityEvent();

        /// <summary>
        /// 事件：悬浮时触发。
        /// </summary>
        public UnityEvent onHoverCollisionsEvt
        {
            get { return m_onHoverCollisions; }
        }

        /// <summary>
        /// 事件：悬浮结束时触发。
        /// </summary>
        public UnityEvent onHoverOutEvt
        {
            get { return m_onHoverOut; }
        }

        protected override void Start()
        {
            base.Start();

            if (m_drag)
            {
                // These names are plain strings, so renaming OnToolHover or OnToolHoverOut means
                // changing them here too.
                m_drag.sendHoverEvent = true;
                m_drag.onHoverMethodName = "OnToolHover";
                m_drag.onHoverOutMethodName = "OnToolHoverOut";
            }

            if (collidersContainer != null)
            {
                // Replaces any inspector-assigned array. GetComponentsInChildren also returns a
                // collider on the container itself and, by default, skips inactive objects.
                colliders = collidersContainer.GetComponentsInChildren<Collider2D>();
                if (isCollidersSort)
                {
                    colliders = InsertSort(colliders);
                }

            }
        }

        /// <summary>
        /// Repeats the rebuild from Start. It runs at every drag begin and end, so targets added or
        /// removed under the container are picked up.
        /// </summary>
        public void UpdateContainer()
        {
            if (collidersContainer != null)
            {
                colliders = collidersContainer.GetComponentsInChildren<Collider2D>();
                if (isCollidersSort)
                {
                    colliders = InsertSort(colliders);
                }

            }
        }

        /// <summary>
        /// Stable insertion sort by world z, largest first, done in place; the returned array is
        /// the one passed in. Example: z values [1, 3, 2] become [3, 1, 2] at i = 1, because z 1 is
        /// smaller than 3, shifts right, and p lands in slot 0 at j = 0. At i = 2 they become [3,
        /// 2, 1]. Equal z values keep their order because the else branch stops the shift.
        /// </summary>
        Collider2D[] InsertSort(Collider2D[] data)
        {
            Collider2D p;

            for (int i = 1; i < data.Length; i++)
            {
                p = data[i];

                for (int j = i - 1; j >= 0; j--)
                {
                    if (data[j].transform.position.z < p.transform.position.z)
                    {
                        data[j + 1] = data[j];

                        if (j == 0)
                        {
                            data[0] = p;
                            break;
                        }
                    }
                    else
                    {
                        data[j + 1] = p;
                        break;
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// 传递碰撞信息
        /// </summary>
        virtual protected void OnToolHover(Collider2D[] hoverObjs)
        {
            // With sendHoverEvtOnce set, only the first hover that hits a target gets through
            // until m_sendCount is zeroed again.
            if (sendHoverEvtOnce && m_sendCount > 0)
            {
                return;
            }

            if (colliders == null || colliders.Length <= 0)
            {
                return;
            }

            bool isInHover = false;

            // Every pair is compared, but currentCollider takes the first hovered target in
            // colliders order, not the first one in hoverObjs.
            for (int i=0;i<colliders.Length;i++)
            {                
                foreach (Collider2D c in hoverObjs)
                {                                       
                    if (c == colliders[i])
                    {
                        // 记录者第一个和容器碰撞的碰撞体。
                        if (!isInHover)
                        {
                            m_currentCollider = c;
                        }

                        isInHover = true;
                    }
                }
            }
            if (isInHover)
            {
                if (hoverParticle)
                {
                    if (!hoverParticle.isPlaying)
                    {
                        hoverParticle.Play();
                    }
                }
                if (!string.IsNullOrEmpty(hoverSoundPath))
                {
                    // While a hover sound id is held, no new one starts. ClearHoverSound stops it
                    // and releases the id after 0.5 s, so the sound plays in pieces of at most
                    // half a second, however often hover is reported.
                    if (m_hoverSoundId.Equals(string.Empty) || m_hoverSoundId == null)
                    {
                        m_hoverSoundId = AudioManager.Instance.PlayMusic(hoverSoundPath, 1, false, false, true);
                        StartCoroutine(ClearHoverSound());
                    }
                }

                // Counted only when a target was hit, which is the count that sendHoverEvtOnce
                // checks.
                m_sendCount++;

                m_onHoverCollisions.Invoke();
            }
        }

        /// <summary>
        /// Stops the hover sound 0.5 s after it started and releases its id, so the next hover can
        /// play it again.
        /// </summary>
        private IEnumerator ClearHoverSound()
        {
            yield return new WaitForSeconds(0.5f);
            if (!m_hoverSoundId.Equals(string.Empty))
            {
                AudioManager.Instance.StopMusicByGUID(m_hoverSoundId);
                m_hoverSoundId = string.Empty;
            }
        }

        /// <summary>
        /// Virtual; the stay tool runs this and then leaves the placed collider.
        /// </summary>
        virtual protected void OnToolHoverOut()
        {
            if (hoverParticle)
            {
                hoverParticle.Stop();
            }
            m_onHoverOut.Invoke();
        }

        /// <summary>
        /// 控制特效。
        /// </summary>
        protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnDragToolBegin(drag, eventData);
            // The targets are refreshed before indicators are placed on them below.
            UpdateContainer();

            if (dragingParticle)
            {
                dragingParticle.Play();
            }

            // A new drag starts the hover-event limit over.
            m_sendCount = 0;

            if (IsShowToolTips)
            {
                showIndicators();
            }
        }


        protected override void OnDragToolTweenOver(UGUIDrag drag)
        {
            base.OnDragToolTweenOver(drag);
        }

        // 当工具拖入界面上的指定容器时。
        protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            // The base end runs first, then the particles are stopped and the indicators removed.
            base.OnDragToolEnd(drag, eventData);

            if (dragingParticle)
            {
                dragingParticle.Stop();
            }

            if (hoverParticle)
            {
                if (hoverParticle.isPlaying)
                {
                    hoverParticle.Stop();
                }
            }

            if (IsShowToolTips)
            {
                removeIndicators();
            }

            // Refreshed again after the drop, so the next hover check and ResetStatus see the
            // container's current children.
            UpdateContainer();
        }

        public override void ResetStatus()
        {
            if (!keepStatus)
            {
                // Unless keepStatus is set, every non-null target is disabled, which hides it from
                // indicators and from the stay tool's enabled check.
                foreach (Collider2D c in colliders)
                {
                    if(c)
                        c.enabled = false;
                }
            }
            m_sendCount = 0;
        }

        void OnDisable()
        {
            // ClearHoverSound dies with the disable, so the hover sound is stopped and its id
            // cleared here, or it would block every later hover sound.
            if (!m_hoverSoundId.Equals(string.Empty))
            {
                AudioManager.Instance.StopMusicByGUID(m_hoverSoundId);
                m_hoverSoundId = string.Empty;
            }
        }

        public override void InitStatus()
        {
        }

        /// <summary>
        /// 显示指定的提示。
        /// </summary>
        public void showIndicators()
        {
            foreach (Collider2D col in colliders)
            {
                showIndicator(col);
            }
        }

        /// <summary>
        /// 显示指定的提示。
        /// </summary>
        public void showIndicator(Collider2D col)
        {
            // Only enabled targets on active objects get an indicator. It is placed at the centre
            // of the collider's bounds and given the collider object's name.
            if (IsShowToolTips && col.enabled && col.gameObject.activeSelf)
            {
                Indicators.Instance.showIndicator(col.bounds.center, col.gameObject.name, ToolTips.Direction.FACE_DEFAULT, toolTipsPrefab);
            }
        }

        public void removeIndicators()
        {
            Indicators.Instance.removeIndicators();
        }

        public void removeIndicator(string indicatorName)
        {
            Indicators.Instance.removeIndicator(indicatorName);
        }
    }
}
