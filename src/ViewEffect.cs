/*
 * Variant of UIEffect for popup views that drops in from above and fades in an optional darkening
 * mask. Awake forces its own settings before Start computes positions.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class ViewEffect : UIEffect
    {
        public Image mask;
        void Awake()
        {
            // Overrides inspector values: no auto show, and the view enters from 9 units above its
            // current position over 0.8 s.
            autoShow = false;
            appearDirection = AppearDirection.Up;
            targetType = TargetType.CURRENT;
            appearOffset = 9;
            tweenTime = 0.8f;

        }
        // Use this for initialization
        protected override void Start()
        {
            base.Start();

            if (mask != null)
            {
                // The mask starts fully transparent; show fades it to half.
                Color c = mask.color;
                c.a = 0;
                mask.color = c;
            }
        }

        public override void show()
        {
            this.OpenSound();
            if (mask != null)
            {
                mask.DOFade(0.5f, 0.25f);
            }
            // Moves the local position with OutBack instead of using UIEffect's world-space move.
            effectTarget.DOLocalMove(targetPos, tweenTime).SetEase(Ease.OutBack).OnComplete(
          () =>
          {
              this.showEnd();
          }
      );
        }

        public override void disAppear()
        {
            base.disAppear();

            if (mask != null)
            {
                mask.DOFade(0, 0.25f);
            }
            // Called straight away, not after the exit tween finishes.
            disAppearEnd();
        }
    }
}
