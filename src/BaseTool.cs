using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace NORTATRA
{
    /// <summary>
    /// Base of every tool in a level's tool bar. The tool sits on a GameObject with a UGUIDrag,
    /// whose drag events arrive here as OnDragToolBegin, OnDragTool, OnDragToolEnd and
    /// OnDragToolTweenOver (after the tool is back home). The base plays the tool's sounds and
    /// raises m_OnToolStart, m_OnToolDrag and m_OnToolEnd for them; a tap calls OnClickTool.
    /// A tool may be locked (lockType): then it can't be dragged, shows its "Lock" child, and a
    /// tap opens the mini shop, whose video unlocks it for 24 hours. FinishTool reports the tool
    /// done to the level ("event_tool_done" with the GameObject's name) and raises onToolFinish.
    /// </summary>
    public class BaseTool : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// How a locked tool can be unlocked besides a purchase: None is never locked, Video by a
        /// rewarded video (24 hours), IAP by a purchase only.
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
        /// The tool's picture; the child "Image" (else this object's Image) when left empty.
        /// </summary>
        [Header("Tool")]
        public Image tool_default_Image;

        /// <summary>
        /// The tool's animated form (with an Animator), shown by changeToolAnim while it works.
        /// </summary>
        public Transform toolSkeleton;

        /// <summary>
        /// When set, ResetStatus keeps what the tool has done.
        /// </summary>
        public bool keepStatus = false;

        /// <summary>
        /// Sound at each drag start (the clip, else the path).
        /// </summary>
        [Header("Sound")]
        public AudioClip startDragSound;
        public string startDragSoundPath;
        /// <summary>
        /// Looping sound while the tool is dragged.
        /// </summary>
        public AudioClip dragingToolSound;
        public string dragingToolSoundPath;
        public AudioClip endDragSound;
        public string endDragSoundPath;
        /// <summary>
        /// Voice line at each drag start; scripts clear it once the tool's work is done.
        /// </summary>
        public string startDragVoicePath;

        // Id of the looping drag sound while it plays.
        protected string m_dragingToolSoundId;

        /// <summary>
        /// The tool picked by a tap (scribble tools); one at a time.
        /// </summary>
        public static BaseTool currentTool;

        /// <summary>
        /// The tool's sprite at start, to put back after a script swapped it.
        /// </summary>
        [HideInInspector]
        public Sprite cacheDefaultSprite;

        /// <summary>
        /// Raised at each drag start, drag step and drag end (subclasses also raise them for their
        /// own ways of working). Plain delegates, never null.
        /// </summary>
        public UnityAction m_OnToolStart = delegate { };
        public UnityAction m_OnToolDrag = delegate { };
        public UnityAction m_OnToolEnd = delegate { };

        /// <summary>
        /// Raised by FinishTool, after the level has counted the tool done.
        /// </summary>
        public UnityEvent onToolFinish = new UnityEvent();

        protected UGUIDrag m_drag;

        private bool m_isLocked = false;

        /// <summary>
        /// The drag component on this GameObject.
        /// </summary>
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
        /// Unlocks a locked tool (a purchase or a video): dragging comes back and the lock mark goes,
        /// shrinking away with the unlock sound when showEffect is set. An unlocked tool is left as
        /// it is.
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
        /// Hides the "Lock" child of a tool or icon: shrinking away with the unlock sound when
        /// showEffect is set, else at once.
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
        /// The mini shop of a locked tool or icon at owner; its video button (videoId, null for
        /// none) calls onVideoUnlocked.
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

        /// <summary>
        /// Drag start: start sound, voice line, looping drag sound, then m_OnToolStart.
        /// </summary>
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

        /// <summary>
        /// A drag step (the tool has moved): m_OnToolDrag.
        /// </summary>
        protected virtual void OnDragTool(UGUIDrag drag, PointerEventData eventData)
        {
            m_OnToolDrag.Invoke();
        }

        /// <summary>
        /// Drag end (eventData is null when a script ended the drag): the looping sound stops, the
        /// end sound plays, then m_OnToolEnd.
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
        /// Switches dragging off (the tool stops following the pointer; scripts then move it) or on.
        /// The tool's next return home switches it on again.
        /// </summary>
        public void SetDragEnable(bool enable)
        {
            if (m_drag)
            {
                m_drag.SetDragEnable(enable);
            }
        }

        /// <summary>
        /// The tool's work is done: the level counts it ("event_tool_done" with this GameObject's
        /// name; a name already counted is ignored there), then onToolFinish is raised. With
        /// showDone the tool's "Done" child pops in with a tick sound.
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
        /// Switches the tool's animation (toolSkeleton) on or off. On: the tool picture is hidden and
        /// the skeleton's Animator runs; with isScale the skeleton scales in over 0.3 s. Off: the
        /// Animator stops, the skeleton is hidden (scaled to zero, over 0.3 s with isScale) and the
        /// picture comes back.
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
        /// Rocks the tool picture to show that the tool is picked.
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
        /// Puts the tool's work back (subclasses; keepStatus keeps it). The base stops the rocking.
        /// </summary>
        public virtual void ResetStatus()
        {
            ResetAnim();
        }

        /// <summary>
        /// Sets the tool's starting state; called from Start.
        /// </summary>
        public virtual void InitStatus()
        {
        }
    }
}
