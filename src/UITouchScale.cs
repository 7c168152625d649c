/*
 * Gives a UI element press feedback: a click sound, a short scale animation and UnityEvents for
 * pointer down and click. Start caches any Button or Toggle on the target. Both handlers check
 * these first, so a blocked control gives no feedback and fires no events. downPlaySound decides
 * whether the sound plays on press or on click, never both.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    [DisallowMultipleComponent]
    public class UITouchScale : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
    {
        public Transform target;
        // 增减的比例
        public float changeScale = 0.14f;
        public float during = 0.5f;
        public bool animable = true;
        public Vector3 baseScale = Vector3.one;

        public string clickSound = FileUtil.pathPrex+ "UI/button_common";

        public bool onlyScale = false;

        private Button m_btn;
        private Toggle m_Toggle;
        public UnityEvent onTouchDown;
        public UnityEvent onTouchClick;

        public bool downPlaySound;

        void Start()
        {
            // target defaults to this object's transform; Start must run before the handlers for
            // the Button and Toggle caches to be set.
            if (!target)
            {
                target = transform;
            }
            m_btn = target.GetComponent<UnityEngine.UI.Button>();
            m_Toggle = target.GetComponent<UnityEngine.UI.Toggle>();
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!CheckEnable())
                return;
            onTouchDown.Invoke();
            if (downPlaySound)
            {
                if (!string.IsNullOrEmpty(clickSound))
                {
                    AudioManager.Instance.PlaySoundEffect(clickSound, 1, 0f, true);
                }
                    
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!CheckEnable())
                return;
            if (animable)
            {
                Anim();
            }
            if (!downPlaySound)
            {
                if (!string.IsNullOrEmpty(clickSound))
                {
                    AudioManager.Instance.PlaySoundEffect(clickSound, 1, 0f, true);
                }
            }
            onTouchClick.Invoke();
        }

        private bool CheckEnable()
        {
            if (!this.enabled)
                return false;

            if (m_Toggle != null)
            {
                // A disabled or non-interactable Toggle or Button blocks all feedback and both
                // events.
                if (!m_Toggle.IsInteractable() || !m_Toggle.enabled)
                    return false;
            }
            if (m_btn != null)
            {
                if (!m_btn.IsInteractable() || !m_btn.enabled)
                    return false;
            }

            return true;
        }

        public void Anim()
        {
            // Uniform pulse. With base (1,1,1), changeScale 0.14 and during 0.5, the target grows
            // to 1.14 in 0.25 s and returns in 0.25 s, with z reset to 1.
            if (this.onlyScale)
            {
                Sequence mySequence = DOTween.Sequence();
                mySequence.Append(target.DOScale(this.baseScale * (1 + this.changeScale), during / 2));
                mySequence.Append(target.DOScale(new Vector3(this.baseScale.x, this.baseScale.y, 1), during / 2));
                mySequence.Play();
            }
            else
            {
                Sequence mySequence = DOTween.Sequence();
              
                // When x and y have the same sign and neither is zero, the target squashes and
                // stretches: x up and y down, then the reverse, each over during/4. A flip on one
                // axis or a zero axis instead shrinks both, then grows both.
                if (this.baseScale.x * this.baseScale.y > 0)
                {
                    mySequence.Append(target.DOScale(new Vector3(this.baseScale.x + this.changeScale, this.baseScale.y - this.changeScale, 1), during / 4));
                    mySequence.Append(target.DOScale(new Vector3(this.baseScale.x - this.changeScale, this.baseScale.y + this.changeScale, 1), during / 4));
                }
                else
                {
                    mySequence.Append(target.DOScale(new Vector3(this.baseScale.x - this.changeScale, this.baseScale.y - this.changeScale, 1), during / 4));
                    mySequence.Append(target.DOScale(new Vector3(this.baseScale.x + this.changeScale, this.baseScale.y + this.changeScale, 1), during / 4));
                }
                // Settles over during/3, so the whole animation takes 5/6 of during, about 0.42 s
                // when during is 0.5.
                mySequence.Append(target.DOScale(new Vector3(this.baseScale.x, this.baseScale.y, 1), during / 3));
                mySequence.Play().OnComplete(() =>
                    {
                    });
            }
            
        }
    }
}
