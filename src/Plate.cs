/*
 * Controls a plate that slides in from the left or right screen edge, holds up to m_capacy sprites
 * spaced evenly, and slides back out. Start computes the shown and hidden X positions from the
 * plate sprite's width and a screen corner, so it must run before ShowPlate or SetSpriteInPlate.
 * ShowPlate clears old contents, tweens in with a small overshoot, and raises OnShowEnd when it
 * lands. HidePlate moves off-screen, then clears and deactivates. SetSpriteInPlate fills slots
 * left to right and can optionally drop each sprite in spinning before invoking the caller's
 * callback.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

namespace NORTATRA
{
	public class Plate : MonoBehaviour
	{
		public enum PlateType
		{
			Left,Right
		}

		public Transform spritesLayer;
		[UnityEngine.Header("Call Functions")]
		[UnityEngine.SerializeField]
		protected UnityEvent m_OnShow = new UnityEvent();
		[UnityEngine.SerializeField]
		protected UnityEvent m_OnHide = new UnityEvent();

		/// <summary>
		/// These expose the inspector-wired events so code can add listeners; m_OnShow and m_OnHide
		/// fire when movement starts, not when it ends.
		/// </summary>
		public UnityEvent OnShowPlate { get { return m_OnShow; }}
		public UnityEvent OnHidePlate { get { return m_OnHide; }}

		public event System.Action OnShowEnd;
		private event System.Action OnSetSpriteEnd;
		public PlateType plateType = PlateType.Left;

		private bool m_isShowing;
		private bool m_isShowEnd;
		private bool m_showSetSpriteEffect;
		private float plateWidth;
		private float desinationX;	//目的地
		private float hideX;	//起始点
		public int capacy{set{m_capacy = value;}}
		private int m_capacy = 1;
		private int placeIndex = 1;
		private bool m_startRotate;
		private float m_rotateZ = 30;
		private Transform m_currentSprite;
		public bool isShowing{get{return m_isShowing;}}
		public bool isShowEnd{get{return m_isShowEnd;}}
		public bool showSetSpriteEffect{set{m_showSetSpriteEffect = value;}}
		
		private int m = 0;
		
		private void Start()
		{
			SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
			plateWidth = sr.bounds.size.x;
			if(plateType == PlateType.Left)
			{
				// For example, with a left edge at -5 and a width of 2, the plate shows at -3.5,
				// half a unit in from the edge, and hides at -6, fully off-screen.
				desinationX = Native2dScreenUtil.GetScreenBottomLeft().x + plateWidth/2 + 0.5f;
				hideX = Native2dScreenUtil.GetScreenBottomLeft().x - plateWidth/2;
			}
			else
			{
				desinationX = Native2dScreenUtil.GetScreenBottomRight().x - plateWidth/2 - 0.5f;
				hideX =  Native2dScreenUtil.GetScreenBottomRight().x + plateWidth/2;
			}
		}
		
		private void Update()
		{
			if(m_startRotate)
			{
				 RoatateAlways();
			}
		}
		
		private void RoatateAlways()
		{
			if(m_currentSprite == null)
				return;
			// Adds 30 degrees every frame, so the spin speed depends on frame rate.
			m_currentSprite.Rotate(new Vector3(0,0,m_rotateZ));
		}
		
		public void ShowPlate()
		{
			if(m_isShowing)
				return;
			
			m_isShowing = true;
			m_isShowEnd = false;
			RemovePlateContents();
			
			// Hiding sets m_isShowing false at once, so ShowPlate can interrupt a hide; killing
			// the hide tween skips its OnComplete, which would otherwise clear and deactivate the
			// plate.
			transform.DOKill();
			
			// The plate overshoots 0.4 units toward the screen centre and then settles back.
			float normalPosOffset = plateType == PlateType.Left ? 0.4f : -0.4f;
			transform.gameObject.SetActive(true);
			Sequence mySequence = DOTween.Sequence();
			mySequence.Append(transform.DOMoveX(desinationX,0.5f).SetEase(Ease.InSine));
			mySequence.Append(transform.DOMoveX(desinationX+normalPosOffset,0.2f));
			mySequence.Append(transform.DOMoveX(desinationX,0.1f));
			mySequence.Play().OnComplete(()=>{
				if(OnShowEnd != null)
					OnShowEnd();
				m_isShowEnd = true;
			});
			
			m_OnShow.Invoke();
		}
		
		public void HidePlate()
		{
			if(!m_isShowing)
				return;
			
			m_isShowing = false;
			
			transform.DOMoveX(hideX,1f).OnComplete(()=>{
				RemovePlateContents();
				transform.gameObject.SetActive(false);
				Debug.Log("hidePlate=======");
			});
			
			m_OnHide.Invoke();
		}
		
		private void RemovePlateContents()
		{
			while(spritesLayer.childCount > 0)
			{
				// DestroyImmediate is needed here because deferred Destroy would leave childCount
				// unchanged and the loop would never end.
				DestroyImmediate(spritesLayer.GetChild(0).gameObject);
			}
			placeIndex = 1;
		}
		
		public void SetSpriteInPlate(Sprite placeSprite,System.Action setEnd)
		{
			if(placeIndex <= m_capacy)
			{
				Debug.Log("placeIndex==="+placeIndex+"******m_capacy==="+m_capacy);
				OnSetSpriteEnd = setEnd;
				// Slots divide the width into m_capacy+1 gaps; with capacity 3 and width 4,
				// sprites land at desinationX-1, desinationX and desinationX+1.
				float nodeItemOffsetX = plateWidth /(m_capacy+1);
				float offsetx = desinationX - plateWidth/2 + nodeItemOffsetX * placeIndex;
				Vector3 targetPos = new Vector3(offsetx,spritesLayer.position.y,spritesLayer.position.z);
				// Clones the layer object itself to get a sprite holder; the copies of the sprites
				// already placed under the layer are taken out of it.
				GameObject nodeItem = Instantiate(spritesLayer.gameObject,targetPos,spritesLayer.rotation);
				while(nodeItem.transform.childCount > 0)
				{
					DestroyImmediate(nodeItem.transform.GetChild(0).gameObject);
				}
				SpriteRenderer sr = nodeItem.GetComponent<SpriteRenderer>();
				if(sr == null)
				{
					Debug.Log("sr为空");
					// Returns without placing the sprite or advancing placeIndex.
					return;
				}
				sr.sprite = placeSprite;
				nodeItem.transform.SetParent(spritesLayer);
				if(m_showSetSpriteEffect)
				{
					m_currentSprite = nodeItem.transform;
					m_startRotate = true;
					nodeItem.transform.position = new Vector3(targetPos.x,targetPos.y+1.5f,targetPos.z);
					nodeItem.transform.DOMove(targetPos,0.5f).OnComplete(()=>
					{
						m_startRotate = false;
						nodeItem.transform.localEulerAngles = Vector3.zero;
						m_currentSprite = null;
						if(OnSetSpriteEnd != null)
						{
							Debug.Log("m==="+(m++));
							OnSetSpriteEnd();
						}
					});
				}
				else
				{
					if(OnSetSpriteEnd != null)
						OnSetSpriteEnd();
				}

				// The slot index advances at once rather than when the drop ends, so a second call
				// during an animation uses the next slot.
				placeIndex ++;
				Debug.Log("placeIndex++==="+placeIndex+"=======");
			}
			else
			{
				Debug.Log("more than plate capacy--->");
			}
		}
	}
}
