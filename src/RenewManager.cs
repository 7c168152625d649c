/*
 * Runs the level page: it exposes itself as a static instance, sets level counters and initialises
 * RenewController, then plays an eight-line intro dialogue once the scene lock closes. Each
 * dialogue step shows a speaker portrait and text, plays a voice line and a Spine animation, waits
 * a fixed time, then shows a Next button whose handler starts the following step. After the last
 * line the characters slide off, the play UI is shown, and the scene switches to View2 with new
 * music.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace NORTATRA
{
    public class RenewManager : GamePageManager
    {
        public RenewController pageViewController;
        public RenewUiController uiController;
        /// <summary>
        /// Assigned in Awake; RenewController reaches the UI tools and first bar through it.
        /// </summary>
        public static RenewManager Instance;

        #region 剧情
        /// <summary>
        /// m_voicesText, m_soundsPath and m_soundsLength are parallel arrays of eight entries, all
        /// read with the same story index, so they must keep the same order and length.
        /// </summary>
        string[] m_voicesText = { "Oh, are you the daughter of that evil witch?",
            "Yes, I am! Who are you?",
            "I'm Cici, the daughter of Fairy.",
            "I can't understand why people like you would be allowed to study there. You know, like father, like son.",
            "I don't think the descendant of any villain will be any different. You’re a rude and evil devil just like your mother!",
            "Don’t you mention my mom!",
            "Wingardium Leviosa",
            "Ah~~~~ What have you done to me? Why do I have a devil tail? Oh, no!!!"};
        string[] m_soundsPath = { FileUtil.pathPrex + "Voice/LevelStory/lv3_cici1",
            FileUtil.pathPrex + "Voice/LevelStory/lv3_harley1",
            FileUtil.pathPrex + "Voice/LevelStory/lv3_cici2",
            FileUtil.pathPrex + "Voice/LevelStory/lv3_cici3",
            FileUtil.pathPrex + "Voice/LevelStory/lv3_cici4",
            FileUtil.pathPrex + "Voice/LevelStory/lv3_harley2",
            FileUtil.pathPrex + "Voice/LevelStory/lv3_harley3",
            FileUtil.pathPrex + "Voice/LevelStory/lv3_cici5"};
        /// <summary>
        /// Seconds to wait before the Next button appears; for example, index 3 waits 6.3 s.
        /// </summary>
        float[] m_soundsLength = { 3.3f, 2.2f, 2.8f, 6.3f, 7.2f, 1.7f, 2.3f, 6f };
        public AudioClip replaceMusic;
        #endregion

        private void Awake()
        {
            Instance = this;

            // Freezing both skeletons keeps them still until ShowStartStory sets their timeScale
            // to 1.
            pageViewController.cici.timeScale = 0;
            pageViewController.harley.timeScale = 0;
        }

        protected override void Init()
        {
            UnlockManager.currentLv = 3;
            MapPageManager.lvInCount += 1;
            pageViewController.Init();
        }

        protected override void OnLoadingRemoved()
        {
            // The story starts only from the ShowSceneLock callback, after loading has been
            // removed.
            ShowSceneLock(MyScenesConfigs.LevelScenes[2], () =>
            {
                ShowStartStory();
            });
        }

        void ShowStartStory()
        {
            pageViewController.cici.timeScale = 1;
            pageViewController.harley.timeScale = 1;
            StartCoroutine(ShowTalkText(0));
        }

        public IEnumerator ShowTalkText(int index)
        {
            uiController.talkUI.gameObject.SetActive(true);
            // Indices 0, 2, 3, 4 and 7 use Cici's portrait and 1, 5 and 6 use Harley's, matching
            // the voice files. Any index outside 0 to 7 throws at the array reads.
            if (index == 0 || index == 2 || index == 3 || index == 4 || index == 7)
                uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/cici.png", m_voicesText[index]);
            else if (index == 1 || index == 5 || index == 6)
                uiController.talkUI.ShowDialog(FileUtil.pathPrex + "Dialog/harley.png", m_voicesText[index]);

            AudioManager.Instance.PlaySoundEffect(m_soundsPath[index]);

            switch (index)
            {
                case 0:
                    pageViewController.cici.state.ClearTrack(0);
                    pageViewController.cici.skeleton.SetToSetupPose();
                    pageViewController.cici.state.SetAnimation(0, "standby speak1", false);
                    pageViewController.harley.state.SetAnimation(0, "Lv3_standby", true);
                    break;
                case 1:
                    pageViewController.harley.state.ClearTrack(0);
                    pageViewController.harley.skeleton.SetToSetupPose();
                    pageViewController.harley.state.SetAnimation(0, "Lv3_talk1", false);
                    // Once the one-shot talk clip completes, Harley goes back to the looping
                    // standby animation.
                    pageViewController.harley.state.GetCurrent(0).Complete += delegate
                    {
                        pageViewController.harley.state.ClearTrack(0);
                        pageViewController.harley.state.SetAnimation(0, "Lv3_standby", true);
                    };
                    break;
                case 2:
                    pageViewController.cici.state.ClearTrack(0);
                    pageViewController.cici.skeleton.SetToSetupPose();
                    pageViewController.cici.state.SetAnimation(0, "standby speak2", false);
                    break;
                case 3:
                    pageViewController.cici.state.ClearTrack(0);
                    pageViewController.cici.skeleton.SetToSetupPose();
                    pageViewController.cici.state.SetAnimation(0, "standby speak3", false);
                    break;
                case 4:
                    pageViewController.cici.state.ClearTrack(0);
                    pageViewController.cici.skeleton.SetToSetupPose();
                    pageViewController.cici.state.SetAnimation(0, "standby speak4", false);
                    break;
                case 5:
                    pageViewController.harley.state.ClearTrack(0);
                    pageViewController.harley.skeleton.SetToSetupPose();
                    pageViewController.harley.state.SetAnimation(0, "Lv3_talk2", false);
                    pageViewController.harley.state.GetCurrent(0).Complete += delegate
                    {
                        pageViewController.harley.state.ClearTrack(0);
                        pageViewController.harley.state.SetAnimation(0, "Lv3_standby", true);
                    };
                    break;
                case 6:
                    pageViewController.harley.state.ClearTrack(0);
                    pageViewController.harley.skeleton.SetToSetupPose();
                    pageViewController.harley.state.SetAnimation(0, "Lv3_talk3", false);
                    // The cast effect plays with Harley's third line. When that clip completes,
                    // Cici is put on speak5 but frozen with timeScale 0, and Harley's necklace
                    // slot is hidden.
                    pageViewController.transform.Find("View1/ProductParticleSystem").GetComponent<ParticleSystem>().Play();
                    AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/magic_cast");
                    pageViewController.harley.state.GetCurrent(0).Complete += delegate
                    {
                        pageViewController.cici.state.ClearTrack(0);
                        pageViewController.cici.skeleton.SetToSetupPose();
                        pageViewController.cici.state.SetAnimation(0, "standby speak5", false);
                        pageViewController.cici.timeScale = 0;
                        pageViewController.harley.state.ClearTrack(0);
                        pageViewController.harley.state.SetAnimation(0, "Lv3_standby", true);
                        pageViewController.harley.skeleton.FindSlot("necklace").A = 0;
                    };
                    break;
                case 7:
                    // Resumes the speak5 animation that was frozen at the end of index 6.
                    pageViewController.cici.state.SetAnimation(0, "standby speak5", false);
                    pageViewController.cici.timeScale = 1;
                    break;
            }

            yield return new WaitForSeconds(m_soundsLength[index]);
            uiController.talkUI.ShowNextBtn();
            // onNext is replaced at every step and captures this step's index, so each press
            // advances exactly one line.
            uiController.talkUI.onNext = () =>
            {
                uiController.talkUI.Hide();
                if (index == 7)
                {
                    // Cici slides to local X -8 and Harley to X 8 over 0.8 s. The rest runs only
                    // when Harley's move completes.
                    pageViewController.cici.transform.DOLocalMoveX(-8, 0.8f);
                    pageViewController.harley.transform.DOLocalMoveX(8, 0.8f).OnComplete(() =>
                    {
                        uiController.StartCoroutine(uiController.ShowUI());
                        // Destroys Harley's parent object once the slide has finished, then shows
                        // View2.
                        Destroy(pageViewController.harley.transform.parent.gameObject);
                        pageViewController.transform.Find("View2").gameObject.SetActive(true);
                        AudioManager.Instance.PlayBgMusic(replaceMusic);
                    });

                    return;
                }

                index++;
                // Each line runs in a new coroutine started from the button handler, not in a
                // loop.
                StartCoroutine(ShowTalkText(index));
            };
        }
    }
}
