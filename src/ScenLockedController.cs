/*
 * Covers a locked scene: it fades in a dark mask, pops in a lock button that then pulses forever
 * and opens a mini purchase popup. Unlocking through the video callback or an "event_unlock_level"
 * message runs Remove, which plays the unlock, fades out, calls removed and destroys the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace NORTATRA
{
	public class ScenLockedController : MonoBehaviour
	{
		/// <summary>
		/// Set in Start and cleared when the overlay is destroyed after Remove.
		/// </summary>
		public static ScenLockedController Instance;
		private Tween m_yoyoTween;
		public Image mask;
		public Transform lockBtn;
		[HideInInspector]
		public string unlockId;

		public System.Action removed;

		private Vector3 m_LockSc;

		IEnumerator Start ()
		{
			(transform as RectTransform).offsetMin = new Vector2(0, 0);
			(transform as RectTransform).offsetMax = new Vector2(0, 0);
			// Instance is set only after the overlay has been stretched to fill its parent.
			Instance = this;
			m_LockSc = lockBtn.localScale;
			mask.color = new Color (0, 0, 0, 0);
			lockBtn.localScale = Vector3.zero;
			// The button stays disabled during the intro so OnClickLock cannot fire early.
			lockBtn.GetComponent<Button>().enabled = false;
			yield return mask.DOFade (0.7f, 0.25f).WaitForCompletion();
			yield return lockBtn.DOScale (m_LockSc, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();
			// Loops forever between the original scale and 1.1 times it; OnClickLock needs this
			// tween to exist.
			m_yoyoTween = lockBtn.transform.DOScale(m_LockSc * 1.1f, 1f).SetLoops(-1, LoopType.Yoyo);
			yield return new WaitForSeconds(0.25f);
			ShowVideoAlert ();
			lockBtn.GetComponent<Button>().enabled = true;
			// Listens only after the intro; Remove unsubscribes.
			Messenger.AddListener ("event_unlock_level", Remove);
		}

		void ShowVideoAlert()
		{
			string pathPrex = FileUtil.pathPrex;
			var path = pathPrex + "MiniIapPopup";
			Transform trans = GameObject.Instantiate(Resources.Load<Transform>(path));
			// Placed as a sibling of the overlay at its parent's centre.
			trans.SetParent(transform.parent);
			trans.localScale = Vector3.one;
			trans.localPosition = Vector3.zero;
			IapPopUp iapInMap = trans.GetComponent<IapPopUp>();
			iapInMap.shopType = IapPopUp.IapShopType.Full_Level;
			// The callback saves this scene as unlocked by unlockId, then removes the overlay.
			iapInMap.SetVideoUnlockCallback(unlockId, OnUnlock);
		}

		void OnUnlock()
		{
			UnlockManager.instance.SaveMapSceneUnlocked(unlockId);
			Remove ();
		}

		public void OnClickMap ()
		{
			Loading.Create ("MapScene"); 
		}

		public void OnClickLock()
		{
			if(enabled && m_yoyoTween != null)
			{
				AudioManager.Instance.PlaySoundEffect (FileUtil.pathPrex + "UI/button_common");
				ShowVideoAlert ();
			}
		}

		public void Remove()
		{
			AudioManager.Instance.PlaySoundEffect (FileUtil.pathPrex + "UI/KeyUnlock");
			Messenger.RemoveListener ("event_unlock_level", Remove);
			// Disabling makes OnClickLock ignore clicks during the exit animation.
			enabled = false;
			m_yoyoTween.Kill(false);
			m_yoyoTween = null;
			lockBtn.GetComponent<Button> ().interactable = false;
			lockBtn.DOScale (0, 0.4f).SetEase (Ease.InBack);
			// The overlay is destroyed after about 0.55 s (0.3 s delay plus 0.25 s fade).
			mask.DOFade (0, 0.25f).SetDelay(0.3f).OnComplete(()=> {
				if(removed != null)
					removed();
				Destroy(gameObject);
				Instance = null;
			});
		}
	}
}
