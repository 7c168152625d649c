/*
 * Starts the app from the launch scene. It enters a module, copies trimmed purchase IDs from
 * AppConfigs into UnlockManager, and then calls UnlockManager's Init. After 3 seconds it waits for
 * a network-check callback, which starts Enter. Enter waits 5 more seconds, loads HomeScene and
 * rebinds the kept canvas to the new main camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace NORTATRA
{
    public class LaunchPageController : MonoBehaviour
    {

        public static LaunchPageController launch = null;

        private AsyncOperation m_ao;

        private void Awake()
        {
            launch = this;
        }

        IEnumerator Start()
        {
            ModuleManager.Instance.EnterModule("comb1.0_studio", false);
            UnlockManager.full_version = AppConfigs.Iapid_unlockall.Trim();
            UnlockManager.all_content = AppConfigs.Iapid_decoration.Trim();
            UnlockManager.all_level = AppConfigs.Iapid_level.Trim();
            UnlockManager.no_ads = AppConfigs.Iapid_ads.Trim();

            UnlockManager.instance.Init();

            yield return new WaitForSeconds(3f);
            PluginManager.Instance.AddNetworkCheckCallBack(msg =>
            {
                StartCoroutine(Enter());
            });
        }

        IEnumerator Enter()
        {
            yield return new WaitForSeconds(5f);
            GameObject canvasGo = GameObject.Find("Canvas");
            // Without DontDestroyOnLoad, the Single-mode load would destroy this canvas along with
            // the launch scene.
            DontDestroyOnLoad(canvasGo);
            m_ao = SceneManager.LoadSceneAsync("HomeScene", LoadSceneMode.Single);
            while (!m_ao.isDone)
            {
                yield return 0;
            }
            canvasGo.GetComponent<Canvas>().worldCamera = Camera.main;
        }

        public void RemoveLaunch()
        {
            launch = null;
            Destroy(gameObject);
        }
    }
}
