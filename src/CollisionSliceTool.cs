/*
 * Ends a drag by firing the tool-end event and then leaving the placed collider, without calling
 * any base end-of-drag handling of the parent classes.
 */
using NORTATRA;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace NORTATRA {
    public class CollisionSliceTool : CollisionStayTool
    {
        /// <summary>
        /// 工具拖拽结束时触发。
        /// </summary>
        protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (m_OnToolEnd != null)
            {
                m_OnToolEnd.Invoke();
            }
            toolLeavePlace();
        }
    }
}
