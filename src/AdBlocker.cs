/*
 * Puts a full-screen blocker over the game while a cross-promotion interstitial plays, and runs
 * the caller's continuation once the ad is gone. ShowInterstitialAds instantiates the AdBlocker
 * prefab, whose Awake publishes the new instance and its Block image in static fields, and then
 * asks the plugin to show the ad. If the ad is shown, two self-removing handlers on the plugin's
 * events clear the pending flag and tear down the blocker. Otherwise the blocker is destroyed at
 * once and the continuation runs immediately. Update removes a blocker whose ad has not reported
 * showing within five seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class AdBlocker : MonoBehaviour
    {
        /// <summary>
        /// Points at the most recently awakened blocker. The static handlers reach the pending flag
        /// through it, and Update sets it to null on timeout.
        /// </summary>
        public static AdBlocker adBlocker = null;
        public static Image block;
        /// <summary>
        /// Set from a successful ShowAd until the plugin reports the Cross ad showing. While it is
        /// set, Update counts toward the timeout.
        /// </summary>
        bool m_adsShowSuccess;
        private float m_time;
        private void DestroyThis()
        {
            Destroy(this.gameObject);
        }
        public void DestroyDelay(float t)
        {
            // Invoke finds the method by its name, so DestroyThis must keep that exact name.
            Invoke("DestroyThis", t);
        }
        private void Awake()
        {
            adBlocker = this;
            DontDestroyOnLoad(gameObject);
            // Expects a child named Block carrying an Image. ShowInterstitialAds tints the overlay
            // through this static field.
            block = transform.Find("Block").GetComponent<Image>();
        }
        /// <summary>
        ///在显示广告前调用阻挡层
        /// <para> 参数：是否加载成功时和广告播放前使用 </para>
        /// </summary>
        public static bool ShowInterstitialAds(Action afterAds, bool isResume = false)
        {
            Debug.Log("AdsSuccess enter");
            var prefab = Resources.Load<GameObject>(FileUtil.pathPrex + "AdBlocker");
            // Awake runs during Instantiate for an active prefab, so adBlocker and block already
            // refer to this new copy on the following lines.
            GameObject go = GameObject.Instantiate(prefab);
          if(isResume)
            AdBlocker.block.color = Color.black;
            bool show = false;
            Debug.Log("IsAdRemovedByIAP" + PluginManager.Instance.IsAdRemovedByIAP);
            // When ads were removed by purchase, no ad is requested. The blocker is dropped,
            // afterAds runs synchronously and false is returned.
            if (!PluginManager.Instance.IsAdRemovedByIAP)
            {
                show = PluginManager.Instance.adsPlugin.ShowAd((int)AdType.Cross);
                Debug.Log("AdsSuccess" + show);
                if (show)
                {
                    block.color = Color.black;
                    adBlocker.m_adsShowSuccess = true;
                    Debug.Log("ShowAdblocker");
                    Action<AdType> callback = null;
                    // Fires on every removal event but acts only for Cross. It unsubscribes after
                    // the first match, so afterAds runs once. If the timeout already destroyed the
                    // blocker, Unity's null check on go skips the Destroy, but afterAds still
                    // runs.
                    callback = (adType) =>
                    {
                        Debug.Log("AdsBlockerOnAdsWillRemoveHandler");
                        if (adType == AdType.Cross)
                        {
                            if (go) 
                            {
                                Debug.Log("RemoveBlocker");
                                GameObject.Destroy(go, 0.1f);
                            }
                            afterAds?.Invoke();
                            PluginManager.Instance.OnAdsWillRemoveHandler -= callback;
                        }
                    };
                    PluginManager.Instance.OnAdsWillRemoveHandler += callback;
                    Action<AdType> adsShow = null;
                    adsShow = adType => { if (adType == AdType.Cross) { if (adBlocker) adBlocker.m_adsShowSuccess = false; PluginManager.Instance.OnAdsShowHandler -= adsShow; } };
                    PluginManager.Instance.OnAdsShowHandler += adsShow;
                }
                else
                {
                    if (go)
                    {
                        Debug.Log("RemoveBlocker--AdsShowFailed");
                        GameObject.Destroy(go);
                    }
                    afterAds?.Invoke();
                }
            }
            else
            {

                if (go)
                {
                    GameObject.Destroy(go);
                }
                afterAds?.Invoke();
            }

            return show;
        }
        private void Update()
        {
            if (m_adsShowSuccess)
            {
                m_time += Time.deltaTime;
                // At 60 fps deltaTime is about 0.0167, so roughly 300 frames pass without a show
                // event before the blocker is destroyed.
                if (m_time >= 5)//超时移除
                {
                    Debug.Log("RemoveBlocker--overtime");
                    adBlocker = null;
                    GameObject.Destroy(this.gameObject);
                }
            }
            
        }
       
    }
}
