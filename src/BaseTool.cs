using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace NORTATRA
{
    /// <summary>
    /// Base of every tool in a level's tool bar; drag events come from the UGUIDrag on the same
    /// GameObject. A locked tool can't be dragged, shows its "Lock" child, and a tap on it opens
    /// the mini shop.
    /// </summary>
    public class BaseTool : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Besides a purchase, Video unlocks by a rewarded video (24 hours). None is never locked.
        /// </summary>
        public enum LockType
        {
            None,
            Video,
            IAP,
        }

        [Header("Lock")]
        public LockType lockType = LockType.None;

        /// <summary>
        /// Which purchase unlocks the tool, and the mini shop's kind (Full_Level: all levels).
        /// </summary>
        public IapPopUp.IapShopType iapShopType = IapPopUp.IapShopType.Full_Level;

        /// <summary>
        /// Key of the tool's video unlock in PlayerPrefs.
        /// </summary>
        public string id;

        /// <summary>
        /// The child "Image" (else this object's Image) when left empty.
        /// </summary>
        [Header("Tool")]
        public Image tool_default_Image;

        /// <summary>
        /// Animated form (with an Animator) that changeToolAnim shows.
        /// </summary>
        public Transform toolSkeleton;

        /// <summary>
        /// ResetStatus keeps what the tool has done.
        /// </summary>
        public bool keepStatus = false;

        /// <summary>
        /// Each sound plays its clip, else its path.
        /// </summary>
        [Header("Sound")]
        public AudioClip startDragSound;
        public string startDragSoundPath;
        /// <summary>
        /// Loops while the tool is dragged.
        /// </summary>
        public AudioClip dragingToolSound;
        public string dragingToolSoundPath;
        public AudioClip endDragSound;
        public string endDragSoundPath;
        /// <summary>
        /// Scripts clear it once the tool's work is done.
        /// </summary>
        public string startDragVoicePath;

        protected string m_dragingToolSoundId;

        /// <summary>
        /// The tool picked by a tap (scribble tools); one at a time.
        /// </summary>
        public static BaseTool currentTool;

        /// <summary>
        /// Sprite at start, to put back after a script swapped it.
        /// </summary>
        [HideInInspector]
        public Sprite cacheDefaultSprite;

        /// <summary>
        /// Subclasses also raise them for their own ways of working. Never null.
        /// </summary>
        public UnityAction m_OnToolStart = delegate { };
        public UnityAction m_OnToolDrag = delegate { };
        public UnityAction m_OnToolEnd = delegate { };

        public UnityEvent onToolFinish = new UnityEvent();

        protected UGUIDrag m_drag;

        private bool m_isLocked = false;

        public UGUIDrag drager
        {
            get { return m_drag; }
        }

        void Awake()
        {
            m_drag = GetComponent<UGUIDrag>();
            if (tool_default_Image == null)
            {
                Transform image = transform.Find("Image");
                tool_default_Image = image != null ? image.GetComponent<Image>() : GetComponent<Image>();
            }
            if (cacheDefaultSprite == null && tool_default_Image != null)
            {
                cacheDefaultSprite = tool_default_Image.sprite;
            }
        }

        protected virtual void Start()
        {
            if (m_drag)
            {
                m_drag.OnBeginDragAction += OnDragToolBegin;
                m_drag.OnDragAction += OnDragTool;
                m_drag.OnEndDragAction += OnDragToolEnd;
                m_drag.OnTweenOverAction += OnDragToolTweenOver;
            }
            if (toolSkeleton != null)
            {
                // The animation starts from its beginning when changeToolAnim switches it on.
                Animator animator = toolSkeleton.GetComponent<Animator>();
                if (animator)
                {
                    animator.enabled = false;
                }
            }

            m_isLocked = lockType != LockType.None && !UnlockManager.instance.GetToolUnlockStatus(this);
            // Only a lock switches dragging off here: scripts may have switched it off already.
            if (m_isLocked && m_drag)
            {
                m_drag.enabled = false;
            }
            Transform lockMark = transform.Find("Lock");
            if (lockMark)
            {
                lockMark.gameObject.SetActive(m_isLocked);
            }
            InitStatus();
        }

        protected virtual void OnDestroy()
        {
            if (m_drag)
            {
                m_drag.OnBeginDragAction -= OnDragToolBegin;
                m_drag.OnDragAction -= OnDragTool;
                m_drag.OnEndDragAction -= OnDragToolEnd;
                m_drag.OnTweenOverAction -= OnDragToolTweenOver;
            }
        }

        /// <summary>
        /// After a purchase or a video; an unlocked tool is left as it is.
        /// </summary>
        public void Unlock(bool showEffect = true)
        {
            if (!m_isLocked)
            {
                return;
            }
            m_isLocked = false;
            if (m_drag)
            {
                m_drag.enabled = true;
            }
            HideLockMark(transform, showEffect);
        }

        /// <summary>
        /// Hides the "Lock" child of a tool or icon; showEffect shrinks it with the unlock sound.
        /// </summary>
        public static void HideLockMark(Transform owner, bool showEffect)
        {
            Transform lockMark = owner.Find("Lock");
            if (!lockMark)
            {
                return;
            }
            if (showEffect)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/KeyUnlock");
                lockMark.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    lockMark.gameObject.SetActive(false);
                });
            }
            else
            {
                lockMark.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// For a locked tool or icon; its video button (videoId, null: none) calls onVideoUnlocked.
        /// </summary>
        public static void ShowMiniShop(Transform owner, IapPopUp.IapShopType shopType, string videoId, System.Action onVideoUnlocked)
        {
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/button_common");
            IapPopUp shop = BasePopUp.Show<IapPopUp>(FileUtil.pathPrex + "MiniIapPopup", owner);
            if (shop)
            {
                shop.shopType = shopType;
                shop.SetVideoUnlockCallback(videoId, onVideoUnlocked);
            }
        }

        void OnVideoUnlocked()
        {
            UnlockManager.instance.SaveToolUnlock(this);
            Unlock(true);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_isLocked)
            {
                ShowMiniShop(transform, iapShopType, lockType == LockType.Video ? id : null, OnVideoUnlocked);
                return;
            }
            OnClickTool();
        }

        /// <summary>
        /// A tap on an unlocked tool.
        /// </summary>
        protected virtual void OnClickTool()
        {
        }

        protected virtual void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
        {
            if (startDragSound)
            {
                AudioManager.Instance.PlaySoundEffect(startDragSound);
            }
            else if (!string.IsNullOrEmpty(startDragSoundPath))
            {
                AudioManager.Instance.PlaySoundEffect(startDragSoundPath);
            }
            if (!string.IsNullOrEmpty(startDragVoicePath))
            {
                AudioManager.Instance.PlaySoundEffect(startDragVoicePath, 1f, 0f, true);
            }
            if (string.IsNullOrEmpty(m_dragingToolSoundId))
            {
                if (dragingToolSound)
                {
                    m_dragingToolSoundId = AudioManager.Instance.PlayMusic(dragingToolSound, 1, true, false);
                }
                else if (!string.IsNullOrEmpty(dragingToolSoundPath))
                {
                    m_dragingToolSoundId = AudioManager.Instance.PlayMusic(dragingToolSoundPath, 1, true, false, true);
                }
            }
            m_OnToolStart.Invoke();
        }

        protected virtual void OnDragTool(UGUIDrag drag, PointerEventData eventData)
        {
            m_OnToolDrag.Invoke();
        }

        /// <summary>
        /// eventData is null when a script ended the drag.
        /// </summary>
        protected virtual void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
        {
            if (!string.IsNullOrEmpty(m_dragingToolSoundId))
            {
                AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
                m_dragingToolSoundId = null;
            }
            if (endDragSound)
            {
                AudioManager.Instance.PlaySoundEffect(endDragSound);
            }
            else if (!string.IsNullOrEmpty(endDragSoundPath))
            {
                AudioManager.Instance.PlaySoundEffect(endDragSoundPath);
            }
            m_OnToolEnd.Invoke();
        }

        /// <summary>
        /// The tool is back home after BackPosition.
        /// </summary>
        protected virtual void OnDragToolTweenOver(UGUIDrag drag)
        {
        }

        /// <summary>
        /// Off: the tool stops following the pointer (scripts move it) until its next return home.
        /// </summary>
        public void SetDragEnable(bool enable)
        {
            if (m_drag)
            {
                m_drag.SetDragEnable(enable);
            }
        }

        /// <summary>
        /// The level counts the tool done ("event_tool_done" with this GameObject's name, once per
        /// name), then onToolFinish is raised. showDone pops in the "Done" child.
        /// </summary>
        public void FinishTool(bool showDone = true)
        {
            Messenger.DispatchEvent<string>("event_tool_done", gameObject.name);
            onToolFinish.Invoke();
            if (showDone)
            {
                Transform done = transform.Find("Done");
                if (done)
                {
                    done.gameObject.SetActive(true);
                    done.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.6f);
                    AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/ticking", 1f, 0.7f);
                }
            }
        }

        /// <summary>
        /// Shows toolSkeleton with its Animator running instead of the picture, or hides it (scaled
        /// to zero). isScale tweens the scale.
        /// </summary>
        public void changeToolAnim(bool isPlay, bool isScale = false)
        {
            if (toolSkeleton == null)
            {
                return;
            }
            Animator animator = toolSkeleton.GetComponent<Animator>();
            if (animator)
            {
                animator.enabled = isPlay;
            }
            if (tool_default_Image)
            {
                tool_default_Image.enabled = !isPlay;
            }
            // A caller may be scaling the skeleton in itself, so its tweens are left alone unless
            // this call scales or hides it.
            if (isPlay)
            {
                toolSkeleton.gameObject.SetActive(true);
                if (isScale)
                {
                    toolSkeleton.DOKill(false);
                    toolSkeleton.DOScale(Vector3.one, 0.3f);
                }
            }
            else
            {
                toolSkeleton.DOKill(false);
                if (isScale)
                {
                    toolSkeleton.DOScale(Vector3.zero, 0.3f);
                }
                else
                {
                    toolSkeleton.localScale = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Rocks the picture to show that the tool is picked.
        /// </summary>
        public void PlayRotateAnim()
        {
            Transform t = tool_default_Image ? tool_default_Image.transform : transform;
            t.DOKill(false);
            t.localEulerAngles = new Vector3(0, 0, 10f);
            t.DOLocalRotate(new Vector3(0, 0, -10f), 0.4f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Stops PlayRotateAnim and straightens the picture.
        /// </summary>
        public void ResetAnim()
        {
            Transform t = tool_default_Image ? tool_default_Image.transform : transform;
            t.DOKill(false);
            t.localEulerAngles = Vector3.zero;
        }

        /// <summary>
        /// Subclasses put the tool's work back unless keepStatus.
        /// </summary>
        public virtual void ResetStatus()
        {
            ResetAnim();
        }

        /// <summary>
        /// Called from Start.
        /// </summary>
        public virtual void InitStatus()
        {
        }
    }
}
