/*
 * Base for game pages: it pauses time while an interstitial ad is showing and wires unlock events
 * once preloading ends. It then runs the subclass Init, may show an interstitial, and clears the
 * loading screen before calling OnLoadingRemoved. Subscriptions made in Start and PreloadComplete
 * are undone in OnDestroy. ShowSceneLock either opens the lock panel or runs the caller's action
 * at once.
 */
using UnityEngine;
using System;
using Spine.Unity;

namespace NORTATRA
{
    public abstract class GamePageManager : BasePageManager
    {
        protected abstract void Init();
        protected abstract void OnLoadingRemoved();

        protected override void Start()
        {
            base.Start();
            PluginManager.Instance.OnAdsShowHandler += OnAdsShowHandler;
            PluginManager.Instance.OnAdsWillRemoveHandler += OnAdsRemoveHandler;
        }

        /// <summary>
        /// Sets timeScale to 0 while an interstitial is up, freezing time-based gameplay;
        /// OnAdsRemoveHandler puts it back to 1. Other ad types leave time untouched.
        /// </summary>
        private void OnAdsShowHandler(AdType at)
        {
            if (at == AdType.Interstitial)
            {
                Time.timeScale = 0;
            }
        }

        private void OnAdsRemoveHandler(AdType at)
        {

            if (at == AdType.Interstitial)
            {
                Time.timeScale = 1;
            }
        }




        /// <summary>
        /// Listeners are added here rather than in Start, so unlock events arrive only after
        /// preloading has finished.
        /// </summary>
        protected override void PreloadComplete(ResManager.Asset[] assets)
        {
            base.PreloadComplete(assets);

            Messenger.AddListener(GameManager.EVENT_UNLOCK_CONTENT, OnUnlockContents);
            Messenger.AddListener(GameManager.EVENT_UNLOCK_LEVEL, OnUnlockLevels);

            // Init runs before any ad or loading removal, so the subclass is set up before
            // OnLoadingRemoved can be called.
            Init();

            // When the launch screen is still present, it is removed in the interstitial's
            // callback.
            if (LaunchPageController.launch != null)
            {
                AdBlocker.ShowInterstitialAds(() =>
                {
                    Debug.Log("RemoveLoalding");
                    LaunchPageController.launch.RemoveLaunch();
                }, false);
            }

            // An interstitial is shown before the loading screen goes away only when moving to
            // MapScene from any scene except StoryScene, or to HomeScene from MapScene; every
            // other transition removes the loading screen directly.
            if (Loading.current != null && ((Loading.current.nextScene == "MapScene" && Loading.prevSceneName != "StoryScene")
                || (Loading.current.nextScene == "HomeScene" && Loading.prevSceneName == "MapScene")))
            {

                AdBlocker.ShowInterstitialAds(() =>
                {
                    RemoveLoading();
                }, false);
            }
            else
            {
                RemoveLoading();
            }
        }

        /// <summary>
        /// With a loading screen present, the screen event and OnLoadingRemoved wait for its
        /// OnRemoved callback; the handler is attached before Remove is called. With no loading
        /// screen, OnLoadingRemoved runs at once and no screen event is sent.
        /// </summary>
        protected void RemoveLoading()
        {
            if (Loading.current)
            {
                Loading.current.OnRemoved += (loading) =>
                {
                    EventHelper.sendEventByScene(Loading.current.nextScene);
                    OnLoadingRemoved();
                };
                Loading.current.Remove();
            }
            else
            {
                OnLoadingRemoved();
            }
        }

        protected virtual void OnUnlockContents()
        {

        }
        protected virtual void OnUnlockLevels()
        {

        }

        /// <summary>
        /// 检查跳转关卡内容是否解锁 -- 没有解锁进入unlock界面，有则直接进入关卡;
        /// </summary>
        /// <param name="sceneId"></param>
        /// <param name="onLockRemoved"></param>
        public void ShowSceneLock(string sceneId, Action onLockRemoved)
        {
            // For a locked scene, the action is not run here; it is passed to the lock panel as
            // its removed callback.
            if (!UnlockManager.instance.GetMapSceneUnlockStatus(sceneId))
            {
                var lockOrign = Resources.Load<Transform>(FileUtil.pathPrex + "SceneLocked");
                var locked = GameObject.Instantiate<Transform>(lockOrign);
                var lockController = locked.GetComponent<ScenLockedController>();
                lockController.unlockId = sceneId;
                lockController.removed = onLockRemoved;
                var tf = GameObject.FindWithTag("Canvas").transform;
                locked.SetParent(tf);
                // Made the first child of the Canvas, so it sits behind that Canvas's other UI
                // children in draw order.
                locked.SetAsFirstSibling();
                // Scale and position are reset after parenting so the panel fits the Canvas's
                // local space.
                locked.localScale = Vector3.one;
                locked.localPosition = Vector3.zero;
            }
            else
            {
                if (onLockRemoved != null)
                    onLockRemoved();
            }
        }

        protected override void OnDestroy()
        {
            Messenger.RemoveListener(GameManager.EVENT_UNLOCK_CONTENT, OnUnlockContents);
            Messenger.RemoveListener(GameManager.EVENT_UNLOCK_LEVEL, OnUnlockLevels);
            PluginManager.Instance.OnAdsShowHandler -= OnAdsShowHandler;
            PluginManager.Instance.OnAdsWillRemoveHandler -= OnAdsRemoveHandler;
            base.OnDestroy();
        }

    }
}
