/*
 * Base behaviour for scene page managers. On Start it preloads the assets set in the inspector
 * through ResManager and starts the background music once loading finishes. On destroy it releases
 * everything ResManager holds.
 */
using System.Collections.Generic;
using UnityEngine;
namespace NORTATRA
{
    public class BasePageManager : MonoBehaviour
    {
        public AudioClip bgMusic;
        public ResManager.Asset[] preloadAssets;

        protected virtual void Start()
        {
            if (preloadAssets != null && preloadAssets.Length > 0)
            {
                ResManager.Instance.LoadGroup(preloadAssets, PreloadComplete);
                return;
            }
            // With nothing to preload, the completion step runs at once with null, so a subclass
            // that overrides PreloadComplete must accept a null array.
            PreloadComplete(null);
        }

        protected virtual void PreloadComplete(ResManager.Asset[] assets)
        {
            Debug.Log("load Complete---->");
            if (bgMusic)
            {
                AudioManager.Instance.bgMusicVolume = 0.8f;
            }
            AudioManager.Instance.PlayBgMusic(bgMusic, true);
        }

        protected virtual void OnDestroy()
        {
            ResManager.Instance.DisposeAll();
        }
        public static Dictionary<string, object> sharedData = new Dictionary<string, object>();
    }
}
