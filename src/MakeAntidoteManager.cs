/*
 * Runs a story level in which two Spine characters talk. Awake freezes both talk skeletons and
 * sets the static Instance; once loading ends and the scene lock calls back, the opening dialogue
 * starts at entry 0 while the ice fades in. ShowTalkText plays entries 0 to 10 in talkUI with a
 * portrait, text and voice. Each entry waits a fixed time from m_soundsLength, then offers a next
 * button that chains to the following entry. After entry 10 the UI's play phase starts; when the
 * UI raises ShowOtherContentAction, the characters return and ShowEndStory plays entries 11 to 13
 * before the level is marked done.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;

namespace NORTATRA
{
    public class MakeAntidoteManager : GamePageManager
    {
        public MakeAntidoteController pageViewController;
        public MakeAntidoteUiController uiController;

        /// <summary>
        /// Set in Awake, so it refers to the most recently awakened manager.
        /// </summary>
        public static MakeAntidoteManager Instance;

        /// <summary>
        /// Dialogue text per entry. Index i lines up with m_soundsPath[i] and m_soundsLength[i],
        /// and all three arrays hold 14 entries.
        /// </summary>
        string[] m_voicesText = new string[] { "Hi, Harley. I’m William.", "Hi. Why is it so cold here?", "Oh, I’m sorry. I can't control my power very well.",
            "Wow, so you're the son of?", "The Frozen Queen.", "Cool.", "I am here for Cici. Could you please forgive her and transform her back to normal? ", 
            "I know she says the wrong things at times. We can't define others by their parents or appearance.", "She has been punished for that.", "Ok, fine. I guess I also got a little too impulsive. I’ll make a potion for her.",
            "Thank you so much!", "Here you are.", "Thank you so much! Are you Ok? You're bleeding!", "I’m fine. Just go!" };

        string[] m_soundsPath = new string[] {
              FileUtil.pathPrex + "Voice/LevelStory/lv4_william1", FileUtil.pathPrex + "Voice/LevelStory/lv4_harley1", FileUtil.pathPrex + "Voice/LevelStory/lv4_william2", FileUtil.pathPrex + "Voice/LevelStory/lv4_harley2", FileUtil.pathPrex + "Voice/LevelStory/lv4_william3",
                FileUtil.pathPrex + "Voice/LevelStory/lv4_harley3", FileUtil.pathPrex + "Voice/LevelStory/lv4_william4", FileUtil.pathPrex + "Voice/LevelStory/lv4_william5", FileUtil.pathPrex + "Voice/LevelStory/lv4_william6", FileUtil.pathPrex + "Voice/LevelStory/lv4_harley4", FileUtil.pathPrex + "Voice/LevelStory/lv4_william7", FileUtil.pathPrex + "Voice/LevelStory/lv4_harley5",
                FileUtil.pathPrex + "Voice/LevelStory/lv4_william8", FileUtil.pathPrex + "Voice/LevelStory/lv4_harley6" };

        /// <summary>
        /// Seconds to wait before the next button appears; for example, entry 6 waits 5.2 s. These
        /// values are fixed, so a changed voice clip needs its length updated here.
        /// </summary>
        float[] m_soundsLength = new float[] {  2.7f, 2.4f, 4.4f, 2.2f, 1.75f, 1, 5.2f, 5.6f, 2.1f, 4.8f, 2.2f, 1, 5, 2 };

        // Use this for initialization
        void Awake()
        {
            // timeScale 0 holds both talk skeletons still until the first ShowTalkText call sets
            // them back to 1.
            pageViewController.willianTalk.timeScale = 0;
            pageViewController.harleyTalk.timeScale = 0;

            Instance = this;
        }

        protected override void Init()
        {
            // Marks level 4 as current and increments MapPageManager.lvInCount before the view
            // controller initializes.
            UnlockManager.currentLv = 4;
            MapPageManager.lvInCount++;

            pageViewController.Init();
        }

        protected override void OnLoadingRemoved()
        {
            // Dialogue starts only after the scene lock for LevelScenes[3] calls back. The ice
            // then fades in over 4 s after a 1 s delay.
            ShowSceneLock(MyScenesConfigs.LevelScenes[3], () =>
            {
                StartCoroutine(ShowTalkText(0));

                pageViewController.ice.DOFade(1, 4f).SetDelay(1f);
            });
        }

        private void OnEnable()
        {
            // ShowLevelEndStory is subscribed only while this component is enabled, and OnDisable
            // removes it, so a disabled page does not receive the callback.
            uiController.ShowOtherContentAction += ShowLevelEndStory;
        }

        private void OnDisable()
        {
            uiController.ShowOtherContentAction -= ShowLevelEndStory;
        }

        public IEnumerator ShowTalkText(int index)
        {
            pageViewController.harleyTalk.timeScale = 1;
            pageViewController.willianTalk.timeScale = 1;
            uiController.talkUI.gameObject.SetActive(true);
            // Entries 0, 2, 4, 6, 7, 8 and 10 use the william portrait, and entries 1, 3, 5 and 9
            // use the harley one. The portrait must match the voice path at the same index.
            if (index == 0 || index == 2 || index == 4 || index == 6 || index == 7 || index == 8 || index == 10)
            {
                uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/william.png", m_voicesText[index], m_soundsPath[index]);
            }
            else if (index == 1 || index == 3 || index == 5 || index == 9)
            {
                uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/harley.png", m_voicesText[index], m_soundsPath[index]);
            }

            // Each case restarts the speaker's talk animation on track 0 from the setup pose. When
            // that one-shot animation completes, it is replaced with a looping idle: huxi or
            // Lv4_standby2.
            switch (index)
            {
                case 0:
                    pageViewController.willianTalk.state.ClearTrack(0);
                    pageViewController.willianTalk.skeleton.SetToSetupPose();
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak1", false);
                    pageViewController.willianTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.willianTalk.state.ClearTrack(0);
                        pageViewController.willianTalk.state.SetAnimation(0, "huxi", true);
                    };
                    break;
                case 1:
                    pageViewController.harleyTalk.state.ClearTrack(0);
                    pageViewController.harleyTalk.skeleton.SetToSetupPose();
                    pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_talk1", false);
                    pageViewController.harleyTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.harleyTalk.state.ClearTrack(0);
                        pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_standby2", true);
                    };
                    break;
                case 2:
                    pageViewController.willianTalk.state.ClearTrack(0);
                    pageViewController.willianTalk.skeleton.SetToSetupPose();
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak2", false);
                    pageViewController.willianTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.willianTalk.state.ClearTrack(0);
                        pageViewController.willianTalk.state.SetAnimation(0, "huxi", true);
                    };
                    break;
                case 3:
                    pageViewController.harleyTalk.state.ClearTrack(0);
                    pageViewController.harleyTalk.skeleton.SetToSetupPose();
                    pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_talk2", false);
                    pageViewController.harleyTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.harleyTalk.state.ClearTrack(0);
                        pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_standby2", true);
                    };
                    break;
                case 4:
                    pageViewController.willianTalk.state.ClearTrack(0);
                    pageViewController.willianTalk.skeleton.SetToSetupPose();
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak3", false);
                    pageViewController.willianTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.willianTalk.state.ClearTrack(0);
                        pageViewController.willianTalk.state.SetAnimation(0, "huxi", true);
                    };
                    break;
                case 5:
                    pageViewController.harleyTalk.state.ClearTrack(0);
                    pageViewController.harleyTalk.skeleton.SetToSetupPose();
                    pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_talk3", false);
                    pageViewController.harleyTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.harleyTalk.state.ClearTrack(0);
                        pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_standby2", true);
                    };
                    break;
                case 6:
                    pageViewController.willianTalk.state.ClearTrack(0);
                    pageViewController.willianTalk.skeleton.SetToSetupPose();
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak4", false);
                    pageViewController.willianTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.willianTalk.state.ClearTrack(0);
                        pageViewController.willianTalk.state.SetAnimation(0, "huxi", true);
                    };
                    break;
                case 7:
                    pageViewController.willianTalk.state.ClearTrack(0);
                    pageViewController.willianTalk.skeleton.SetToSetupPose();
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak5", false);
                    pageViewController.willianTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.willianTalk.state.ClearTrack(0);
                        pageViewController.willianTalk.state.SetAnimation(0, "huxi", true);
                    };
                    break;
                case 8:
                    pageViewController.willianTalk.state.ClearTrack(0);
                    pageViewController.willianTalk.skeleton.SetToSetupPose();
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak6", false);
                    pageViewController.willianTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.willianTalk.state.ClearTrack(0);
                        pageViewController.willianTalk.state.SetAnimation(0, "huxi", true);
                    };
                    break;
                case 9:
                    pageViewController.harleyTalk.state.ClearTrack(0);
                    pageViewController.harleyTalk.skeleton.SetToSetupPose();
                    pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_talk4", false);
                    pageViewController.harleyTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.harleyTalk.state.ClearTrack(0);
                        pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_standby2", true);
                    };
                    break;
                case 10:
                    pageViewController.willianTalk.skeleton.SetToSetupPose();
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak7", false);
                    pageViewController.willianTalk.state.GetCurrent(0).Complete += delegate (Spine.TrackEntry track) {
                        pageViewController.willianTalk.state.ClearTrack(0);
                        pageViewController.willianTalk.state.SetAnimation(0, "huxi", true);
                    };
                    break;
            }

            // The wait comes from the fixed length table, not from the clip itself, so the next
            // button appears after m_soundsLength[index] seconds.
            yield return new WaitForSeconds(m_soundsLength[index]);

            uiController.talkUI.ShowNextBtn();
            // onNext is replaced on every entry, so only the latest continuation runs. The closure
            // captures index, so incrementing it here picks the next entry.
            uiController.talkUI.onNext = () =>
            {
                uiController.talkUI.Hide();

                // Entry 10 ends the opening. The characters slide out to x -8 and 8 over 0.8 s;
                // after that, uiController runs ShowUI, the characters' parent is hidden and View2
                // is shown.
                if (index == 10)
                {
                    pageViewController.willianTalk.transform.DOLocalMoveX(-8, 0.8f);
                    pageViewController.harleyTalk.transform.DOLocalMoveX(8, 0.8f).OnComplete(() =>
                    {
                        uiController.StartCoroutine(uiController.ShowUI());
                        pageViewController.harleyTalk.transform.parent.gameObject.SetActive(false);
                        pageViewController.transform.Find("View2").gameObject.SetActive(true);
                    });

                    index++;
                }
                else
                {
                    index++;
                    StartCoroutine(ShowTalkText(index));
                }
            };
        }

        /// <summary>
        /// Handler for uiController.ShowOtherContentAction; it starts the closing sequence.
        /// </summary>
        void ShowLevelEndStory()
        {
            StartCoroutine(HideGameLayer());
        }

        /// <summary>
        /// After a 1 s pause, hides View2 and the UI bars and puts the harley skeleton on a looping
        /// Lv4_standby3. The characters are then shown again and slide to x -1.44 and 1.49; the end
        /// story starts at entry 11 only when that slide finishes.
        /// </summary>
        IEnumerator HideGameLayer()
        {
            yield return new WaitForSeconds(1);

            pageViewController.transform.Find("View2").gameObject.SetActive(false);
            uiController.HideBtn();
            uiController.HideFirstBar(0);

            pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_standby3", true);
            pageViewController.harleyTalk.transform.parent.gameObject.SetActive(true);
            pageViewController.willianTalk.transform.DOLocalMoveX(-1.44f, 0.8f);
            pageViewController.harleyTalk.transform.DOLocalMoveX(1.49f, 0.8f).OnComplete(() =>
            {
                StartCoroutine(ShowEndStory(11));
            });
        }


        /// <summary>
        /// Plays closing entries 11 to 13 with the same wait-then-next pattern as ShowTalkText.
        /// Entry 12 uses the william portrait, and entries 11 and 13 use the harley one.
        /// </summary>
        IEnumerator ShowEndStory(int index)
        {
            uiController.talkUI.gameObject.SetActive(true);
            if (index == 12)
            {
                uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/william.png", m_voicesText[index], m_soundsPath[index]);
            }
            else if (index == 11 || index == 13)
            {
                uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/harley.png", m_voicesText[index], m_soundsPath[index]);
            }

            switch (index)
            {
                case 11:
                    pageViewController.harleyTalk.skeleton.SetToSetupPose();
                    pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_talk5", false);
                    // Slot alpha 0 hides the bowknot and necklace attachments. It must come after
                    // SetToSetupPose, because resetting the setup pose restores slot colors.
                    pageViewController.harleyTalk.skeleton.FindSlot("bowknot").A = 0;
                    pageViewController.harleyTalk.skeleton.FindSlot("necklace").A = 0;

                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-huxi", true);
                    break;
                case 12:
                    pageViewController.willianTalk.skeleton.SetToSetupPose();
                    pageViewController.willianTalk.state.ClearTrack(0);
                    pageViewController.willianTalk.state.SetAnimation(0, "wilian-speak8", false);
                    break;
                case 13:
                    pageViewController.harleyTalk.skeleton.SetToSetupPose();
                    pageViewController.harleyTalk.state.SetAnimation(0, "Lv4_talk6", false);
                    pageViewController.harleyTalk.skeleton.FindSlot("bowknot").A = 0;
                    pageViewController.harleyTalk.skeleton.FindSlot("necklace").A = 0;
                    break;
            }

            yield return new WaitForSeconds(m_soundsLength[index]);

            uiController.talkUI.ShowNextBtn();
            uiController.talkUI.onNext = () =>
            {
                uiController.talkUI.Hide();

                // Entry 13 is the last one, so the level is completed through
                // DelayLevelDone(0.5f); earlier entries chain to the next.
                if (index == 13)
                {
                    uiController.DelayLevelDone(0.5f);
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
