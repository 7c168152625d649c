/*
 * Builds on the hover tool: while a drag hovers an enabled target collider, the tool counts as
 * placed on it, which starts a sound, an animation and a particle and fires the in-place event.
 * Update adds frame time while the tool is placed, and each time the count reaches stayTime it
 * zeroes the count and fires the stay event through oneTimeDone. Leaving the collider, hovering
 * out and ending the drag all go through toolLeavePlace, which clears the timer, sound, effects
 * and current collider. Moving straight onto a different target leaves the old one first, so each
 * collider gets its own leave and in-place events.
 */
using NORTATRA;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace NORTATRA {
    /// <summary>
    /// 停留碰撞工具
    /// 拖拽状态下，当碰撞体重叠时放入工具，不重叠后拿出工具，达到停留时间后触发一次函数。
    /// 1.挂载BaseTool预制体
    /// 2.启用CollisionTriggerTool脚本
    /// </summary>
    public class CollisionStayTool : CollisionTriggerTool
    {
        /// <summary>
        /// 停留时间后触发动画?
        /// </summary>
        public bool isStayAnim = true;

        /// <summary>
        /// 放入工具后停留多久。
        /// </summary>
        public float stayTime = 1f;

        /// <summary>
        /// 放进工具时的音效。
        /// </summary>
        public string toolInSoundPath = string.Empty;
        /// <summary>
        /// Passed to PlayMusic as its loop flag; toolLeavePlace stops the sound whenever an id is
        /// held.
        /// </summary>
        public bool toolInSoundLoop = true;

        /// <summary>
        /// 在工具结束出触发的音效。
        /// </summary>
        public string toolDoneSoundPath = string.Empty;

        // 工具是否放在了工具上。
        private bool m_isToolInPlace = false;

        // 工具是否已经完成了。
        private bool m_isToolDone = false;

        // 计数时间。
        private float m_stayTime = 0;

        // 保存要工具碰撞体。
        private Collider2D m_preCollider = null;

        // 工具放入音效Id
        private string m_toolInSoundId = string.Empty;
        [SerializeField]
        protected UnityEvent m_onStayCollision = new UnityEvent();
        [SerializeField]
        protected UnityEvent m_onToolInPlace = new UnityEvent();
        [SerializeField]
        protected UnityEvent m_onToolLeavePlace = new UnityEvent();

        /// <summary>
        /// 工具是否放置到了碰撞体上。
        /// </summary>
        public bool isToolInPlace
        {
            get { return m_isToolInPlace; }
        }

        /// <summary>
        /// 事件：触发一次事件后。
        /// </summary>
        public UnityEvent onStayCollisionEvt
        {
            get { return m_onStayCollision; }
        }

        /// <summary>
        /// 事件：工具放在碰撞体上。
        /// </summary>
        public UnityEvent onToolInPlaceEvt
        {
            get { return m_onToolInPlace; }
        }

        /// <summary>
        /// 事件：工具离开碰撞体。
        /// </summary>
        public UnityEvent onToolLeavePlaceEvt
        {
            get { return m_onToolLeavePlace; }
        }

        /// <summary>
        /// Worked example: with stayTime 1 and frames of 0.4 s, the count runs 0.4, 0.8, 1.2, so
        /// the event fires on the third frame and the reset to zero drops the leftover 0.2 s. It
        /// keeps firing every stayTime for as long as the tool stays placed and m_isToolDone is
        /// false.
        /// </summary>
        protected virtual void Update()
        {
            // 工具已放入，而且还活着。
            if (!m_isToolDone && m_isToolInPlace)
            {
                m_stayTime += Time.deltaTime;
                if (m_stayTime >= stayTime)
                {
                    m_stayTime = 0;
                    oneTimeDone();
                }
            }
        }

        /// <summary>
        /// 初始化。
        /// </summary>
        override protected void Start()
        {
            base.Start();
            // Zeroes the stay timer after the base setup has filled the collider list, before any
            // hover arrives.
            resetTool();
        }

        /// <summary>
        /// 工具悬空在碰撞体上。
        /// </summary>
        /// <param name="hoverObjs">Hover objects.</param>
        protected override void OnToolHover(Collider2D[] hoverObjs)
        {
            // colliders must be assigned here. The first target in colliders order that is hovered
            // is taken, and the search stops there.
            for (int i = 0; i < colliders.Length; i++)
            {
                // Unlike the base version, disabled colliders are skipped here, and no hover
                // event, hover sound or send count is touched.
                foreach (Collider2D c in hoverObjs)
                {
                    if (c.enabled && c == colliders[i])
                    {
                        // 如果工具进入非第一次命中的碰撞体中，改变状态。
                        if (m_preCollider != null && m_preCollider != c)
                        {
                            // Clearing the flag first lets canToolInPlace pass below, so the new
                            // collider is placed in this same call.
                            m_isToolInPlace = false;
                            toolLeavePlace();
                        }

                        if (canToolInPlace())
                        {
                            // currentCollider is set before toolInPlace, so in-place listeners can
                            // already read the new target.
                            currentCollider = c;
                            m_preCollider = currentCollider;
                            toolInPlace(c.transform.position);
                        }
                        return;
                    }
                }

            }
        }

        override protected void OnToolHoverOut()
        {
            base.OnToolHoverOut();
            // Runs after the base hover-out, so the hover-out event fires before the leave event.
            toolLeavePlace();
        }

        // 当工具拖入界面上的指定容器时。
        protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            // The stay state is cleared before the base end-of-drag steps run.
            toolLeavePlace();
            base.OnDragToolEnd(drag, eventData);
        }

        /// <summary>
        /// 工具能否放在当前碰撞体上。
        /// </summary>
        virtual protected bool canToolInPlace()
        {
            // Only an unplaced tool may be placed, so repeated hover calls over the same collider
            // do not replay the in-place sound or event. The method is virtual, so subclasses can
            // change this rule.
            if (!m_isToolInPlace)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 工具进入碰撞体范围。
        /// </summary>
        /// <param name="colliderPos">Collider position.</param>
        virtual protected void toolInPlace(Vector3 colliderPos)
        {
            m_isToolInPlace = true;
            // A new sound starts only when no id is held and a path is set, so re-entering does
            // not start a second copy while one is tracked.
            if (m_toolInSoundId.Equals(string.Empty) && !toolInSoundPath.Equals(string.Empty))
            {
                m_toolInSoundId = AudioManager.Instance.PlayMusic(toolInSoundPath, 1,toolInSoundLoop,false,true);
            }

            if (toolSkeleton != null && isStayAnim)
            {
                changeToolAnim(true, true);
            }
            if (hoverParticle)
            {
                if (!hoverParticle.isPlaying)
                {
                    hoverParticle.Play();
                }
            }
            m_onToolInPlace.Invoke();
        }

        virtual public void toolLeavePlace()
        {
            // Zeroing the send count lets a tool with sendHoverEvtOnce send its hover event again
            // after leaving.
            m_sendCount = 0;
            m_isToolInPlace = false;
            resetTool();

            // The leave event fires before currentCollider is cleared, so listeners can still see
            // which collider was left. It fires even when the tool was not placed, because
            // hover-out and drag end call this without checking.
            m_onToolLeavePlace.Invoke();

            currentCollider = null;

            if (!m_toolInSoundId.Equals(string.Empty))
            {
                AudioManager.Instance.StopMusicByGUID(m_toolInSoundId);
                m_toolInSoundId = string.Empty;
            }

            if (toolSkeleton != null && isStayAnim)
            {
                changeToolAnim(false, true);
            }
            if (hoverParticle)
            {
                hoverParticle.Stop();
            }
        }

        /// <summary>
        /// 工具在指定的时间内停留结束后触发。
        /// </summary>
        virtual protected void oneTimeDone()
        {
            // Called from Update each time the stay timer reaches stayTime; it is virtual, so
            // subclasses can replace it.
            m_onStayCollision.Invoke();
        }

        /// <summary>
        /// 工具重置。
        /// </summary>
        protected void resetTool()
        {
            // Leaves m_isToolInPlace untouched; callers that need it cleared set it themselves.
            m_isToolDone = false;
            m_stayTime = 0;
        }
    }
}
