/*
 * Base for view effects with overridable show and disAppear animations. While enabled, each
 * instance listens for the broadcast sent by DisAppearUI and, unless showDisAppearEffect is off,
 * runs disAppear after disappearDelay. Subclasses finish their animations by calling showEnd or
 * disAppearEnd, which raise OnShowEnd and OnDisAppearEnd.
 */
using UnityEngine;
using System.Collections;

namespace NORTATRA
{
	public class Effect : SoundView
	{
		// 显示动画播放完成后调用
		public event System.Action OnShowEnd;

		//消失动画播放完成后调用
		public event System.Action OnDisAppearEnd;

		public Transform effectTarget;
		public float delay = 0f;
		public float disappearDelay = 0f;
		public bool autoShow = true;
		public bool showDisAppearEffect = true;

		public const string EVENT_UI_DISAPPEAR_EFFECT = "event_ui_disappear_effect"; //view消失前特效播放事件消息

		protected virtual void OnEnable()
		{
			Messenger.AddListener (EVENT_UI_DISAPPEAR_EFFECT, OnDisAppear);
		}
		
		protected virtual void OnDisable(){
			Messenger.RemoveListener (EVENT_UI_DISAPPEAR_EFFECT, OnDisAppear);
		}

		/// <summary>
		/// Reaches every Effect whose listener is registered, that is, every enabled one.
		/// </summary>
		public static void DisAppearUI(){
			Messenger.DispatchEvent (EVENT_UI_DISAPPEAR_EFFECT);
		}


		private void OnDisAppear(){
			if (!showDisAppearEffect) {
				return;
			}
			delayDisAppear (disappearDelay);
		}
		
		protected virtual void Start (){
		}

		public virtual void show(){
		
		}

		//通过时间播放显示动画
		public void delayShow(float time){
			// Delays of 0.01 s or less run synchronously within this call instead of through a
			// coroutine.
			if (time > 0.01) {
				StartCoroutine(doDelayShow(time));
			} else {
				show();
			}
		}

		IEnumerator doDelayShow(float time){
			Debug.Log ("start show==="+time);
			yield return new WaitForSeconds(time);
			Debug.Log ("show----after");
			show ();
		}


		/// <summary>
		/// The base version only plays the close sound.
		/// </summary>
		public virtual void disAppear(){
			CloseSound ();
		}


		//通过时间播放关闭动画
		public void delayDisAppear(float time){
			if (time > 0.01) {
				StartCoroutine(doDelayDisAppear(time));
			}else{
				disAppear();
			}
		}
		
		IEnumerator doDelayDisAppear(float time){
			yield return new WaitForSeconds(time);
			disAppear();
		}

		//显示动画播放完成后 必须调用此方法回调给外部
		protected void showEnd(){
			if (OnShowEnd != null) {
				OnShowEnd ();
			}
		}

		//关闭动画播放完成后 必须调用此方法回调给外部
		protected void disAppearEnd(){
			if (OnDisAppearEnd != null) {
				OnDisAppearEnd();
			}

		}
	}
}
