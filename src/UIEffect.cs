/*
 * Slides a UI object from a start point to a target point and back out, building on the Effect
 * base class. Start works out the target first, derives the appear point from it and places the
 * object there. Show and disAppear then tween between these two cached positions. The three enums
 * choose the entry side, the target anchor and the exit rule, and the fields below give the
 * offsets and durations.
 */
using DG.Tweening;
using UnityEngine;

namespace NORTATRA
{
    // UI界面动效
    public class UIEffect : Effect
    {
        /// <summary>
        /// Side the object enters from; None makes it start already at the target.
        /// </summary>
        public UIEffect.AppearDirection appearDirection = UIEffect.AppearDirection.None;

        public UIEffect.TargetType targetType = UIEffect.TargetType.None;

        public UIEffect.DisAppearType disAppearType = UIEffect.DisAppearType.AppearPoint;

        /// <summary>
        /// Added to the chosen anchor after it is picked, in world units.
        /// </summary>
        public Vector2 targetOffset = Vector2.zero;

        /// <summary>
        /// World distance between the target and the appear point along the entry axis.
        /// </summary>
        public float appearOffset = 1f;

        public Ease easeShow = Ease.InBack;

        public Ease easeDisappear;

        public bool showMoveBackEffect;

        public float tweenTime = 0.5f;

        public float tweenTimeDisappear = 0.5f;

        //隐藏结束后是否销毁
        public bool disAppearAffterEffect = true;

        /// <summary>
        /// Cached target position, computed once in Start, so later changes to the fields do not
        /// move it.
        /// </summary>
        private Vector3 m_targetPos;

        private Vector3 m_appearPos;

        public enum AppearDirection
        {
             None,
             Left,
             Right,
             Center,
             Up

        }

        public enum DisAppearType
        {
            None,
            AppearPoint,
            OppositeAppearPoint
        }
        public enum TargetType
        {
             None,
             CURRENT,
             CENTER,
             TOP,
             BOTTOM,
             LEFT,
             RIGHT,
             TOP_LEFT,
             TOP_RIGHT,
             BOTTOM_LEFT,
             BOTTOM_RIGHT
        }
        // Use this for initialization
        protected override void Start()
        {
            if (effectTarget == null)
            {
                effectTarget = transform;
            }

            // Order matters here: the appear point is derived from the target.
            m_targetPos = getTargetPosition();
            m_appearPos = getAppearPosition(m_targetPos);
            // The object is moved off-target before it is shown, so it does not first appear at
            // its final spot.
            effectTarget.position = m_appearPos;

            if (autoShow)
            {
                delayShow(delay);
            }
        }

        protected Vector3 targetPos
        {
            get { return m_targetPos; }
        }

        protected Vector3 appearPos
        {
            get { return m_appearPos; }
        }


        /// <summary>
        /// Shifts one axis by appearOffset; e.g. target (2, 1) with Left and offset 1 gives (1, 1).
        /// Center instead sets x and y to the world origin, and None returns the target unchanged.
        /// </summary>
        private Vector3 getAppearPosition( Vector3 targetPos)
        {
            Vector3 v3Pos = targetPos;
            switch (appearDirection)
            {
                case AppearDirection.Left:
                    v3Pos.x = targetPos.x - this.appearOffset;
                    break;
                case AppearDirection.Right:
                    v3Pos.x = targetPos.x + this.appearOffset;
                    break;
                case AppearDirection.Center:
                    v3Pos.x = 0;
                    v3Pos.y = 0;
                    break;
                case AppearDirection.Up:
                    v3Pos.y = targetPos.y + this.appearOffset;
                    break;
            }
            return v3Pos;
        }

        private Vector3 getTargetPosition()
        {
            // CURRENT and None both keep the object's current position as the anchor.
            Vector3 v3Pos = effectTarget.position;
            switch (this.targetType)
            {
                case TargetType.CURRENT:
                    v3Pos = effectTarget.position;
                    break;
                case TargetType.CENTER:
                    v3Pos = Native2dScreenUtil.GetScreenCenter();
                    break;
                case TargetType.TOP:
                    v3Pos = Native2dScreenUtil.GetScreenTopCenter();
                    break;
                case TargetType.BOTTOM:
                    v3Pos = Native2dScreenUtil.GetScreenBottomCenter();
                    break;
                case TargetType.LEFT:
                    v3Pos = Native2dScreenUtil.GetScreenMiddleLeft();
                    break;
                case TargetType.RIGHT:
                    v3Pos = Native2dScreenUtil.GetScreenMiddleRight();
                    break;
                case TargetType.TOP_LEFT:
                    v3Pos = Native2dScreenUtil.GetScreenTopLeft();
                    break;
                case TargetType.TOP_RIGHT:
                    v3Pos = Native2dScreenUtil.GetScreenTopRight();
                    break;
                case TargetType.BOTTOM_LEFT:
                    v3Pos = Native2dScreenUtil.GetScreenBottomLeft();
                    break;
                case TargetType.BOTTOM_RIGHT:
                    v3Pos = Native2dScreenUtil.GetScreenBottomRight();
                    break;
            }
            v3Pos.x +=  (this.targetOffset.x);
            v3Pos.y +=  (this.targetOffset.y);
            // z is always taken from the object, so screen anchors do not change its depth.
            v3Pos.z = this.effectTarget.position.z;
            return v3Pos;
        }

        public override void show()
        {
            base.show();
            if (this.showMoveBackEffect)
            {
                // Overshoots by 10% of the travel. For example, appear (-1, 0) to target (0, 0)
                // gives overPos (0.1, 0): the object moves in over tweenTime, out to 0.1 in 0.2 s,
                // then back in 0.1 s.
                Vector3 finalPos = (m_targetPos - m_appearPos);
                Vector3 overPos = m_targetPos + new Vector3(finalPos.x * 0.1f, finalPos.y * 0.1f, 0);
                Sequence mySequence = DOTween.Sequence();
                mySequence.Append(effectTarget.DOMove(m_targetPos, tweenTime).SetEase(easeShow));
                mySequence.Append(effectTarget.DOMove(overPos, 0.2f));
                mySequence.Append(effectTarget.DOMove(m_targetPos, 0.1f));
                mySequence.Play().OnComplete(() =>
                {
                    this.showEnd();
                });
            }
            else
            {
                effectTarget.DOMove(m_targetPos, tweenTime).SetEase(easeShow).OnComplete(
           () =>
           {
               this.showEnd();
           }
       );
            }
       
        }

        public override void disAppear()
        {
            base.show();
            Vector3 toPos = getDisAppearPosition(m_appearPos, m_targetPos);
            effectTarget.DOMove(toPos, tweenTimeDisappear).SetEase(easeDisappear).OnComplete(
                () =>
                {
                    if(this.disAppearAffterEffect)
                    {
                        effectTarget.gameObject.SetActive(false);
                        // Destroys the parent of effectTarget, so effectTarget must have a parent
                        // when this runs.
                        Destroy(effectTarget.parent.gameObject);
                    }
                   
                }
            );
        }


        private Vector3 getDisAppearPosition(Vector3 appearPos, Vector3 targetPos)
        {
            // With DisAppearType.None the exit point is the current position, so the tween leaves
            // the object in place.
            Vector3 v3Pos = effectTarget.position;
            switch (this.disAppearType)
            {
                case DisAppearType.AppearPoint:
                    v3Pos = appearPos;
                    break;
                case DisAppearType.OppositeAppearPoint:
                    // Mirrors the appear point through the target: appear (-1, 0) with target (0,
                    // 0) exits to (1, 0).
                    Vector3 offset = targetPos-appearPos;
                    v3Pos = targetPos+offset;
                    break;
            }
            return v3Pos;
        }

    }
}
