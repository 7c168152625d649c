/*
 * Button that plays the click sound and then nudges a ScrollRect one step in its configured
 * direction with a DOTween tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    public class ScrollButtonController : MonoBehaviour
    {
        public enum Direction
        {
            LeftBtn,
            RightBtn,
            TopBtn,
            DownBtn
        }

        public ScrollRect scrollRect;
        public Direction direction;

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnClickBtn);
        }

        void OnClickBtn()
        {
            AudioManager.Instance.PlaySoundEffect("UI/button_common");
            // Nothing scrolls without a ScrollRect or while it is disabled, though the sound still
            // plays.
            if (scrollRect && scrollRect.enabled)
            {
                // Each click moves the normalized position by 0.1 over 0.4 s, for example 0.3 to
                // 0.4 for RightBtn; at the end value (0 for Left and Down, 1 for Right and Top)
                // the click does nothing. The target is computed from the current value, which may
                // still be mid-tween after quick clicks.
                if (direction == Direction.LeftBtn)
                {
                    if (scrollRect.horizontalNormalizedPosition > 0)
                    {
                        scrollRect.DOHorizontalNormalizedPos(scrollRect.horizontalNormalizedPosition - 0.1f, 0.4f);
                    }
                }
                else if (direction == Direction.RightBtn)
                {
                    if (scrollRect.horizontalNormalizedPosition < 1)
                    {
                        scrollRect.DOHorizontalNormalizedPos(scrollRect.horizontalNormalizedPosition + 0.1f, 0.4f);
                    }
                }
                else if (direction == Direction.DownBtn)
                {
                    if (scrollRect.verticalNormalizedPosition > 0)
                    {
                        scrollRect.DOVerticalNormalizedPos(scrollRect.verticalNormalizedPosition - 0.1f, 0.4f);
                    }
                }
                else if (direction == Direction.TopBtn)
                {
                    if (scrollRect.verticalNormalizedPosition < 1)
                    {
                        scrollRect.DOVerticalNormalizedPos(scrollRect.verticalNormalizedPosition + 0.1f, 0.4f);
                    }
                }
            }
        }
    }
}
