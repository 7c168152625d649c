/*
 * Plays a four-page intro story. Once loading is removed, a coroutine fades the current picture
 * out under the next page's sprite, loaded from streaming assets, then shows that page's caption
 * and voice clip. After the clip time plus the fade, ShowNextBtn pops in a pulsing button and sets
 * onNext. A click runs onNext once, which advances m_storyIndex and restarts the coroutine; past
 * the fourth page it loads the map scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace NORTATRA
{
    public class StoryPageManager : GamePageManager
    {
		public Image story1;
		public Image story2;
		public Text text;
		public RectTransform btnNext;
		public Action onNext;
		private int m_storyIndex;
		string m_storySoundId;
		/// <summary>
		/// Both arrays are read by page index 0 to 3.
		/// </summary>
		float[] soundTime = new float[]{5.1f,8.1f,7.1f,7.2f};
		string[] soundStr = new string[]
		{
			"Harley is the daughter of an evil witch. She was living on an island with her mom.",
			"This year, she needs to leave the island to study in a famous magic high school ruled by the Frozen Queen for talented descendants.",
			"Their students are divided into two groups: the heroes' kids and the villains' descendants. The two groups are rivals.",
			"What will happen when Harley comes to the school? Hey, hey, hey. Watch out, guys! The real devil's coming!"
		};
		void OnEnable()
		{

		}

		void OnDisable()
		{
		}
        protected override void Init()
        {

        }
		protected override void OnLoadingRemoved()
		{
			StartCoroutine(ShowStory(m_storyIndex));
		}

		/// <summary>
		/// The field only advances through the increment in ShowNextBtn; index 4 means all four
		/// pages are done.
		/// </summary>
		IEnumerator ShowStory(int storyIndex)
		{
			if(storyIndex == 4){
				Loading.Create("MapScene",1);
				yield break;
			}
			text.DOFade(0,0.5f);
			// Later pages start fully opaque so the previous picture fades out beneath the new
			// one.
			if(storyIndex == 0){
				story1.color = new Color (1,1,1,0);
			}else{
				story1.color = new Color (1,1,1,1);
			}

			story2.color = new Color (1,1,1,0);
			story1.DOFade(0,2);
            ResManager.Instance.LoadAsset(new ResManager.Asset(FileUtil.pathPrex + "Story/StartStory/story" + (storyIndex + 1) + ".png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets), delegate (ResManager.Asset obj)
            {
                story2.sprite = obj.sprite;

            });
			story2.DOFade(1,2).OnComplete(delegate
			{
				// Keeps this page's sprite as the picture the next page fades out.
				story1.sprite = story2.sprite;
				text.DOFade(1,0.5f);
				text.text = soundStr[storyIndex];
                AudioManager.Instance.PlayMusic(FileUtil.pathPrex + "Voice/StartStory/story"+(storyIndex+1), 1, false, false,true);
				
			});
			// Page 0 waits 5.1 + 2 = 7.1 seconds, covering the two-second fade.
			yield return new WaitForSeconds(soundTime[storyIndex] + 2);
			ShowNextBtn();
		}

		public void ShowNextBtn()
		{
			btnNext.gameObject.SetActive(true);
			btnNext.localScale = Vector3.zero;
			btnNext.DOScale(Vector3.one,0.5f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(delegate
			{
				btnNext.DOScale(Vector3.one * 1.2f,1).SetLoops(-1,LoopType.Yoyo);
			});

			onNext = delegate
			{
				// From index 3 this passes 4, which ends the story.
				StartCoroutine(ShowStory(m_storyIndex += 1));
			};
		}

		public void OnClickNext()
		{
			btnNext.DOKill();
			if(onNext!=null)
				onNext();
			// A second click does nothing until ShowNextBtn sets onNext again.
			onNext = null;
			btnNext.gameObject.SetActive(false);
		}
    }
}
