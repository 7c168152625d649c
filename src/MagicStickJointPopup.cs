/*
 * Drives a popup in which the tool pieces under topTools fly into matching slots under
 * bottomToolsPos and are then dragged onto targets. Dragging stays off until the 2 s intro ends.
 * CollisionTriggerTool callbacks fade a guide line, and on a hover the tool snaps onto its
 * collider while spinning, settles and pulses. The fifth snapped piece closes the popup, restores
 * the magic tool icon colour and shows the magic stick.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

namespace NORTATRA
{
	public class MagicStickJointPopup : BasePopUp 
	{
		public RectTransform topTools;
		public RectTransform bottomToolsPos;
		public Image line;
		
		private int m_debrisCount = 0;
		public float rotateChange = 50;
		private void Awake()
		{
			for(int i=0;i < topTools.childCount;i++)
			{
				Transform child = topTools.GetChild(i);
				// Dragging is blocked here so that pieces cannot be grabbed while their 1.5 s
				// fly-in tweens run; Init re-enables it after 2 s.
				child.GetComponent<UGUIDrag>().enabled = false;
			}
		}
		
		protected override void OnShow()
		{
			base.OnShow();
			StartCoroutine(Init());
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level3/stick_wand");
		}
		
		private IEnumerator Init()
		{
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/cracking");
			for(int i=0;i < topTools.childCount;i++)
			{
				Transform child = topTools.GetChild(i);
				// The slot is looked up by name, so every child of topTools needs a same-named
				// child under bottomToolsPos.
				Transform childPos = bottomToolsPos.Find(child.name);
				child.DOLocalMove(childPos.localPosition,1.5f).SetEase(Ease.InOutQuart);
				child.DOScale(childPos.localScale,1.5f);
				child.DOLocalRotate(new Vector3(0,0,360),1f,RotateMode.FastBeyond360);
			}
			
			yield return new WaitForSeconds(2f);
			
			for(int i=0;i < topTools.childCount;i++)
			{
				Transform child = topTools.GetChild(i);
				child.GetComponent<UGUIDrag>().enabled = true;
			}
		}
		
		public void OnToolBegin(CollisionTriggerTool tool)
		{
			line.DOFade(1,0.5f);
		}
		
		public void OnToolEnd(CollisionTriggerTool tool)
		{
			line.DOFade(0,0.5f);
		}
		
		public void OnToolHover(CollisionTriggerTool tool)
		{
			tool.removeIndicators();
			line.DOFade(0,0.2f);
			tool.SetDragEnable(false);
			Vector3 pos = tool.currentCollider.transform.position;
			tool.transform.position = new Vector3(pos.x,pos.y + 2,pos.z);
			// worldPositionStays is true, so the tool keeps its raised world position and then
			// tweens down onto the collider.
			tool.transform.SetParent(tool.currentCollider.transform,true);
			tool.transform.DOMove(pos,0.5f).OnComplete(()=>{
				// Killing the transform's tweens ends the endless rotate chain, because killed
				// tweens skip OnComplete. The angle is then zeroed.
				tool.transform.DOKill();
				tool.transform.eulerAngles = Vector3.zero;
				tool.transform.DOScale(Vector3.one * 1.3f,0.5f).OnComplete(()=>{
					tool.transform.DOScale(Vector3.one,0.3f);
					AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/correct");
					m_debrisCount ++;
					if(m_debrisCount == 5)
					{
						Close();
						ParticleManager.ParticlePlay(FileUtil.pathPrex + "PopupParticle",transform,transform.position);
						AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/theStarsFlash");
						RenewManager.Instance.uiController.magicTool.transform.Find("Image").GetComponent<Image>().color = Color.white;
						RenewManager.Instance.pageViewController.ShowMagicStick();
					}
				});
			});
			rotate(tool.transform);
		}
		
		/// <summary>
		/// Each 0.05 s tween adds rotateChange degrees and restarts itself on completion; with the
		/// default of 50 that is about 1000 degrees per second until DOKill.
		/// </summary>
		private void rotate(Transform trans)
		{
			Vector3 rotation = trans.eulerAngles;
			rotation.z += rotateChange;
			trans.DORotate(rotation,0.05f,RotateMode.Fast).OnComplete(()=>{
				rotate(trans);
			});
		}
	}
}
