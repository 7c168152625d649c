/*
 * Runs a level's on-screen controls. It slides a bar of tool buttons and the top buttons into
 * view, and it can swap in a second bar that holds one tool panel at a time. It also counts
 * "event_tool_done" messages, and once every tool has reported, it finishes the level. Start
 * builds the tool array and the name map, and it hands this instance to ProgressPopup through a
 * static field so the popup reads the same data. Finishing the level unlocks the next map level
 * when that applies, plays effects and loads the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using NORTATRA;

namespace NORTATRA
{
	public class LevelUIController : MonoBehaviour
	{
		public RectTransform firstBar;
		public RectTransform secondBar;
		public RectTransform btnMap;
		public RectTransform btnMoreGame;
		public RectTransform btnStore;
		public Transform toolsBar;

		/// <summary>
		/// finishToolAction runs after the second bar has slid out. finishLevelAction runs inside
		/// LevelDone before the scene load. ShowOtherContentAction runs instead of finishing the
		/// level when isFinishedShowOtherContent is set.
		/// </summary>
		public Action finishToolAction;
		public Action finishLevelAction;
		public Action ShowOtherContentAction;
		/// <summary>
		/// Scroll content inside the second bar; ShowSecondBar parents one panel here, and
		/// ClearSecondBarContent moves its first child back out.
		/// </summary>
		protected RectTransform m_secondContent;

		private BaseTool[] m_tools;
		public BaseTool[] tools
		{
			get { return m_tools; }
		}

		private int m_toolsCount;
		public int toolsCount
		{
			get { return m_toolsCount; }
		}
		/// <summary>
		/// Number of distinct tool names reported done; OnToolDone compares it with m_toolsCount.
		/// </summary>
		private int m_toolsFinishedCount;
		public int toolsFinishedCount
		{
			get { return m_toolsFinishedCount; }
			set{ m_toolsFinishedCount = value; }
		}
		public bool isFinishedShowOtherContent;
		private bool m_isLevelDone;
		public bool isLevelDone
		{
			get { return m_isLevelDone; }
		}

		/// <summary>
		/// Keyed by the name carried in the message, so a repeated message for the same tool is
		/// ignored.
		/// </summary>
		Dictionary<string,bool> toolsFinishedDic = new Dictionary<string, bool>();
		/// <summary>
		/// Filled in InitTools with each tool's GameObject name; ProgressPopup takes the first
		/// letter to build icon paths.
		/// </summary>
		public Dictionary<BaseTool,string> toolNameDic = new Dictionary<BaseTool, string>();

		/// <summary>
		/// Subscribed only while enabled, so a disabled controller does not count finished tools.
		/// </summary>
		protected virtual void OnEnable()
		{
			Messenger.AddListener<string>("event_tool_done",OnToolDone);
		}
		protected virtual void OnDisable()
		{
			Messenger.RemoveListener<string>("event_tool_done",OnToolDone);
		}

		protected virtual void Awake()
		{
			if (secondBar)
			{
				// Found by a fixed child path; the bar is then hidden until ShowSecondBar
				// activates it.
				m_secondContent = secondBar.Find("ScrollBar/Viewport/Content") as RectTransform;
				secondBar.gameObject.SetActive (false);
			}
		}

		// 解锁场景地图的关卡
		public void UnlockLevels()
		{
			// Searches firstBar, inactive children included, and unlocks only the tools whose shop
			// type is Full_Level.
			BaseTool[] tools = firstBar.GetComponentsInChildren<BaseTool> (true);
			foreach (var t in tools)
			{
				if (t.iapShopType == IapPopUp.IapShopType.Full_Level)
				{
					t.Unlock ();
				}
			}
		}

		void Start(){
			InitTools ();
			InitBtn ();
		}

		void InitBtn(){
			EventTriggerListener.Get (btnMap.gameObject).OnClick += OnClickBtn;
			EventTriggerListener.Get (btnStore.gameObject).OnClick += OnClickBtn;
		}

		void InitTools(){
			// Inactive tools are counted too, so m_toolsCount is the total that OnToolDone waits
			// for.
			m_toolsCount = toolsBar.transform.GetComponentsInChildren<BaseTool> (true).Length;
			m_tools = toolsBar.transform.GetComponentsInChildren<BaseTool> (true);
			// Static hand-off so ProgressPopup shows this instance's tools.
			ProgressPopup.uiController = this;
			foreach (var item in m_tools) {
				toolNameDic[item] = item.gameObject.name;
			}
			Debug.Log ("ToolCount====" + m_toolsCount);
		}

		protected virtual void OnClickIcon(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
		}

		public virtual IEnumerator ShowUI()
		{
			BlockLayer.Show("BlockLayer2");
			firstBar.gameObject.SetActive(true);
			// Each child is first pushed 200 units left so it can slide back after the bar itself
			// has arrived.
			for(int i = 0; i < firstBar.childCount; ++i)
			{
				RectTransform child = firstBar.GetChild(i) as RectTransform;
				var anchoredPos = child.anchoredPosition;
				anchoredPos.x -= 200;
				child.anchoredPosition = anchoredPos;
			}
			yield return new WaitForSeconds(0.4f);
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex +"UI/RopeSwing",1f,0.1f, true);
			// Waits for the bar tween to complete before the children start moving.
			yield return firstBar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
			for (int i = 0; i < firstBar.childCount; ++i)
			{
				RectTransform child = firstBar.GetChild(i) as RectTransform;
				// Returns each child to its starting x (−200 then +200), starting one child every
				// 0.1 s.
				child.DOAnchorPosX(child.anchoredPosition.x + 200, 0.3f).SetEase(Ease.OutBack);
				AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex +"UI/button_common3",1f,0.3f, true);
				yield return new WaitForSeconds(0.1f);
			}

			yield return new WaitForSeconds(0.5f);
			btnMap.DOAnchorPosY(-50f, 0.2f).SetEase(Ease.OutBack);
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/RopeSwing",1f,0.1f, true);
			btnStore.DOAnchorPosY(-50f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
			btnMoreGame.DOAnchorPosY(-160f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/RopeSwing",1f,0.5f, true);
			BlockLayer.Remove(0f);
		}

		public void HideBtn(){
			btnStore.DOAnchorPosY(100f, 0.2f);
			btnMap.DOAnchorPosY(100f, 0.2f);
			btnMoreGame.DOAnchorPosY(50, 0.2f).SetDelay(0.2f);
		}

		public void HideFirstBar(float delay = 0.9f)
		{
			// Stops any running show or hide tween on the bar, without completing it, so two
			// tweens never move it at once.
			firstBar.DOKill(false);
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex +"UI/RopeSwing",1f,1f, true);
			// The bar is deactivated only after it has finished sliding out.
			firstBar.DOAnchorPosX(-110, 0.8f).SetDelay(delay).SetEase(Ease.InBack).OnComplete(() => {
				firstBar.gameObject.SetActive(false);
			});
		}

		public void ShowFirstBar(float delay = 0.9f)
		{
			// The input blocker stays up until the slide-in completes.
			BlockLayer.Show("BlockLayer2");
			firstBar.gameObject.SetActive(true);
			firstBar.DOKill(false);
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex +"UI/RopeSwing",1f,0.9f, true);
			firstBar.DOAnchorPosX(85, 0.8f).SetDelay(delay).SetEase(Ease.OutBack).OnComplete(() => {
				BlockLayer.Remove(0f);
			});
		}

		public void ShowSecondBar(RectTransform bar)
		{
			BlockLayer.Show("BlockLayer2");
			ClearSecondBarContent();
			// The first bar leaves over 0.9 s delay plus 0.8 s, and the second bar waits 2 s, so
			// it enters after the first has gone.
			HideFirstBar(0.9f);
			secondBar.gameObject.SetActive(true);
			bar.gameObject.SetActive(true);
			bar.SetParent(m_secondContent);
			bar.localScale = Vector3.one;
			// The panel starts one own height above its slot (y = sizeDelta.y) and drops to 0 once
			// the second bar has arrived.
			bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y);
			// Content height is set to the panel height so the scroll area fits this one panel.
			m_secondContent.sizeDelta = new Vector2(m_secondContent.sizeDelta.x, bar.sizeDelta.y);
			m_secondContent.anchoredPosition = Vector2.zero;
			bar.GetChild(0).GetComponent<Toggle>().isOn = true;
			secondBar.DOKill(false);
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex +"UI/RopeSwing",1f,2f, true);
			secondBar.DOAnchorPosX(85, 0.7f).SetDelay(2f).SetEase(Ease.OutBack).OnComplete(() => {
				BlockLayer.Remove(0f);
				bar.DOKill(false);
				bar.DOAnchorPosY(0, 0.75f).SetEase(Ease.InOutSine).OnComplete(() => {
				});
			});
		}

		public void HideSecondeBar()
		{
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex +"UI/RopeSwing",1f,0.3f, true);
			// Slides out over 0.4 s delay plus 0.4 s; then finishToolAction runs and the panel is
			// parked, while ShowFirstBar's 0.9 s delay lets the first bar return as this one
			// leaves.
			secondBar.DOKill(false);
			secondBar.DOAnchorPosX(-120, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack).OnComplete(delegate
				{
					secondBar.gameObject.SetActive(false);
					if(finishToolAction != null)
						finishToolAction();
					ClearSecondBarContent();
				});
			ShowFirstBar(0.9f);
		}

		public void ClearSecondBarContent()
		{
			// Moves only the child at index 0 under this transform, at (2000, 2000) and inactive,
			// so it can be shown again later.
			if(m_secondContent.childCount > 0)
			{
				RectTransform child = m_secondContent.GetChild(0) as RectTransform;
				child.SetParent(this.transform);
				child.anchoredPosition = new Vector2(2000, 2000);
				child.gameObject.SetActive(false);
			}
		}

		protected virtual void OnToolDone(string toolName)
		{
			// A tool already marked done changes nothing, so duplicate messages never add to the
			// count.
			if (isToolFinished (toolName))
				return;

			Debug.Log ("toolDone------>"+toolName);
			        
			toolsFinishedDic[toolName] = true;
			m_toolsFinishedCount ++;		// 记录道具数量

			// Only an exact match triggers; with 5 tools the fifth distinct name fires this once.
			if (m_toolsFinishedCount == m_toolsCount) //all tool is done
			{
				if(!isFinishedShowOtherContent)
				{
					DelayLevelDone(2.0f);
				}else{
					if(ShowOtherContentAction != null)
						ShowOtherContentAction();
				}
				
			}
		}

		public bool isToolFinished(string toolName)
		{
			// Unknown names return false.
			if (toolsFinishedDic.ContainsKey (toolName) && toolsFinishedDic [toolName])
			{ 
				return true;}
				
			else
				return false;
		}

		public void DelayLevelDone(float delay)
		{
			// LevelDone does not remove this blocker, so input stays blocked until the scene load.
			BlockLayer.Show("BlockLayer2");
			StartCoroutine(LevelDone(delay));
		}

		IEnumerator LevelDone(float delay)
		{
			yield return new WaitForSeconds(delay);
			// Raises the stored map level only below level 7, without unlock-all, and when it is
			// behind; for example, currentLv 3 with stored 3 stores 4, while stored 5 stays 5.
			if(UnlockManager.currentLv < 7 && !UnlockManager.instance.GetUnlockAllLevel() && 
				UnlockManager.instance.GetUnlockMapLevel() < UnlockManager.currentLv + 1 )
				{
					BasePageManager.sharedData["UnlockedMap"] = UnlockManager.currentLv + 1;
					UnlockManager.instance.SetUnlockMapLevel(UnlockManager.currentLv + 1);
				}
			if(finishLevelAction != null)
				finishLevelAction();
			
			// Particles are placed at the bottom centre of the screen.
			ParticleManager.ParticlePlay(FileUtil.pathPrex + "LevelFinishParticle", transform, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, 0, 0)));
			AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/MagicWand");
			// Level 7 leads to the ending scene; every other level returns to the map.
			if(UnlockManager.currentLv == 7)
			{
				Loading.Create("EndingStoryScene", 3.0f);
			}
			else
			{
				Loading.Create("MapScene", 3.0f);
			}
			UnlockManager.instance.SaveLvCompleteCount ();
		}

		void OnClickBtn(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
		{
			// Dispatches by the button's GameObject name; names not listed do nothing.
			switch (go.name) {
			case "HomeBtn":
				ClickHome ();
				break;
			case "MapBtn":
				ClickMap ();
				break;
			case "StoreBtn":
				ClickStore ();
				break;

			default:
				break;
			}
		}

		void ClickMap()
		{
			ConfirmPopUpController popup =ConfirmPopUpController.CreateAlert();
			popup.txtInfo.fontSize += 5;
			// The map loads only when the popup reports true.
			popup.Show(string.Empty, delegate(bool obj) {
				if(obj){
					Loading.Create("MapScene", 1f);
				}
			});
		}
		void ClickHome()
		{
			Loading.Create("HomeScene", 1f);
		}
		void ClickStore()
		{
			BasePopUp.Show<IapPopUp>(FileUtil.pathPrex + "IapPopUp", btnStore);
		}
	}
}
