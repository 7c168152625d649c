/*
 * Owns the level singleton, records level bookkeeping and plays the intro dialog before handing
 * over to gameplay. Awake freezes the talking animation and Init records the level. After loading,
 * the scene lock leads into ShowStartStory, which on Next slides the talker away, destroys it,
 * shows View2 and starts the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace NORTATRA
{
    public class MakeupForSchoolManager : GamePageManager
    {

        public static MakeupForSchoolManager Instance;
        public MakeupForSchoolController pageViewController;
        public MakeupForSchoolUiController uiController;
        private void Awake()
        {
            // Sets Instance so the controllers can reach this manager statically. The talking
            // animation stays frozen until the story starts.
            Instance = this;
            pageViewController.harleyTalk.timeScale = 0;
        }

        protected override void Init()
        {
            // Marks level 2 as current and counts one more level entry before initializing the
            // page.
            UnlockManager.currentLv = 2;
            MapPageManager.lvInCount++;
            pageViewController.Init();
        }

        protected override void OnLoadingRemoved()
        {
            ShowSceneLock(MyScenesConfigs.LevelScenes[1], () =>
            {
                StartCoroutine(ShowStartStory());
            });
        }
        IEnumerator ShowStartStory()
        {
            pageViewController.harleyTalk.timeScale = 1;
            uiController.talkUI.gameObject.SetActive(true);
            uiController.talkUI.ShowDialog(FileUtil.pathPrex +"Dialog/harley.png","I am like a normal high school girl now. I’m so excited. It's time to prepare for my first day!",
                "NORTATRA/Voice/LevelStory/lv2_harley");
            Debug.Log("ShowStartStory-- harleyTalk");
            // The Next button appears only after 6 s of dialog.
            yield return new WaitForSeconds(6);
            Instance.uiController.talkUI.ShowNextBtn();
            Instance.uiController.talkUI.onNext += () =>
            {
                uiController.talkUI.Hide();
                // Slides the talker to x -8 over 0.8 s. It then starts the UI, removes the talker,
                // reveals the gameplay view and moves the character to x 0.5.
                pageViewController.harleyTalk.transform.DOLocalMoveX(-8, 0.8f).OnComplete(()=> 
                {
                    uiController.StartCoroutine(uiController.ShowUI());
                    Destroy(pageViewController.harleyTalk.transform.parent.gameObject);
                    pageViewController.transform.Find("View2").gameObject.SetActive(true);
                    pageViewController.harley.transform.parent.DOLocalMoveX(0.5f, 0.5f);
                });
            };
        }

    }
}
