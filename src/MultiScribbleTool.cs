/*
 * Lets the player paint onto RenderTexturePainter canvases in one of two modes. In MouseMove mode,
 * clicking the tool makes it the shared currentTool and fades in a hand image; Update then paints
 * at the hand while the mouse button is held and has moved more than 10 pixels. In DragPen mode,
 * the drag callbacks set up the canvases, paint at the dragged point and end the stroke. Both
 * modes collect the PaintCompleteChecker on each canvas when a stroke starts and feed the checkers
 * the same screen point as the painters. When a checker's progress passes completeRate,
 * OnCheckComplete fires and the checker is dropped from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using NORTATRA;
using DG.Tweening;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

namespace NORTATRA {
    /// <summary>
    /// Scribble(涂鸦)
    /// 鼠标移入后绘制
    /// </summary>
    public class MultiScribbleTool : BaseTool
    {
        /// <summary>
        /// Chooses which path runs. DragPen makes OnClickTool and Update return early, and the drag
        /// overrides act only in DragPen.
        /// </summary>
        [Space]
        [Header("Scribble Tool")]
        public ScribbleMode scribbleMode;

        /// <summary>
        /// 手指模式的手指图标。
        /// </summary>
        public Image hand;

        /// <summary>
        /// 画笔材质球。
        /// </summary>
        public Texture2D penTex;

        /// <summary>
        /// 笔刷。
        /// </summary>
        public RenderTexturePainter[] painterCanvas;

        /// <summary>
        /// 画笔尺寸。
        /// </summary>
        public float penScale = 1f;

        // 手指初始位置，是用来重置手指的位置的。
        private Vector3 m_cacheHandPos;

        // 鼠标是否偏移了。
        private bool m_isMouseMoved = false;

        // 拖动起始点，当前鼠标约定位移10个像素即判定为拖动绘制。
        private Vector3 m_mousePressPos;

        bool m_SendComplete;

        [Header("Complete Checker")]
        List<PaintCompleteChecker> checkList = new List<PaintCompleteChecker>();
        /// <summary>
        /// 涂抹完成的进度。
        /// </summary>
        public float completeRate = 0.9f;

        /// <summary>
        /// Invoked once for each checker that passes completeRate, so several checkers finishing in
        /// one stroke fire it several times.
        /// </summary>
        public UnityEvent OnCheckComplete;

        int totalCheckPoints = 1;

        protected override void Start()
        {
            base.Start();

            if(scribbleMode == ScribbleMode.MouseMove)
            {
                // Only mouse-move mode uses the hand, so the hand must be assigned in that mode.
                // This start position is restored each time the tool is selected.
                m_cacheHandPos = hand.transform.localPosition;
            }
        }

        protected override void OnClickTool()
        {
            base.OnClickTool();

            // A drag-pen tool is not toggled by clicks; OnDragToolBegin makes it current instead.
            if(scribbleMode == ScribbleMode.DragPen)
            {
                return;
            }

            if (currentTool != null)
            {
                // Any selected scribble tool, this one included, has its animation reset before
                // the toggle.
                if (currentTool is MultiScribbleTool)
                {
                    currentTool.ResetAnim();
                }
            }

            if (this != currentTool)
            {
                PlayRotateAnim();

                currentTool = this;
                hand.gameObject.SetActive(true);
                // Keeping the hand as the last sibling matters, because Update paints only while
                // the hand is its parent's last child.
                hand.transform.SetAsLastSibling();
                // Stops tweens on the hand's transform, then puts the hand back at its cached spot
                // and fades the image in from fully transparent over 0.5 s.
                hand.transform.DOKill();
                hand.transform.localPosition = m_cacheHandPos;
                hand.color = new Color(1, 1, 1, 0);
                hand.DOFade(1, 0.5f);
            }
            else
            {
                // Clicking the selected tool deselects it; the hand is hidden only after its 0.5 s
                // fade-out ends.
                currentTool = null;
                hand.transform.DOKill();
                hand.DOFade(0, 0.5f).OnComplete(() =>
                    hand.gameObject.SetActive(false)
                );
            }
        }

        /// <summary>
        /// Clears the current tool if it is a MultiScribbleTool and fades its hand out. The cleaning
        /// tool calls this before erasing.
        /// </summary>
        public static void DisableCurrentScribbleTool()
        {
            if (currentTool != null)
            {
                if (currentTool is MultiScribbleTool)
                {
                    MultiScribbleTool mst = currentTool as MultiScribbleTool;

                    // Only a mouse-move tool has its animation reset here.
                    if (mst.scribbleMode == ScribbleMode.MouseMove)
                        mst.ResetAnim();

                    if (mst.hand)
                    {
                        mst.hand.transform.DOKill();
                        mst.hand.DOFade(0, 0.5f).OnComplete(() => mst.hand.gameObject.SetActive(false));
                    }
                    currentTool = null;
                }
            }
        }

        public override void InitStatus()
        {
        }

        protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnDragToolBegin(drag, eventData);
            // 清空检测列表
            checkList.Clear();

            // The checker list is cleared in both modes, but only drag-pen refills it here;
            // mouse-move refills it on mouse-down in Update.
            if (scribbleMode == ScribbleMode.DragPen)
            {

                // Becoming currentTool also lets DisableCurrentScribbleTool find this tool and
                // deselect it.
                currentTool = this;

                foreach (var canvas in painterCanvas)
                {
                    canvas.brushScale = penScale;
                    // A null penTex keeps each canvas's own texture, and isErase is cleared so the
                    // stroke paints rather than erases.
                    canvas.penTex = penTex == null ? canvas.penTex : penTex;
                    canvas.brushScale = penScale;
                    canvas.isErase = false;

                    // Canvases are initialised lazily, on the first stroke that uses them.
                    if (!canvas.isInited)
                    {
                        canvas.Init();
                    }

                    if(canvas.GetComponent<PaintCompleteChecker>() != null)
                    {
                        checkList.Add(canvas.GetComponent<PaintCompleteChecker>());
                    }
                }

                // This fires once per drag start, after every canvas is set up.
                m_OnToolStart.Invoke();
            }
        }

        protected override void OnDragTool(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnDragTool(drag, eventData);

            if(scribbleMode == ScribbleMode.DragPen)
            {
                if (m_drag)
                {
                    // Paints at the trigger point when one is set, otherwise at the dragged
                    // object, converted to screen space by the main camera.
                    Transform drawPos = (m_drag.triggerPos != null) ? m_drag.triggerPos : m_drag.dragTarget;
                    foreach(var canvas in painterCanvas)
                    {
                        canvas.Drawing(Camera.main.WorldToScreenPoint(drawPos.position),null,false);
                        Vector3 tempMP = Camera.main.WorldToScreenPoint(drawPos.position);
                        // 刮擦检测逻辑
                        if (canvas.GetComponent<PaintCompleteChecker>() != null)
                        {
                            // CheckList是否存在，包含检查点
                            if (checkList.Count != 0)
                            {
                                for (int i = 0; i < checkList.Count; i++)
                                {
                                    checkList[i].Drawing(tempMP, null);
                                    // Progress must strictly exceed completeRate: with 0.9, a
                                    // progress of 0.9 does not fire and 0.91 does. The finished
                                    // checker is removed from the list but not destroyed, and i
                                    // steps back so the next checker is not skipped.
                                    if (checkList[i].Progress > completeRate)
                                    {
                                        OnCheckComplete.Invoke();
                                        checkList.RemoveAt(i);
                                        i--;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnDragToolEnd(drag, eventData);

            if (scribbleMode == ScribbleMode.DragPen)
            {
                foreach(var canvas in painterCanvas)
                {
                    canvas.EndDraw();
                }

                m_OnToolEnd.Invoke();

                // 检查点添加
                if(checkList.Count > 0)
                {
                    foreach(var checker in checkList)
                    {
                        checker.EndDraw();
                    }
                }
            }
        }

        private void Update()
        {
            // Only mouse-move mode is driven per frame.
            if(scribbleMode == ScribbleMode.DragPen)
            {
                return;
            }

            if (currentTool == this)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // The press point is kept only when no drag is under way, since it is the
                    // origin for the 10-pixel check below.
                    if (!m_isMouseMoved)
                    {
                        m_mousePressPos = Input.mousePosition;
                    }

                    m_OnToolStart.Invoke();
                    // A sound asset takes priority, and the path is used only when no asset is
                    // set; the drag loop and end sounds follow the same rule.
                    if(startDragSound)
                    {
                        AudioManager.Instance.PlaySoundEffect(startDragSound);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(startDragSoundPath))
                        {
                            AudioManager.Instance.PlaySoundEffect(startDragSoundPath);
                        }
                    }
                    // 清空检测列表
                    checkList.Clear();

                    foreach(var canvas in painterCanvas)
                    {
                        if (!canvas.isInited)
                        {
                            canvas.Init();
                        }
                        if (canvas.GetComponent<PaintCompleteChecker>() != null)
                        {
                            checkList.Add(canvas.GetComponent<PaintCompleteChecker>());
                        }
                    }
                }

                if (Input.GetMouseButton(0))
                {
                    // Drawing starts only once the pointer is more than 10 pixels from the press
                    // point. From a press at (100, 100), the point (106, 108) is exactly 10 away
                    // and does not start it, while (107, 108) is about 10.6 away and does. The
                    // drag loop sound starts at that moment.
                    if (!m_isMouseMoved && Vector3.Distance(Input.mousePosition, m_mousePressPos) > 10f)
                    {
                        m_isMouseMoved = true;
                        if (dragingToolSound)
                        {
                            m_dragingToolSoundId = AudioManager.Instance.PlayMusic(dragingToolSound, 1, true, false);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(dragingToolSoundPath))
                            {
                                m_dragingToolSoundId = AudioManager.Instance.PlayMusic(dragingToolSoundPath, 1, true, false, true);
                            }
                        }
                    }


                    if (m_isMouseMoved)
                    {
                        Vector2 pos;
                        // The mouse is mapped into the hand's parent rectangle with the main
                        // camera; if the hand is missing or the mapping fails, nothing is painted
                        // this frame.
                        if (hand && RectTransformUtility.ScreenPointToLocalPointInRectangle(hand.transform.parent as RectTransform, Input.mousePosition, Camera.main, out pos))
                        {
                            // If another UI element has been placed after the hand, painting
                            // pauses until the hand is last again.
                            if (hand.transform.GetSiblingIndex() == hand.transform.parent.childCount - 1)
                            {
                                hand.rectTransform.anchoredPosition = pos;
                                
                                // Painters and checkers take the hand's screen position, not the raw
                                // mouse position.
                                Vector3 tempMP = Camera.main.WorldToScreenPoint(hand.transform.position);
                                foreach(var canvas in painterCanvas)
                                {
                                    if (canvas)
                                        canvas.Drawing(tempMP, null, false);
                                }
                                // 刮擦检测逻辑
                                if (checkList.Count != 0)
                                {
                                    for(int i = 0; i < checkList.Count; i++)
                                    {
                                        checkList[i].Drawing(tempMP, null);
                                        if (checkList[i].Progress > completeRate)
                                        {
                                            OnCheckComplete.Invoke();
                                            // Unlike in the drag-pen path, the finished checker's
                                            // GameObject is destroyed, so the next press does not
                                            // collect it again.
                                            Destroy(checkList[i].gameObject);
                                            checkList.RemoveAt(i);
                                            i--;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // A click without movement plays no end sound, ends no stroke and fires no end
                // event.
                if (Input.GetMouseButtonUp(0) && m_isMouseMoved)
                {
                    if(endDragSound)
                    {
                        AudioManager.Instance.PlaySoundEffect(endDragSound);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(endDragSoundPath))
                        {
                            AudioManager.Instance.PlaySoundEffect(endDragSoundPath);
                        }
                    }

                    if (!string.IsNullOrEmpty(m_dragingToolSoundId))
                    {
                        AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
                        // Setting the id to null counts as no sound for the IsNullOrEmpty check
                        // above.
                        m_dragingToolSoundId = null;
                    }

                    // Cleared so the next press records a fresh press point.
                    m_isMouseMoved = false;
                    foreach(var painter in painterCanvas)
                    {
                        painter.EndDraw();
                    }
                    
                    // 检查点添加
                    if(checkList.Count > 0)
                    {
                        foreach(var checker in checkList)
                        {
                            checker.EndDraw();
                        }
                    }
                    m_OnToolEnd.Invoke();
                }
            }
        }

        public enum ScribbleMode
        {
            MouseMove,
            DragPen
        }
    }

    /// <summary>
    /// A non-generic UnityEvent type that carries a GameObject argument.
    /// </summary>
    public class MyUnityEvent : UnityEvent<GameObject>
    {

    }
}
