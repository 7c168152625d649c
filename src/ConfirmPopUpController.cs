/*
 * Shows a modal yes/no confirmation with DOTween animations and reports the choice once the
 * closing animation ends. CreateAlert instantiates the prefab under the scene's top-level Canvas.
 * Awake hides the mask and shrinks the container so that Show can animate them in. The first YES
 * or NO click disables the component and its buttons. Close then animates out, invokes OnCallBack
 * with the result, clears it and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace NORTATRA
{
    public class ConfirmPopUpController : MonoBehaviour
    {

        public static ConfirmPopUpController instance;

        /// <summary>
        /// Show adds to this event rather than replacing it, so calling Show twice on one popup
        /// delivers the result to both callbacks.
        /// </summary>
        public event Action<bool> OnCallBack;
        public Image mask;
        public RectTransform container;
        public Text txtInfo;

        bool m_result;
        void Awake()
        {
            instance = this;
            var color = mask.color;
            color.a = 0;
            mask.color = color;
            container.localScale = Vector3.zero;
        }

        public void Show(string info, Action<bool> callBack)
        {
			// A null or empty info keeps the text already set in the prefab.
			if (!string.IsNullOrEmpty(info)) 
			{
				txtInfo.text = info;
			}

            Messenger.DispatchEvent("event_popup");
			container.localScale = Vector3.zero;
            OnCallBack += callBack;

            mask.DOFade(0.5f, 0.25f);
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/pop_up_open", 1.0f, 0.5f, true); 
			// The mask reaches half opacity at 0.25 s. The container starts growing at 0.5 s and
			// is full size at 1.2 s.
			container.DOScale(Vector3.one, 0.7f).SetDelay(0.5f).SetEase(Ease.OutQuart);
		}

		public  void OnClickYES()
		{
            // Close sets enabled to false, so only the first click is recorded and clicks during
            // the closing animation are ignored.
            if (enabled)
            {
                m_result = true;
                Close();
            }
            
		}
        public void OnClickNO()
        {
            if (enabled)
            {
                m_result = false;
                Close();
            }
           
        }

        private void Close()
        {
            enabled = false;
            foreach (var item in GetComponentsInChildren<Button>())
            {
                item.enabled = false;
            }
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/pop_up_close", 1.0f, 0.5f, true); 
			container.DOScale(0, 0.7f).SetDelay(0.5f).SetEase(Ease.InQuart);
			// The fade starts after 1 s and ends at 1.3 s, after the container finishes shrinking
			// at 1.2 s. The callback therefore runs with the popup fully hidden, and Destroy
			// follows in the same step.
			mask.DOFade(0, 0.3f).SetDelay(1).OnComplete(()=>{
				if (OnCallBack != null)
					OnCallBack(m_result);
				
				OnCallBack = null;
				Destroy(gameObject);
			});
		}


		public static ConfirmPopUpController CreateAlert()
		{
			var prefab = Resources.Load<RectTransform>(FileUtil.pathPrex + "ConfirmPopUp");
			// Returns null when the prefab cannot be loaded.
			if (prefab)
			{
				var alert = Instantiate<RectTransform>(prefab);
				alert.SetParent(GameObject.Find("/Canvas").transform);
				alert.localScale = Vector3.one;
				alert.localPosition = Vector3.zero;
				return alert.GetComponent<ConfirmPopUpController>();
			}
			return null;
		}

		void OnDestroy(){
			instance = null;
		}
	}
}
