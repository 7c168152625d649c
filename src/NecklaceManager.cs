/*
 * Sets up level 1 of the necklace game and plays its opening story. Awake publishes the static
 * Instance that NecklaceController reads, and freezes the haley animation. Init sets
 * UnlockManager.currentLv to 1, increments MapPageManager.lvInCount and loads the controller's
 * sprites. Unlock callbacks are forwarded to the UI controller. After the loading screen is
 * removed, ShowStartStory unfreezes the character and shows the dialog. Five seconds later it
 * offers a Next button, which slides the character out, starts the level UI and activates View2.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace NORTATRA
{
    public class NecklaceManager : GamePageManager
    {

        public NecklaceController pageViewController;
        public NecklaceUiController uiController;
        public static NecklaceManager Instance;

        void Awake()
        {
            Instance = this;
            pageViewController.haley.timeScale = 0;
        }

        protected override void Init()
        {
            UnlockManager.currentLv = 1;
            MapPageManager.lvInCount++;
            pageViewController.Init();
        }

        protected override void OnUnlockContents()
        {
            uiController.UnlockDecorations();
        }

        protected override void OnUnlockLevels()
        {
            uiController.UnlockLevels();
        }

        protected override void OnLoadingRemoved()
        {
            StartCoroutine(ShowStartStory());
        }

        IEnumerator ShowStartStory()
        {
            pageViewController.haley.timeScale = 1;
            uiController.talkUI.gameObject.SetActive(true);
            uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/harley.png", "Before I go to school, I need to make a magic necklace to conceal my wings and horns.", "NORTATRA/Voice/LevelStory/lv1_harley");

            yield return new WaitForSeconds(5f);

            Instance.uiController.talkUI.ShowNextBtn();
            // The handler is added with +=, so it runs on every later onNext raise unless the talk
            // UI clears it.
            Instance.uiController.talkUI.onNext += () =>
            {
                uiController.talkUI.Hide();
                pageViewController.haley.transform.DOLocalMoveX(-8f, 0.8f).OnComplete(() =>
                {
                    uiController.StartCoroutine(uiController.ShowUI());
                    // The character's parent object is destroyed only after the slide finishes and
                    // the UI coroutine has started on uiController.
                    Destroy(pageViewController.haley.transform.parent.gameObject);
                    pageViewController.transform.Find("View2").gameObject.SetActive(true);
                });
            };
        }
    }
}
