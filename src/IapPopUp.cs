/*
 * Runs the in-app purchase popup. It offers the full version, all levels, all content and ad
 * removal, plus restore and a rewarded-video unlock. OnStart subscribes to the plugin's purchase,
 * restore and request events and sets each button from the saved unlock state. A button click
 * starts a store purchase, or in the Unity editor grants the item at once. The store's success
 * events route through OnPurchaseSuccess or OnRestoreQuerySuccess to the Unlock methods, which
 * save the state, broadcast unlock events, refresh the buttons and close a narrowed shop.
 * OnDestroy drops the plugin subscriptions.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class IapPopUp : BasePopUp
    {
        /// <summary>
        /// Selects the shop layout. All keeps every button and greys out owned ones. The two
        /// narrowed types each hide one single-item button and close after a full version, all
        /// levels or all content grant.
        /// </summary>
        public enum IapShopType
        {
            All = 0,
            Full_Level,
            Full_Decora,
        }
        public static IapPopUp Instance;
        public IapShopType shopType;

        public UITouchScale btnFullVersion;
        public UITouchScale btnAllLevel;
        public UITouchScale btnAllContent;
        public UITouchScale btnNoAds;
        public UITouchScale btnRestore;
        public UITouchScale btnVideo;

        public Image shopBg;
        public Image miniShopBg;

        private string m_videoId;
        private Action callBack;

        private string m_Alert = "Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.";

        private void Awake()
        {
            Instance = this;
        }

		protected override void OnStart()
		{
			base.OnStart();
		
			AddIapListener();
			InitBtns();
		}

        private void InitBtns()
        {
            // Owning the full version covers every other item, so in the All layout it also greys
            // the levels, content and no-ads buttons.
            var isUnlockedFull = UnlockManager.instance.GetUnlockFullVersion();
            if (isUnlockedFull)
            {
                // An owned item is marked by disabling its UITouchScale component and tinting it
                // gray; the GameObject stays active. DOKill stops any tween running on the
                // button's transform.
                btnFullVersion.enabled = false;
                btnFullVersion.GetComponent<Image>().color = Color.gray;
                btnFullVersion.transform.DOKill();
            }
            if (shopType == IapShopType.All)
            {
                if (isUnlockedFull || UnlockManager.instance.GetUnlockAllLevel())
                {
                    btnAllLevel.enabled = false;
                    btnAllLevel.GetComponent<Image>().color = Color.gray;
                }
                if (isUnlockedFull || UnlockManager.instance.GetUnlockAllContent())
                {
                    btnAllContent.enabled = false;
                    btnAllContent.GetComponent<Image>().color = Color.gray;
                }
                if (isUnlockedFull || PluginManager.Instance.IsAdRemovedByIAP)
                {
                    btnNoAds.enabled = false;
                    btnNoAds.GetComponent<Image>().color = Color.gray;
                }
            }
            else if (shopType == IapShopType.Full_Decora)
            {
                // The narrowed layouts only hide the unrelated button. Owned items other than the
                // full version are not greyed here.
                btnAllLevel.gameObject.SetActive(false);
            }
            else if (shopType == IapShopType.Full_Level)
            {
                btnAllContent.gameObject.SetActive(false);
            }
        }

        public void OnClickGetFullVersion()
        {
            if (!enabled)
                return;
            // In the editor the store call is skipped and the item is granted directly. On a
            // device, the grant waits for OnPurchaseSuccess.
            if (Application.isEditor)
            {
                UnlockedFullVersion();
            }
            else
            {
                PluginManager.Instance.PurchaseById(UnlockManager.full_version, SkuType.Inapp);
            }
        }

        public void OnClickGetAllContent()
        {
            if (!enabled)
                return;
            if (Application.isEditor)
            {
                UnlockAllContent();
            }
            else
            {
                PluginManager.Instance.PurchaseById(UnlockManager.all_content, SkuType.Inapp);
            }
        }

        public void OnClickGetAllLevel()
        {
            if (!enabled)
                return;
            if (Application.isEditor)
            {
                UnlockAllLevel();
            }
            else
            {
                PluginManager.Instance.PurchaseById(UnlockManager.all_level, SkuType.Inapp);
            }
        }

        public void OnClickGetNoAds()
        {
            if (!enabled)
                return;
            if (Application.isEditor)
            {
                UnlockNoAds();
            }
            else
            {
                PluginManager.Instance.PurchaseById(UnlockManager.no_ads, SkuType.Inapp);
            }
        }

        public void OnClickRestore()
        {
            if (!enabled)
                return;
            // Results arrive later through OnRestoreQuerySuccess.
            PluginManager.Instance.RestoreAllPurchases();
        }

        #region Ad

        /// <summary>
        /// Must be called before OnClickVideo, which does nothing while m_videoId is null or empty.
        /// Only the id's emptiness is checked; its value is not passed on.
        /// </summary>
        public void SetVideoUnlockCallback(string id, Action callBack)
        {
            this.callBack = callBack;
            m_videoId = id;
        }
        public void OnClickVideo()
        {
            if (!enabled || string.IsNullOrEmpty(m_videoId))
                return;
            if (Application.isEditor)
            {
                OnUnlocked();
            }
            else
            {
                // A skipped ad grants nothing and leaves the popup open.
                PluginManager.Instance.ShowRewardAdOrShowCrossIfRewardNotReady((name, count, isSkip) =>
                {
                    if (!isSkip)
                    {
                        OnUnlocked();
                    }
                });
            }
        }

        /// <summary>
        /// Detaches both video handlers before granting, so one reward can unlock at most once
        /// through this path.
        /// </summary>
        private void OnAdsRewardHandler(string itemName, int amount, bool isSkipped)
        {
            RemoveAllVideoListeners();
            if (!isSkipped)
            {
                OnUnlocked();
            }
        }

        private void OnAdsRemovedHandler(AdType adType)
        {
            if (adType == AdType.RewardedVideo || adType == AdType.Cross)
            {
                RemoveAllVideoListeners();
            }
        }

        /// <summary>
        /// Removing a handler that is not attached leaves the event unchanged, so OnDestroy can
        /// call this whether or not a video ran.
        /// </summary>
        private void RemoveAllVideoListeners()
        {
            PluginManager.Instance.OnAdsRewardHandler -= OnAdsRewardHandler;
            PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemovedHandler;
        }

        private void OnUnlocked()
        {
            // The listener destroys the popup, then runs the stored callback once and clears it so
            // it cannot repeat. It is added to the base class's close event before Close is
            // called.
            onCloseEvent.AddListener(() =>
            {
                Destroy(gameObject);
                if (callBack != null)
                    callBack();
                callBack = null;
            });
            Close();
        }

        #endregion

        public void OnClickStore()
        {
            if (!enabled)
                return;
            // Replaces this popup with a full shop. Once closed, it is destroyed and a new
            // IapPopUp is shown from the same prefab path.
            onCloseEvent.AddListener(() =>
            {
                Destroy(gameObject);
                BasePopUp.Show<IapPopUp>(FileUtil.pathPrex + "IapPopUp");
            });
            Close();
        }

        /// <summary>
        /// OnStart calls this, so the popup reacts to store results only while it exists.
        /// RemoveIapListener undoes the subscriptions in OnDestroy.
        /// </summary>
        private void AddIapListener()
        {
            PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSuccess;
            PluginManager.Instance.OnRestoreQuerySuccessEvent += OnRestoreQuerySuccess;
            PluginManager.Instance.OnRestoreSuccessEvent -= OnRestoreSuccess;
            PluginManager.Instance.OnStartIapEvent += OnProductRequestBegin;
            PluginManager.Instance.OnEndIapEvent += OnProductRequestEnd;
        }

        private void RemoveIapListener()
        {
            PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSuccess;
            PluginManager.Instance.OnRestoreQuerySuccessEvent -= OnRestoreQuerySuccess;
            PluginManager.Instance.OnRestoreSuccessEvent -= OnRestoreSuccess;
            PluginManager.Instance.OnStartIapEvent -= OnProductRequestBegin;
            PluginManager.Instance.OnEndIapEvent -= OnProductRequestEnd;
        }

        /// <summary>
        /// Ids other than the four known products are ignored.
        /// </summary>
        private void OnPurchaseSuccess(string iapId)
        {
            if (iapId.Equals(UnlockManager.full_version)) //全部解锁
            {
                UnlockedFullVersion();
            }
            else if (iapId.Equals(UnlockManager.all_content)) //解锁全部内容
            {
                UnlockAllContent();
            }
            else if (iapId.Equals(UnlockManager.all_level)) //解锁全部关卡
            {
                UnlockAllLevel();
            }
            else if (iapId.Equals(UnlockManager.no_ads)) //去除广告
            {
                UnlockNoAds();
            }
        }

        private void OnPurchaseFailed(string iapId)
        {
        }

        private void OnPurchaseCancelled(string iapId)
        {
        }

        private void OnRestoreFailed(string iapId)
        {
        }

        private void OnRestoreSuccess(string iapId)
        {
        }

        private void OnRestoreQuerySuccess(string[] iapIds)
        {
            // A null or empty list changes nothing. For a list of no_ads then full_version, ads
            // are removed first, then the full version is granted and the loop stops. Any id after
            // full_version is skipped because the full version already covers it.
            if (iapIds != null && iapIds.Length > 0)
            {
                for (int i = 0; i < iapIds.Length; i++)
                {
                    var iapId = iapIds[i];
                    if (iapId.Equals(UnlockManager.full_version))//全部解锁
                    {
                        UnlockedFullVersion();
                        break;
                    }
                    if (iapId.Equals(UnlockManager.all_content))//解锁所有内容
                    {
                        UnlockAllContent();
                    }
                    else if (iapId.Equals(UnlockManager.all_level)) //解锁所有关卡
                    {
                        UnlockAllLevel();
                    }
                    else if (iapId.Equals(UnlockManager.no_ads)) //去除广告
                    {
                        UnlockNoAds();
                    }
                }
            }
        }

        private void OnProductRequestBegin()
        {
            // Shows a blocking layer while a store request runs. OnProductRequestEnd removes it.
            BlockLayer.Show("BlockLayer");
        }

        private void OnProductRequestEnd()
        {
            BlockLayer.Remove(0.5f);
        }

        private void OnProductsNotReady()
        {
        }

        private void UnlockedFullVersion()
        {
            // The guard keeps the save and the unlock broadcasts from repeating on a second
            // purchase or restore. The buttons are still refreshed and a narrowed shop still
            // closes either way.
            if (!UnlockManager.instance.GetUnlockFullVersion())
            {
				UnlockManager.instance.SaveUnlockFullVersion();
               
                // The full version implies ad removal and opens every map level up to totalLv, so
                // both the content event and the level event are raised.
                PluginManager.Instance.IsAdRemovedByIAP = true;
                UnlockManager.instance.SetUnlockMapLevel(UnlockManager.instance.totalLv);
                Messenger.DispatchEvent("event_unlock_content");
                Messenger.DispatchEvent("event_unlock_level");
            }
            InitBtns();
            // The All shop stays open with refreshed buttons; the narrowed shops close after the
            // grant.
            if (shopType != IapShopType.All)
            {
                Close();
            }
        }

        private void UnlockAllContent()
        {
            if (!UnlockManager.instance.GetUnlockAllContent())
            {
                UnlockManager.instance.SaveUnlockAllContent();
                Messenger.DispatchEvent("event_unlock_content");
            }
            InitBtns();
            if (shopType != IapShopType.All)
            {
                Close();
            }
        }

        private void UnlockAllLevel()
        {
            if (!UnlockManager.instance.GetUnlockAllLevel())
            {
                UnlockManager.instance.SaveUnlockAllLevel();
                // Sets map progress to totalLv, the same as the full version does.
                UnlockManager.instance.SetUnlockMapLevel(UnlockManager.instance.totalLv);
                Messenger.DispatchEvent("event_unlock_level");
            }
            InitBtns();
            
            if (shopType != IapShopType.All)
            {
                Close();
            }
        }

        private void UnlockNoAds()
        {
            // The flag is set without checking saved state, and the popup does not close here in
            // any layout.
            PluginManager.Instance.IsAdRemovedByIAP = true;
            InitBtns();
        }

        protected override void OnDestroy()
        {
            // Unsubscribing here stops the plugin from calling handlers on this popup after it is
            // destroyed.
            base.OnDestroy();
            RemoveIapListener();
            RemoveAllVideoListeners();
        }
    }
}
