/*
 * Runs a rub-to-clear interaction on one object. On start, a hand hint sweeps right and back twice
 * and then hides. While isSpriteShow is set and the left button is held over the object, each fast
 * mouse move raises a rub count, grows and fades the child sprite, and plays a short rub sound.
 * Once the count passes slipedCount, the object fades out, adds to a creamCount shared with the
 * page view controller, and turns off its collider and itself. When the third piece is finished,
 * the controller's finish callback runs and the shared count is reset.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace NORTATRA
{
	public class FingleSlip : MonoBehaviour
	{
		[HideInInspector]
		public bool isSpriteShow;
		public Transform hand;
		public int slipedCount;
		private int m_slipCount;
		private SpriteRenderer sr;
		private bool m_isHandShowed;
		private bool m_isComplete;
		private bool m_isSlipStart;
		
		private string m_rubSoundId = string.Empty;
		
		private void Start()
		{
			sr = transform.GetChild(0).GetComponent<SpriteRenderer>();
			if(!m_isHandShowed)
			{
				hand.gameObject.SetActive(true);
				m_isHandShowed = true;
				Sequence tweenSeq = DOTween.Sequence();
				Vector3 fingerPos = new Vector3(transform.position.x - 0.1f,transform.position.y-0.3f,transform.position.z);
				hand.position = fingerPos;
				tweenSeq.Append(hand.DOMoveX(transform.position.x + 0.45f,0.6f));
				tweenSeq.Append(hand.DOMoveX(transform.position.x - 0.05f,0.6f));
				tweenSeq.SetLoops(2).OnComplete(()=>{
					hand.gameObject.SetActive(false);
				});
			}
		}
		
		private void OnMouseOver()
		{
			// Completion is checked before rub input, so the next pointer-over frame after the
			// count passes slipedCount finishes the piece even without further movement.
			// m_isComplete blocks repeat triggers during the 0.6 s fade.
			if(m_slipCount > slipedCount  && !m_isComplete)
			{
				 m_isComplete = true;

				ParticleManager.ParticlePlay(FileUtil.pathPrex + "StepParticle",transform,sr.transform.position);

				AudioManager.Instance.PlaySoundEffect("UI/shiny", 1f, 0f, true);

				RenewManager.Instance.pageViewController.creamCount++;
				
				sr.DOFade(0,0.6f).OnComplete(()=>{
					sr.gameObject.SetActive(false);
					sr.transform.localScale = Vector3.one * 0.9f;
					sr.color = Color.white;

					transform.GetComponent<Collider2D>().enabled = false;
					m_isComplete = false;
					m_slipCount = 0;
					// 只执行一次
					enabled = false;
				});
				
				transform.GetComponent<SpriteRenderer>().DOFade(0,0.6f);
				hand.gameObject.SetActive(false);
				
				BlockLayer.Remove(0f);

				// The counter is shared by all pieces, so the third piece to finish, from any
				// instance, fires the callback.
				if(RenewManager.Instance.pageViewController.creamCount == 3)
				{
					RenewManager.Instance.pageViewController.OnCreamToolFinish();
					RenewManager.Instance.pageViewController.creamCount = 0;
				}
				
				return;
			}
			
			if(isSpriteShow && Input.GetMouseButton(0) && !m_isComplete)
			{
				if(Mathf.Abs(Input.GetAxis("Mouse Y")) > 0.8f || Mathf.Abs(Input.GetAxis("Mouse X")) > 0.8f)
				{
					m_slipCount ++;
					playRubSound();
					if(!m_isSlipStart)
					{
						m_isSlipStart = true;
						sr.transform.localScale = Vector2.one * 0.8f;
					}
					// The sprite grows by 1/80 and loses 1/60 alpha per counted rub; at count 20,
					// scale is 1.05 and alpha is about 0.67, and at 60 it is fully transparent.
					sr.transform.localScale = Vector2.one * (0.8f + m_slipCount/80f);
					sr.color = new Color(1,1,1,1- m_slipCount/60f);
				}
			}
		}
		
		private void playRubSound()
		{
			// A new clip starts only when no id is stored; the coroutine stops it and clears the
			// id after 0.5 s, so continuous rubbing restarts the sound at most about twice a
			// second.
			if(m_rubSoundId == null || m_rubSoundId.Equals(string.Empty))
			{
				m_rubSoundId = AudioManager.Instance.PlayMusic("NORTATRA/Effect/cream",1,false,false,true);
				StartCoroutine(clearRubSound());
			}
		}
		
		private IEnumerator clearRubSound()
		{
			yield return new WaitForSeconds(0.5f);
			if(!m_rubSoundId.Equals(string.Empty))
			{
				AudioManager.Instance.StopMusicByGUID(m_rubSoundId);
			
				m_rubSoundId = string.Empty;
			}
		}
	}
}
