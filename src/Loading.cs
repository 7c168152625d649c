using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace NORTATRA
{
    /// <summary>
    /// The loading screen between scenes: the Resources prefab "NORTATRA/Loading", a root with
    /// its own canvas and a full-screen cover. Create shows it, the cover fades in over the last
    /// part of the delay, and the scene loads when the delay is over; the screen is kept across
    /// the load and stays until the new scene's page calls Remove, which fades the cover out,
    /// raises OnRemoved and destroys the screen.
    /// </summary>
    public class Loading : MonoBehaviour
    {
        /// <summary>
        /// The loading screen on show, from Create until it is removed.
        /// </summary>
        public static Loading current;

        /// <summary>
        /// The scene that was active when the last loading screen was created.
        /// </summary>
        public static string prevSceneName;

        /// <summary>
        /// The scene this screen loads.
        /// </summary>
        public string nextScene;

        /// <summary>
        /// The full-screen cover that fades in and out; unset means the first Graphic below.
        /// </summary>
        public Graphic cover;

        /// <summary>
        /// Seconds the cover takes to fade in or out.
        /// </summary>
        public float fadeTime = 0.5f;

        /// <summary>
        /// Raised when the cover has faded out, just before the screen is destroyed; current is
        /// still this screen then.
        /// </summary>
        public event Action<Loading> OnRemoved;

        private bool m_removing;

        /// <summary>
        /// Shows the loading screen and loads sceneName delay seconds later. While a screen is
        /// on show, another call does nothing and gives that screen.
        /// </summary>
        public static Loading Create(string sceneName, float delay = 1f)
        {
            if (current != null)
            {
                return current;
            }
            Loading loading = Instantiate(Resources.Load<Loading>(FileUtil.pathPrex + "Loading"));
            DontDestroyOnLoad(loading.gameObject);
            loading.nextScene = sceneName;
            prevSceneName = SceneManager.GetActiveScene().name;
            current = loading;
            loading.StartCoroutine(loading.LoadScene(delay));
            return loading;
        }

        /// <summary>
        /// Fades the cover out, then raises OnRemoved and destroys the screen. Only the first
        /// call counts.
        /// </summary>
        public void Remove()
        {
            if (m_removing)
            {
                return;
            }
            m_removing = true;
            StartCoroutine(RemoveScreen());
        }

        private void Awake()
        {
            if (cover == null)
            {
                cover = GetComponentInChildren<Graphic>(true);
            }
            SetCoverAlpha(0f);
        }

        private IEnumerator LoadScene(float delay)
        {
            float fade = Mathf.Min(fadeTime, Mathf.Max(delay, 0f));
            if (delay - fade > 0f)
            {
                yield return new WaitForSeconds(delay - fade);
            }
            yield return Fade(1f, fade);
            SceneManager.LoadScene(nextScene);
        }

        private IEnumerator RemoveScreen()
        {
            yield return Fade(0f, fadeTime);
            if (OnRemoved != null)
            {
                OnRemoved(this);
            }
            if (current == this)
            {
                current = null;
            }
            Destroy(gameObject);
        }

        private IEnumerator Fade(float alpha, float time)
        {
            if (cover == null)
            {
                yield break;
            }
            cover.DOKill();
            if (time <= 0f)
            {
                SetCoverAlpha(alpha);
                yield break;
            }
            yield return cover.DOFade(alpha, time).WaitForCompletion();
        }

        private void SetCoverAlpha(float alpha)
        {
            if (cover != null)
            {
                Color color = cover.color;
                color.a = alpha;
                cover.color = color;
            }
        }
    }
}
