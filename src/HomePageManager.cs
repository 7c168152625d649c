/*
 * Runs the home screen. Init sets the background, freezes the logo animation and reports entry to
 * the game. Once the loading screen is removed, ShowUI plays a timed intro behind a block layer,
 * which lasts about six seconds across its three waits. Only after that intro does InitBtns attach
 * one shared click handler to every button and to the logo's click zone; the handler routes each
 * click by GameObject name. Update handles Escape on its own path and uses a flag so that only one
 * quit confirmation is open at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class HomePageManager : GamePageManager
    {
        public Transform btnPlay;
        public Transform btnPlayScale;
        public Transform btnPrivacy;
        public Transform btnRateUs;
        public Transform btnStore;
        public Transform btnReset;
        public SpriteRenderer bg;
        /// <summary>
        /// Set while the quit confirmation is open and cleared in its callback, so repeated Escape
        /// presses do not stack dialogs.
        /// </summary>
        private bool m_showQuitDialog;

        public Spine.Unity.SkeletonGraphic logo;

        private static bool m_isFirstShow = true;

        protected override void Init()
        {
            // A time scale of zero holds the logo on its first frame until ShowUI sets it back to
            // 1.
            logo.AnimationState.TimeScale = 0;
            bg.sprite = ResManager.Instance.GetAsset(FileUtil.pathPrex + "BackGround/home.png",
                ResManager.AssetPath.StreamingAssets).sprite;
            MyGlobalManager.Instance.SendEnterGame();
        }

        protected override void OnLoadingRemoved()
        {
            // The block layer stays up for the whole intro and is removed only at the end of
            // ShowUI, after the buttons have been wired.
            BlockLayer.Show("BlockLayer2");
            StartCoroutine(ShowUI());
            // Through a loading screen, RemoveLoading has already reported the screen.
            if (!Loading.current)
                EventHelper.sendEventByScene("HomeScene");
        }

        IEnumerator ShowUI()
        {
            yield return new WaitForSeconds(1.5f);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/HomePage/logo", 1f, 0.2f, true);
            logo.AnimationState.TimeScale = 1;
            logo.transform.localScale = new Vector2(0.35f, 0.35f);
            // Complete fires for every track completion, and a looping animation fires it on each
            // loop. The name check switches to the looping standby animation only after appear
            // finishes, so later standby loops do not reset the track.
            logo.AnimationState.GetCurrent(0).Complete += delegate(Spine.TrackEntry track)
            {
                if (logo.AnimationState.GetCurrent(0).Animation.name.Equals("appear"))
                {
                    logo.AnimationState.ClearTrack(0);
                    logo.AnimationState.SetAnimation(0, "standby", true);
                }
            };
            yield return new WaitForSeconds(3.5f);

            btnRateUs.GetComponent<UIEffect>().show();
            btnStore.GetComponent<UIEffect>().show();
            btnReset.GetComponent<UIEffect>().show();
            btnPrivacy.GetComponent<UIEffect>().show();
            btnPlay.DOLocalMoveY(-120f, 0.6f).SetEase(Ease.OutBack);
            // SetLoops(-1, Yoyo) makes the play button pulse between its scale and 1.05 without
            // end.
            btnPlayScale.DOScale(Vector3.one * 1.05f, 0.8f).SetLoops(-1, LoopType.Yoyo);
            yield return new WaitForSeconds(1f);
            // Listeners are attached with +=, so this must run once per page; a second ShowUI
            // would make each click fire twice.
            InitBtns();
            BlockLayer.Remove();
        }

        private void InitBtns()
        {
            EventTriggerListener.Get(btnPlay.gameObject).OnClick += OnClickBtn;
            EventTriggerListener.Get(btnPrivacy.gameObject).OnClick += OnClickBtn;
            EventTriggerListener.Get(btnRateUs.gameObject).OnClick += OnClickBtn;
            EventTriggerListener.Get(btnStore.gameObject).OnClick += OnClickBtn;
            EventTriggerListener.Get(btnReset.gameObject).OnClick += OnClickBtn;
            // The click zone is found by name as a child of the logo's parent; Find returns null
            // if that child is absent.
            EventTriggerListener.Get(logo.transform.parent.Find("LogoClickZone").gameObject).OnClick += OnClickBtn;
        }

        private void OnClickBtn(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Routing depends on exact scene object names. Renaming a button breaks its action
            // silently, because unmatched names fall through with no default.
            switch (go.name)
            {
                case "PlayBtn":
                    OnClickPlay();
                    break;
                case "RateUsBtn":
                    OnClickRateUs();
                    break;
                case "StoreBtn":
                    OnClickStore();
                    break;
                case "PrivacyBtn":
                    OnClickPrivacy();
                    break;
                case "ResetBtn":
                    OnClickReset();
                    break;
                case "LogoClickZone":
                    OnClickLogo();
                    break;
            }
        }

        private void OnClickPlay()
        {
            Effect.DisAppearUI();
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/HomePage/play");
            btnPlay.GetComponentInChildren<Particle2DUGUI>().Play();
            // The loading transition to StoryScene is created after the UI exit effect, the sound
            // and the particle have all started.
            Loading.Create("StoryScene", 1.6f);
        }

        private void OnClickRateUs()
        {
            BasePopUp.Show<RateUsWhy>(FileUtil.pathPrex + "RateUsWhy");
        }

        private void OnClickStore()
        {
            BasePopUp.Show<IapPopUp>(FileUtil.pathPrex + "IapPopUp", btnStore);
        }

        private void OnClickPrivacy()
        {
            Application.OpenURL("https://www.studio-games.example/privacy/");
        }

        private void OnClickReset()
        {
            ConfirmPopUpController alert = ConfirmPopUpController.CreateAlert();
            // The font grows by 5 only on this alert instance, for the two-line reset message.
            alert.txtInfo.fontSize += 5;
            alert.Show("Are you sure reset \nall progress?", delegate(bool obj)
            {
                // Progress is reset only when the user confirms; a cancel does nothing.
                if (obj)
                {
                    UnlockManager.instance.ResetMapLevel();
                }
            });
        }

        private void OnClickLogo()
        {
            AudioManager.Instance.StopSoundEffect(FileUtil.pathPrex + "Voice/HomePage/logo");
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/HomePage/logo");
            // The logo grows to 0.4 with an InBack ease and then settles to 0.3 when the first
            // tween completes.
            logo.transform.DOScale(new Vector2(0.4f, 0.4f), 0.3f).SetEase(Ease.InBack).OnComplete(() => { logo.transform.DOScale(new Vector2(0.3f, 0.3f), 0.2f); });
        }

        private void Update()
        {
            // On Android the back button is reported as KeyCode.Escape, so this also handles the
            // back key.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!m_showQuitDialog)
                {
                    m_showQuitDialog = true;
                    ConfirmPopUpController alert = ConfirmPopUpController.CreateAlert();
                    alert.Show("Are you sure you want to quit this game?", (bool result) =>
                    {
                        // The flag is cleared for both answers, so a cancelled dialog can be
                        // opened again.
                        m_showQuitDialog = false;
                        if (result)
                        {
                            PluginManager.Instance.QuitGame();
                        }
                    });
                }
            }
        }
    }
}
