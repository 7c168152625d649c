/*
 * Keeps a single persistent "[GlobalManager]" object that sets frame rate and multi-touch on
 * start. It signals the Android activity on entering the game, and on returning to the foreground
 * raises onAppResume and may show an interstitial ad.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace NORTATRA
{
public class MyGlobalManager : MonoBehaviour
{
	static MyGlobalManager m_instance;
	public static MyGlobalManager Instance
	{
		get
		{
			// No instance yet: a new object is built, and AddComponent runs Awake, which stores
			// m_instance. That object gets the field defaults, 60 fps and multi-touch off.
			if(m_instance == null)
			{
				GameObject instance = new GameObject("[GlobalManager]");
				return instance.AddComponent<MyGlobalManager>();
			}
			return m_instance;
		}
	}
	
	public int frameRate = 60;
	public bool multiTouchEnabled; 
	
	public UnityEvent onAppResume;
	public UnityEvent onInterstitialWillShow;
	private void Awake()
	{
		// A second manager destroys itself, so scene copies never replace the first one.
		if(m_instance)
		{
			Destroy(gameObject);
			return;
		}
		
		gameObject.name = "[GlobalManager]";
		m_instance = this;
		DontDestroyOnLoad(this.gameObject);

		Application.targetFrameRate = frameRate;
		Input.multiTouchEnabled = multiTouchEnabled;

	}

    public void SendEnterGame()
    {
        // Gets the current Unity Android activity through JNI and calls its Java method
        // sendEnterGame; the using blocks release both Java references. This needs an Android
        // player.
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            activity.Call("sendEnterGame");
        }
    }

    /// <summary>
    /// onAppResume always fires first. No ad is shown if ads were removed by purchase, if isIap is
    /// set, if a screen ad was already shown, or if the active scene's build index is below
    /// showBannerSceneIdx; for example, with showBannerSceneIdx 2, scenes 0 and 1 skip it.
    /// </summary>
    void OnApplicationWillEnterForeground ()
	{	
		if(onAppResume != null)
			onAppResume.Invoke();

		if(PluginManager.Instance.IsAdRemovedByIAP)
		{
			return;
		}

		if(SceneManager.GetActiveScene().buildIndex <= (PluginManager.Instance.showBannerSceneIdx-1) 
			|| PluginManager.Instance.isIap || PluginManager.Instance.CheckScreenAdIsShowed()){
			return;
		}
	    
		Debug.Log("OnApplicationWillEnterForeground: will show interstitial.");
		AdBlocker.ShowInterstitialAds(() => { return;},true);
	}
    
}

}
