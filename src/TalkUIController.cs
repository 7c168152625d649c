using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace NORTATRA
{
    /// <summary>
    /// The dialogue box of a level's story: the speaker's portrait, the spoken line and a Next
    /// button. The level shows the box (SetActive), ShowDialog fills it, ShowNextBtn brings the
    /// Next button in, a click on it fires onNext once, and Hide closes the box.
    /// </summary>
    public class TalkUIController : MonoBehaviour
    {
        /// <summary>
        /// The speaker's portrait, loaded from StreamingAssets.
        /// </summary>
        public Image icon;

        /// <summary>
        /// The spoken line.
        /// </summary>
        public Text text;

        /// <summary>
        /// The Next button, hidden until ShowNextBtn.
        /// </summary>
        public Transform btnNext;

        /// <summary>
        /// Fired by a click on the Next button, then cleared, so each handler runs for one click.
        /// </summary>
        public Action onNext;

        private void Awake()
        {
            EventTriggerListener.Get(btnNext.gameObject).OnClick += OnClickNext;
        }

        /// <summary>
        /// Shows a line: the portrait at iconPath (a StreamingAssets path such as
        /// "NORTATRA/Dialog/harley.png"), the text, and the voice at soundPath when one is given.
        /// The Next button stays hidden until ShowNextBtn.
        /// </summary>
        public void ShowDialog(string iconPath, string content, string soundPath = null)
        {
            HideNextBtn();
            text.text = content;
            ResManager.Instance.LoadSpriteFromStreamingAsset(iconPath, sprite =>
            {
                if (sprite != null)
                {
                    icon.sprite = sprite;
                }
            });
            if (!string.IsNullOrEmpty(soundPath))
            {
                AudioManager.Instance.PlaySoundEffect(soundPath);
            }
        }

        /// <summary>
        /// The Next button pops in after 0.5 s, then pulses until it is clicked.
        /// </summary>
        public void ShowNextBtn()
        {
            btnNext.DOKill();
            btnNext.gameObject.SetActive(true);
            btnNext.localScale = Vector3.zero;
            btnNext.DOScale(Vector3.one, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(delegate
            {
                btnNext.DOScale(Vector3.one * 1.2f, 1f).SetLoops(-1, LoopType.Yoyo);
            });
        }

        /// <summary>
        /// Closes the box at once.
        /// </summary>
        public void Hide()
        {
            HideNextBtn();
            gameObject.SetActive(false);
        }

        private void OnClickNext(GameObject go, PointerEventData eventData)
        {
            HideNextBtn();
            Action next = onNext;
            onNext = null;
            if (next != null)
            {
                next();
            }
        }

        private void HideNextBtn()
        {
            btnNext.DOKill();
            btnNext.localScale = Vector3.one;
            btnNext.gameObject.SetActive(false);
        }
    }
}
