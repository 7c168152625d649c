/*
 * Base popup view that loads its preload assets, animates a mask and container in, and later
 * animates them out before destroying itself. Start sets the starting pose and fades the mask in,
 * while the preload callback, PreloadComplete, fires OnStart and starts Show. Show plays the open
 * sound, runs the TopToCenter or Scale intro, re-enables raycasts on animDisables and fires
 * OnShow. After the mask fade, Start subscribes to the unlock messages and wires the icon clicks.
 * Only the first Close starts the closing sequence, which holds a BlockLayer, plays the outro and
 * mask fade, fires OnClose, then destroys the object; the static Show<T> instantiates a prefab
 * under the Canvas and hands it scaleCenter.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections;

namespace NORTATRA
{
    public class BasePopUp : SoundView
    {
        /// <summary>
        /// Picks the intro and outro: TopToCenter slides the container's anchored Y between 1200
        /// and 0, while Scale grows it from zero to one, optionally flying from scaleCenter.
        /// </summary>
        public enum AnimType
        {
            TopToCenter,    //移动动效
            Scale,          //缩放动效
        }

        public AnimType animType = AnimType.Scale;
        /// <summary>
        /// Loaded as one group before the popup shows, and disposed one by one in OnDestroy.
        /// </summary>
        [Header("预加载的资源")]
        public ResManager.Asset[] preloadAssets;

        public Graphic mask;
        public RectTransform container;
        /// <summary>
        /// Graphics whose raycastTarget is off from Start until the intro finishes, so they can't
        /// be clicked mid-animation; null entries are skipped.
        /// </summary>
        public Graphic[] animDisables;

        public UnityEvent onStartEvent;
        public UnityEvent onShowEvent;
        public UnityEvent onCloseEvent;

        /// <summary>
        /// Set by the static Show right after instantiation, before Start runs; when null, the
        /// Scale animation grows in place.
        /// </summary>
        [HideInInspector]
        public Transform scaleCenter; //缩放弹出点

        /// <summary>
        /// World position captured in Start before any animation; the Scale intro moves the
        /// container back to it from scaleCenter.
        /// </summary>
        private Vector3 m_ContainerPos;

        //弹窗右侧icon bars
        public Transform iconBars;

        protected virtual IEnumerator Start()
        {
            // With nothing to preload, PreloadComplete runs synchronously here, before the setup
            // lines below; Show's initial 0.05 s wait is what lets them finish first.
            if (preloadAssets != null && preloadAssets.Length > 0)
            {
                ResManager.Instance.LoadGroup(preloadAssets, PreloadComplete);
            }
            else
            {
                PreloadComplete(null);
            }

            m_ContainerPos = container.position;

            foreach (var anim in animDisables)
            {
                if (anim != null)
                {
                    anim.raycastTarget = false;
                }
            }
            mask.color = new Color(0, 0, 0, 0);

            if (animType == AnimType.TopToCenter)
            {
                container.anchoredPosition = new Vector2(container.anchoredPosition.x, 1200);
            }
            else
            {
                container.localScale = Vector3.zero;
            }

            // The mask fades to half alpha in 0.4 s; listeners and icon wiring wait for this plus
            // 0.1 s (TopToCenter) or 0.4 s (Scale), about 0.5 or 0.8 s in total.
            yield return mask.DOFade(0.5f, 0.4f).WaitForCompletion();

            if (animType == AnimType.TopToCenter)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                yield return new WaitForSeconds(0.4f);
            }

            Messenger.AddListener("event_unlock_content", OnUnlockContents);
            Messenger.AddListener("event_unlock_level", OnUnlockLevels);

            InitIconButton();
        }

        //初始化右侧Icon容器
        protected virtual void InitIconButton()
        {
            if (iconBars != null)
            {
                // Only grandchildren of iconBars get click handlers: each direct child is treated
                // as a bar that holds the icons.
                for (int i = 0; i < iconBars.childCount; i++)
                {
                    Transform bar = iconBars.GetChild(i);
                    for (int j = 0; j < bar.childCount; j++)
                    {
                        EventTriggerListener.Get(bar.GetChild(j).gameObject).OnClick += OnClickIcon;
                    }
                }
            }
        }

        //点击icon
        protected virtual void OnClickIcon(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {

        }

        //解锁所有Item
        protected virtual void OnUnlockContents()
        {

        }

        //解锁所有level
        protected virtual void OnUnlockLevels()
        {

        }

        //解锁全部icon button
        protected void UnlockToolIcons(Transform icons)
        {
            if (icons)
            {
                // Passing true includes inactive children, so hidden icons are unlocked too.
                ToolIconButton[] toolIconButtons = icons.GetComponentsInChildren<ToolIconButton>(true);
                foreach(var button in toolIconButtons)
                {
                    button.Unlock(false);
                }
            }
        }

        /// <summary>
        /// Callback for the preload group; the assets argument isn't read. OnStart fires before the
        /// intro coroutine begins.
        /// </summary>
        private void PreloadComplete(ResManager.Asset[] assets)
        {
            OnStart();
            StartCoroutine(Show());
        }

        private IEnumerator Show()
        {
            yield return new WaitForSeconds(0.05f);

            OpenSound();

            if (animType == AnimType.TopToCenter)
            {
                yield return container.DOAnchorPosY(0, 0.6f).SetEase(Ease.OutBack).WaitForCompletion();
            }
            else
            {
                // The container jumps to scaleCenter and travels back to its captured position
                // while scaling from 0 to 1, both over 0.8 s, so it appears to grow out of that
                // point; only the scale tween is awaited.
                if (scaleCenter)
                {
                    container.position = scaleCenter.position;
                    container.DOMove(m_ContainerPos, 0.8f).SetEase(Ease.OutQuart);
                }

                yield return container.DOScale(1, 0.8f).SetEase(Ease.OutQuart).WaitForCompletion();
            }

            // Clicks are re-enabled only after the intro tween completes.
            foreach (var anim in animDisables)
            {
                if (anim != null)
                {
                    anim.raycastTarget = true;
                }
            }

            OnShow();
        }

        protected virtual void OnStart()
        {
            onStartEvent.Invoke();
        }

        protected virtual void OnShow()
        {
            onShowEvent.Invoke();
        }

        private bool m_closeClicked = false;

        public virtual void Close()
        {
            // Guard so that repeated clicks or overlapping CloseDelay timers start only one close
            // sequence.
            if (m_closeClicked)
                return;
            m_closeClicked = true;

            StartCoroutine(_Close());
        }

        /// <summary>
        /// Each call starts its own timer; the Close guard lets only the first one to expire act.
        /// </summary>
        public virtual void CloseDelay(float delay)
        {
            StartCoroutine(_CloseDelay(delay));
        }

        public IEnumerator _CloseDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            Close();
        }


        private IEnumerator _Close()
        {
            // An input-blocking layer covers the 0.5 s wait, the 0.6 s outro and the 0.35 s fade,
            // about 1.45 s; Remove pops the newest BlockLayer, which is this one unless another
            // was shown in between.
            BlockLayer.Show();

            yield return new WaitForSeconds(0.5f);

            CloseSound();

            if (animType == AnimType.TopToCenter)
            {
                yield return container.DOAnchorPosY(1200, 0.6f).SetEase(Ease.InBack).WaitForCompletion();
            }
            else
            {
                // Reverse of the intro: the container shrinks to 0 while moving toward
                // scaleCenter, over 0.6 s.
                if (scaleCenter)
                {
                    container.DOMove(scaleCenter.position, 0.6f).SetEase(Ease.OutQuart);
                }

                yield return container.DOScale(0, 0.6f).SetEase(Ease.OutQuart).WaitForCompletion();
            }

            yield return mask.DOFade(0, 0.35f).WaitForCompletion();

            BlockLayer.Remove();
            // OnClose, and so onCloseEvent, runs after the block is removed and before the object
            // is destroyed.
            OnClose();
            Destroy(gameObject);
            m_closeClicked = false;
        }

        protected virtual void OnClose()
        {
            onCloseEvent.Invoke();
        }

        protected virtual void OnDestroy()
        {
            // Unregisters the Messenger listeners added at the end of Start and releases each
            // preloaded asset.
            Messenger.RemoveListener("event_unlock_content", OnUnlockContents);
            Messenger.RemoveListener("event_unlock_level", OnUnlockLevels);

            for (int i = 0; i < preloadAssets.Length; i++)
            {
                ResManager.Instance.DisposeAsset(preloadAssets[i]);
            }
        }

        public static T Show<T>(string name, Transform scaleCenter = null)
        {
            // Loads a prefab by Resources path and parents it under the object tagged Canvas;
            // SetParent keeps the world transform, so local scale and position are reset to one
            // and zero afterwards.
            Transform popUpTrans = Instantiate(Resources.Load<Transform>(name));
            GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
            popUpTrans.SetParent(canvas.transform);
            popUpTrans.transform.localScale = Vector3.one;
            popUpTrans.transform.localPosition = Vector3.zero;

            BasePopUp basePopUp = popUpTrans.GetComponent<BasePopUp>();
            if (basePopUp)
            {
                // Assigned right after Instantiate, before Start runs, so the Scale intro sees it.
                basePopUp.scaleCenter = scaleCenter;
            }

            // Returns the T component on the root object, or null if the prefab has none.
            return popUpTrans.GetComponent<T>();
        }
    }
}
