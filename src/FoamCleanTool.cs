/*
 * Extends the base drag tool with a shower particle that starts when a drag begins and stops when
 * the drag's closing tween ends. Each override runs the base behaviour first.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    /// <summary>
    /// 泡沫去渍工具
    /// </summary>
    public class FoamCleanTool : BaseTool
    {
        [Space]
        [Header("Foam Clean Tool")]
        public ParticleSystem showerParticle;
        private float clearRadius = 0.3f;
        protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
        {
            base.OnDragToolBegin(drag, eventData);
            // A missing or destroyed particle reference is skipped through Unity's object
            // truthiness test.
            if (showerParticle)
            {
                showerParticle.Play();
            }
            m_OnToolStart();
        }

        protected override void OnDragToolTweenOver(UGUIDrag drag)
        {
            base.OnDragToolTweenOver(drag);
            if (showerParticle)
            {
                showerParticle.Stop();
            }
        }
    }
}
