/*
 * After a half-second delay, shows the three map buttons. It hooks the home button to load
 * HomeScene and the store button to open IapPopUp anchored on the store button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    public class MapUIController : MonoBehaviour
    {
        public UIEffect btnMoreGame;
        public UIEffect btnHome;
        public UIEffect btnStore;

        public IEnumerator ShowUI()
        {

            // The map starts ShowUI alongside the node animation, so this delay lets the nodes
            // begin appearing first.
            yield return new WaitForSeconds(0.5f);

            btnMoreGame.show();
            btnHome.show();
            btnStore.show();

            EventTriggerListener.Get(btnHome.gameObject).OnClick += OnHomeBtnClick;
            EventTriggerListener.Get(btnStore.gameObject).OnClick += OnStoreClick;
        }

        void OnHomeBtnClick(GameObject go, PointerEventData eventData)
        {
            Loading.Create("HomeScene", 1);
        }

        void OnStoreClick(GameObject go, PointerEventData eventData)
        {
            BasePopUp.Show<IapPopUp>(FileUtil.pathPrex + "IapPopUp", btnStore.transform);
        }
    }
}
