/*
 * Plays the makeup level's opening conversation as eight steps and then shows the toolbars. Three
 * parallel arrays, indexed by step, hold the line of text, the seconds to wait and the voice clip.
 * ShowStartStory shows one step with the portrait chosen by its index. For four of the character's
 * steps it also starts a talk animation. After the wait, Next either starts the following step or,
 * after step 7, slides the talker out and reveals View2 and the UI. Awake and Init mirror the
 * other level managers.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace NORTATRA
{
    public class MakeupManager : GamePageManager
    {
        public static MakeupManager Instance;
        public MakeupController pageViewController;
        public MakeupUiController uiController;

        /// <summary>
        /// The three arrays must keep the same length and order: entry i of each belongs to the
        /// same step, and steps run from 0 to 7.
        /// </summary>
        string[] m_voicesText = {
                                "Hi, Harley. The potion is effective! Thank you so much!",
                                "Are you getting better? I’m so sorry. If I’d known it would cause you pain, I would not have let you go through with it!",
                                "I’m fine. You don't need to blame yourself.",
                                "I know a good place for desserts. Do you wanna have a try?",
                                "Oh, my gosh! He just invited me out! Is it a date? Oh, of course not. Fine.",
                                "Ok, I really love dessert!",
                                "Great! See ya!",
                                "I’m so happy! He is so nice! I need to prepare for this!"
                                };
        /// <summary>
        /// Seconds to wait before Next appears; step 1, for example, waits 7.7 s.
        /// </summary>
        float[] m_soundsLength = {
                                4.8f,7.7f,2.4f,3.6f,6.8f,2.2f,1.8f,3.7f
                                };
        string[] m_soundsPath = {
                                 $"{FileUtil.pathPrex}Voice/LevelStory/lv6_william1",
                                 $"{FileUtil.pathPrex}Voice/LevelStory/lv6_william2",
                                 $"{FileUtil.pathPrex}Voice/LevelStory/lv6_harley1",
                                 $"{FileUtil.pathPrex}Voice/LevelStory/lv6_william3",
                                 $"{FileUtil.pathPrex}Voice/LevelStory/lv6_harley2",
                                 $"{FileUtil.pathPrex}Voice/LevelStory/lv6_harley3",
                                 $"{FileUtil.pathPrex}Voice/LevelStory/lv6_william4",
                                 $"{FileUtil.pathPrex}Voice/LevelStory/lv6_harley4"
                                };
        void Awake()
        {
            pageViewController.harleyTalk.timeScale = 0;
            Instance = this;
        }


        protected override void Init()
        {
            // Each Init also adds one to the map's entry counter.
            UnlockManager.currentLv = 6;
            MapPageManager.lvInCount += 1;
            pageViewController.Init();
        }

        protected override void OnLoadingRemoved()
        {
            ShowSceneLock(MyScenesConfigs.LevelScenes[5], () => {
                StartCoroutine(ShowStartStory(0));
            });
        }

        protected override void OnUnlockContents()
        {
            uiController.UnlockDecorations();
        }

        private IEnumerator ShowStartStory(int index)
        {
            pageViewController.harleyTalk.timeScale = 1;

            uiController.talkUI.gameObject.SetActive(true);
            // Steps 0, 1, 3 and 6 use one portrait and steps 2, 4, 5 and 7 the other; every index
            // from 0 to 7 falls in exactly one set.
            if(index == 0 || index == 1 || index == 3 || index == 6)
            {
                uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/william.png",
                                        m_voicesText[index], m_soundsPath[index]);
            }
            else if (index == 2 || index == 4 || index == 5 || index == 7)
            {
                uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/harley.png",
                                        m_voicesText[index], m_soundsPath[index]);
            }
            switch (index)
            {
                case 2:
                    // SetToSetupPose clears the pose left by the previous animation before the
                    // talk clip starts.
                    pageViewController.harleyTalk.skeleton.SetToSetupPose();
                    pageViewController.harleyTalk.state.SetAnimation(0, "Lv6_talk1", false);
                    // When the one-shot talk clip completes, a looping Lv6_read takes over; step 7
                    // gets no follow-up and keeps its final frame.
                    pageViewController.harleyTalk.state.GetCurrent(0).Complete += (track) =>
                    {
                        pageViewController.harleyTalk.state.SetAnimation(0, "Lv6_read", true);
                    };
                    break;
                case 4:
                    pageViewController.harleyTalk.skeleton.SetToSetupPose();
                    pageViewController.harleyTalk.state.SetAnimation(0, "Lv6_talk2", false);
                    pageViewController.harleyTalk.state.GetCurrent(0).Complete += (track) =>
                    {
                        pageViewController.harleyTalk.state.SetAnimation(0, "Lv6_read", true);
                    };
                    break;
                case 5:
                    pageViewController.harleyTalk.skeleton.SetToSetupPose();
                    pageViewController.harleyTalk.state.SetAnimation(0, "Lv6_talk3", false);
                    pageViewController.harleyTalk.state.GetCurrent(0).Complete += (track) =>
                    {
                        pageViewController.harleyTalk.state.SetAnimation(0, "Lv6_read", true);
                    };
                    break;
                case 7:
                    pageViewController.harleyTalk.skeleton.SetToSetupPose();
                    pageViewController.harleyTalk.state.SetAnimation(0, "Lv6_talk4", false);
                    break;
            }
            // The wait uses the tabled length, not the clip's actual playback.
            yield return new WaitForSeconds(m_soundsLength[index]);

            uiController.talkUI.ShowNextBtn();
            // Plain assignment replaces the previous step's handler, so each Next press runs only
            // the current step's handler.
            uiController.talkUI.onNext = () =>
                {
                    uiController.talkUI.Hide();
                    if (index == 7)
                    {
                        // The talker slides to local x 8. After that, its parent is deactivated
                        // rather than destroyed, View2 is shown, and the character's parent eases
                        // to x 0.36.
                        pageViewController.harleyTalk.transform.DOLocalMoveX(8, 0.8f)
                            .OnComplete(() => {
                                uiController.StartCoroutine(uiController.ShowUI());
                                pageViewController.harleyTalk.transform.parent.gameObject.SetActive(false);
                                pageViewController.transform.Find("View2").gameObject.SetActive(true);
								pageViewController.harley.parent.DOLocalMoveX(0.36f, 0.5f);
                            });
                    }
                    else
                    {
                        // Each step runs in a fresh coroutine on this manager; the one that set
                        // this handler has already ended.
                        index++;
                        StartCoroutine(ShowStartStory(index));
                    }
                };
        }
    }
}
