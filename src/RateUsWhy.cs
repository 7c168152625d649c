/*
 * Popup with a why button that opens the RateUS popup and an ok button that calls the rating
 * plugin and saves the rated state; either way this popup destroys itself after 0.3 s.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace NORTATRA
{
    public class RateUsWhy : BasePopUp
    {
        protected override void OnStart()
        {
            //why 游戏优秀
            EventTriggerListener.Get(transform.Find("content/btn_why").gameObject).OnClick += (go, eventData) =>
            {
                OnClickWhy();
            };
            //评价
            EventTriggerListener.Get(transform.Find("content/btn_ok").gameObject).OnClick += (go, eventData) =>
            {

                OnClickOk();
            };
        }
        //why 游戏优秀
        public void OnClickWhy()
        {
            clickAction(0);
        }
        //去评分
        public void OnClickOk()
        {
            clickAction(1);
            //保存用户评价状态
            UnlockManager.instance.SaveRateused();
        }
        //0:why  1:评价
        void clickAction(int actionType)
        {
            if (actionType == 0)
            {
                // Calls the static BasePopUp.Show with no scaleCenter, so RateUS scales in place.
                Show<RateUS>(FileUtil.pathPrex + "Rateus");
            }
            if (actionType == 1)
            {
               
                PluginManager.Instance.RateUs();
            }
            close();
        }
        void close()
        {
            // Bypasses BasePopUp.Close, so there is no outro animation, no BlockLayer and no
            // onCloseEvent.
            Destroy(gameObject, 0.3f);
        }
    }
}
