/*
 * Runs the opening of the wing-curing level and then hands control to the UI controller. Awake
 * freezes the talking Spine animation and publishes the singleton. Init records the level and
 * initialises the view. Once loading is removed and the scene lock has run, a coroutine plays the
 * character's line. After five seconds it offers Next. Next slides the character away and then
 * reveals the toolbars and View2.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace NORTATRA
{
    public class CureWingManager : GamePageManager
    {
        public static CureWingManager Instance;

        public CureWingController pageViewController;
        public CureWingUiController uiController;
        int n;
        void Awake()
        {
            // Time scale 0 holds the talk animation still behind the loading screen and scene
            // lock; ShowStartStory sets it back to 1.
            pageViewController.harleyTalk.timeScale = 0;
            Instance = this;
        }

        protected override void Init()
        {
            UnlockManager.currentLv = 5;
            // Incremented on every Init, so each entry into this level adds one.
            MapPageManager.lvInCount += 1;
            pageViewController.Init();
        }

        protected override void OnLoadingRemoved()
        {
            ShowSceneLock(MyScenesConfigs.LevelScenes[4], () => {
				StartCoroutine(ShowStartStory());
			});
        }

        protected override void OnUnlockContents()
        {
            uiController.UnlockDecorations();
        }

        private IEnumerator ShowStartStory()
        {
            pageViewController.harleyTalk.timeScale = 1;
           
            uiController.talkUI.gameObject.SetActive(true);
            uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/harley.png",
                                    "To make the potion, I plucked my feather. It hurts. Please help me cure my wings!", 
                                    "NORTATRA/Voice/LevelStory/lv5_harley");
            // The Next button appears only after the fixed five-second wait, not when the voice
            // clip ends.
            yield return new WaitForSeconds(5);
            Instance.uiController.talkUI.ShowNextBtn();
            Instance.uiController.talkUI.onNext += () =>
            {
                uiController.talkUI.Hide();
                // The talker slides to local x -8 over 0.8 s. Only after the slide completes are
                // the toolbars started and the talker's parent destroyed, so the object is not
                // destroyed while its tween runs.
                pageViewController.harleyTalk.transform.DOLocalMoveX(-8, 0.8f)
                    .OnComplete(() => {
						uiController.StartCoroutine(uiController.ShowUI());
						Destroy(pageViewController.harleyTalk.transform.parent.gameObject);
						pageViewController.transform.Find("View2").gameObject.SetActive(true);
					});
            };
        }
    }
}
