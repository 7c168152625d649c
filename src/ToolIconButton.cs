using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace NORTATRA
{
    /// <summary>
    /// A choice icon in a level's second bar (a chain, a colour, a cup...). A tap on an unlocked
    /// icon raises onClick, to which the scene binds the choice (e.g. the controller's ChangeCup(3)).
    /// A locked icon shows its "Lock" child, its Toggle (if any) is not interactable, and a tap opens
    /// the mini shop, whose video unlocks it for 24 hours. The lock state comes from
    /// UnlockManager.GetSideIconUnlockStatus.
    /// </summary>
    public class ToolIconButton : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// How a locked icon can be unlocked besides a purchase: None is never locked, Video by a
        /// rewarded video (24 hours), IAP by a purchase only.
        /// </summary>
        public enum LockType
        {
            None,
            Video,
            IAP,
        }

        public LockType lockType = LockType.None;

        /// <summary>
        /// Which purchase unlocks the icon, and the mini shop's kind (Full_Decora: all content).
        /// </summary>
        public IapPopUp.IapShopType iapShopType = IapPopUp.IapShopType.Full_Decora;

        /// <summary>
        /// Key of the icon's video unlock in PlayerPrefs.
        /// </summary>
        public string id;

        /// <summary>
        /// The choice, raised by a tap on the unlocked icon.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();

        private bool m_isLocked = false;

        void Start()
        {
            m_isLocked = lockType != LockType.None && !UnlockManager.instance.GetSideIconUnlockStatus(this);
            Toggle toggle = GetComponent<Toggle>();
            if (toggle && m_isLocked)
            {
                toggle.interactable = false;
            }
            Transform lockMark = transform.Find("Lock");
            if (lockMark)
            {
                lockMark.gameObject.SetActive(m_isLocked);
            }
        }

        /// <summary>
        /// Unlocks a locked icon (a purchase or a video): the lock mark goes, shrinking away with the
        /// unlock sound when showEffect is set. An unlocked icon is left as it is.
        /// </summary>
        public void Unlock(bool showEffect = true)
        {
            if (!m_isLocked)
            {
                return;
            }
            m_isLocked = false;
            Toggle toggle = GetComponent<Toggle>();
            if (toggle)
            {
                toggle.interactable = true;
            }
            BaseTool.HideLockMark(transform, showEffect);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!enabled)
            {
                return;
            }
            if (m_isLocked)
            {
                BaseTool.ShowMiniShop(transform, iapShopType, lockType == LockType.Video ? id : null, OnVideoUnlocked);
                return;
            }
            onClick.Invoke();
        }

        void OnVideoUnlocked()
        {
            UnlockManager.instance.SaveSideIconUnlock(this);
            Unlock(true);
        }
    }
}
