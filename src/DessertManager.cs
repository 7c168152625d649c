using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

namespace NORTATRA
{
    public class DessertManager : GamePageManager
    {
        public static DessertManager Instance;

        public DessertController pageViewController;
        public DessertUiController uiController;

        /// <summary>
        /// m_voicesText, m_soundsPath and m_soundsLength are parallel arrays read with the same
        /// story index, 0 to 3. m_soundsLength holds the seconds waited before the next button
        /// appears.
        /// </summary>
        string[] m_voicesText = new string[]{
            "You're completely different from who I imagined. You know, I thought you will hate people like us. ",
            "Do you mind? I mean, can we be friends?", 
            "Are you sure? People from your group would never allow you to have a friend like me.", 
            "I don't care. No matter what, we’re friends now!"
        };
        string[] m_soundsPath = new string[]{FileUtil.pathPrex + "Voice/LevelStory/lv7_william1", 
            FileUtil.pathPrex + "Voice/LevelStory/lv7_william2", FileUtil.pathPrex + "Voice/LevelStory/lv7_harley",
            FileUtil.pathPrex + "Voice/LevelStory/lv7_william3"};
        float[] m_soundsLength = new float[] { 6.3f, 3.4f, 5f, 3.2f};

        private void Awake()
        {
            Instance = this;
        }

        protected override void Init()
        {
            UnlockManager.currentLv = 7;
            // MapPageManager reads this counter to decide when to show the rating popup.
            MapPageManager.lvInCount++;

            pageViewController.Init();
        }

        protected override void OnLoadingRemoved()
        {
            // LevelScenes[6] is this level's own scene entry, matching the level number 7 set in
            // Init.
            ShowSceneLock(MyScenesConfigs.LevelScenes[6], () =>
            {
                StartCoroutine(uiController.ShowUI());
            });
        }

        protected override void OnUnlockContents()
        {
            uiController.UnlockDecorations();
        }

        public IEnumerator ShowEndStory(int index)
        {
            uiController.talkUI.gameObject.SetActive(true);

            if (index == 0 || index == 1 || index == 3)
            {
                uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/william.png", m_voicesText[index], m_soundsPath[index]);
            }
            else if (index == 2)
            {
                uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/harley.png", m_voicesText[index], m_soundsPath[index]);
            }

            switch (index)
            {
                case 0:
                    // Each William line plays a one-shot speak animation. Its Complete handler
                    // clears the track and loops huxi2, so he idles after speaking.
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak1house", false);
                    pageViewController.willianTalk.state.GetCurrent(0).Complete += delegate (TrackEntry track)
                    {
                        pageViewController.willianTalk.state.ClearTrack(0);
                        pageViewController.willianTalk.state.SetAnimation(0, "huxi2", true);
                    };
                    break;

                case 1:
                    // Clearing the track and resetting to the setup pose first keeps bones from
                    // the previous animation from carrying into the new one.
                    pageViewController.willianTalk.state.ClearTrack(0);
                    pageViewController.willianTalk.skeleton.SetToSetupPose();
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak1house2", false);
                    pageViewController.willianTalk.state.GetCurrent(0).Complete += delegate (TrackEntry track)
                    {
                        pageViewController.willianTalk.state.ClearTrack(0);
                        pageViewController.willianTalk.state.SetAnimation(0, "huxi2", true);
                    };
                    break;
                case 2:
                    pageViewController.harley.Play("Lv7_talk");
                    break;
                case 3:
                    pageViewController.willianTalk.state.ClearTrack(0);
                    pageViewController.willianTalk.skeleton.SetToSetupPose();
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak1house3", false);
                    pageViewController.willianTalk.state.GetCurrent(0).Complete += delegate (TrackEntry track)
                    {
                        pageViewController.willianTalk.state.ClearTrack(0);
                        pageViewController.willianTalk.state.SetAnimation(0, "huxi2", true);
                    };
                    break;
                default:
                    break;
            }

            // For index 0 this waits 6.3 seconds before the next button is shown.
            yield return new WaitForSeconds(m_soundsLength[index]);

            uiController.talkUI.ShowNextBtn();
            uiController.talkUI.onNext = () => {
                uiController.talkUI.Hide();
                if (index == 3)
                {
                    uiController.DelayLevelDone(2f);
                    index++;
                }
                else
                {
                    index++;
                    StartCoroutine(ShowEndStory(index));
                }
            };
        }
    }
}
