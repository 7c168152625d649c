/*
 * Turns the dragged tool into an eraser for RenderTexturePainter canvases. Drag begin gathers the
 * tool's own painters plus every painter and PaintCompleteChecker under painterCanvasLayer. It
 * switches the already initialised painters to erase with this tool's brush and deselects any
 * current scribble tool. While dragging, each initialised painter erases at the dragged point, and
 * each checker that passes completeRate fires OnCheckComplete and is destroyed. Drag end finishes
 * the strokes and turns erasing off again, and disabling the object runs the same end step.
 */
using NORTATRA;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace NORTATRA {
    public class ScribbleCleanTool : BaseTool
    {
        [Space]
        [Header("Scribble Clean Tool")]
        /// <summary>
        /// 工具拖拽时粒子。
        /// </summary>
        public ParticleSystem draggingParticle;

        /// <summary>
        /// 刷子。
        /// </summary>
        public RenderTexturePainter[] painterCanvas;

        /// <summary>
        /// 画笔材质球。
        /// </summary>
        public Texture2D penTex;

        /// <summary>
        /// 画笔尺寸。
        /// </summary>
        public float penScale = 1f;

        [SerializeField]
        private List<RenderTexturePainter> painterCanvasList;

        public Transform painterCanvasLayer;

        bool m_SendComplete;

        [SerializeField]
        List<PaintCompleteChecker> checkList = new List<PaintCompleteChecker>();
        [Header("Complete Checker")]

        /// <summary>
        /// 清洗进度。
        /// </summary>
        public float completeRate = 0.4f;

        /// <summary>
        /// 清洗完成事件。
        /// </summary>
        public UnityEvent OnCheckComplete;

        /// <summary>
        /// 拖动开始。
        /// </summary>
        /// <param name="drag"></param>
        /// <param name="eventData"></param>
        protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnDragToolBegin(drag, eventData);

            if(draggingParticle)
            {
                draggingParticle.Play();
            }

            // Both lists are rebuilt on every drag, so painters or checkers added under the layer
            // since the last drag are included.
            painterCanvasList.Clear();
            checkList.Clear();

            // 设置单个使用的画笔(即工具内的渲染图)。
            foreach(var canvas in painterCanvas)
            {
                painterCanvasList.Add(canvas);
            }

            if(painterCanvasLayer)
            {
                RenderTexturePainter[] childRenderTexturePainters = painterCanvasLayer.GetComponentsInChildren<RenderTexturePainter>();
                // 设置画布上渲染图
                foreach(var canvas in childRenderTexturePainters)
                {
                    painterCanvasList.Add(canvas);
                }
                // 设置检查点。
                PaintCompleteChecker[] childCheckers = painterCanvasLayer.GetComponentsInChildren<PaintCompleteChecker>();
                foreach(var checker in childCheckers)
                {
                    checkList.Add(checker);
                }
            }

            foreach(var canvas in painterCanvasList)
            {
                // Painters not yet initialised are neither reconfigured nor drawn on, and this
                // tool never calls Init itself.
                if(canvas.isInited)
                {
                    canvas.penTex = penTex == null ? canvas.penTex : penTex;
                    canvas.brushScale = penScale;
                    canvas.isErase = true;
                }
            }

            // Deselects any selected mouse-move scribble tool, so its Update stops painting while
            // this tool erases.
            MultiScribbleTool.DisableCurrentScribbleTool();

            m_OnToolStart.Invoke();
        }

        /// <summary>
        /// 正在拖动。
        /// </summary>
        protected override void OnDragTool(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnDragTool(drag, eventData);

            // Erases at the trigger point when one is set, otherwise at the dragged object, in
            // main-camera screen coordinates.
            Transform dragPos = (m_drag.triggerPos != null) ? m_drag.triggerPos : m_drag.dragTarget;

            Vector3 tempMP = Camera.main.WorldToScreenPoint(dragPos.position);

            // 画家的画笔绘制路线。
            foreach(var painter in painterCanvasList)
            {
                if(painter != null && painter.isInited)
                    painter.Drawing(tempMP, null, false);
            }

            // 检测完成点。
            if(checkList.Count > 0)
            {
                for(int i = 0; i < checkList.Count; i++)
                {
                    // Checkers are fed through ClickDraw here, where the scribble tool uses
                    // Drawing. With the default completeRate of 0.4, OnCheckComplete fires once a
                    // checker's progress exceeds 0.4.
                    checkList[i].ClickDraw(tempMP, null, false);
                    if(checkList[i].Progress > completeRate)
                    {
                        OnCheckComplete.Invoke();
                        // Destroying the checker's object and stepping i back keeps the loop on
                        // the next entry, and the checker is not found under the layer on later
                        // drags.
                        Destroy(checkList[i].gameObject);
                        checkList.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// 拖动结束。
        /// </summary>
        /// <param name="drag"></param>
        protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnDragToolEnd(drag, eventData);

            foreach(var painter in painterCanvasList)
            {
                if(painter != null && painter.isInited)
                {
                    painter.EndDraw();
                    // Erase is turned off on each painter, so later strokes on these painters
                    // paint rather than erase.
                    painter.isErase = false;
                }                 
            }

            m_OnToolEnd.Invoke();

            // 清洗结束检测。
            if(checkList.Count > 0)
            {
                foreach(var checker in checkList)
                {
                    checker.EndDraw();
                }
            }
        }

        protected override void OnDragToolTweenOver(UGUIDrag drag)
        {
            base.OnDragToolTweenOver(drag);

            // The drag particle stops in the tween-over callback, not in OnDragToolEnd.
            if (draggingParticle)
            {
                draggingParticle.Stop();
            }
        }

        /// <summary>
        /// 重置工具。
        /// </summary>
        public override void ResetStatus()
        {
        }

        public override void InitStatus()
        {
        }
        private void OnDisable()
        {
            // Runs the end step with no pointer data, so disabling mid-drag still finishes the
            // strokes and clears erase mode. It also runs when no drag is under way, calling
            // EndDraw on the listed painters and firing m_OnToolEnd.
            OnDragToolEnd(m_drag, null);
        }

    }
}
