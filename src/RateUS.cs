/*
 * Rating popup: OnStart wires the cancel and ok buttons by child path, and either choice closes
 * the popup after 0.5 s, with the ok path first calling the rating plugin and saving the rated
 * state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    public class RateUS : BasePopUp
    {
        bool m_clickEnable = true;

        /// <summary>
        /// Replaces the base OnStart, so onStartEvent is not invoked for this popup.
        /// </summary>
        protected override void OnStart()
        {
            //取消
            EventTriggerListener.Get(transform.Find("content/btn_cancel").gameObject).OnClick += (go, eventData) =>
            {
                OnClickCancel();
            };
            //评价
            EventTriggerListener.Get(transform.Find("content/btn_ok").gameObject).OnClick += (go, eventData) =>
            {
               
                OnClickOk();
            };
        }
        //取消
        public void OnClickCancel()
        {
            clickAction(0);
        }
        //去评分
        public void OnClickOk()
        {
            clickAction(1);
        }

        void clickAction(int actionType)
        {
            // One-shot: later clicks are ignored even before the close finishes.
            if (!m_clickEnable)
                return;
            m_clickEnable = false;//防止重复点击

            if (actionType == 1)
            {
              
                PluginManager.Instance.RateUs();
                //保存用户评价状态
                UnlockManager.instance.SaveRateused();
            }
            CloseDelay(0.5f);
        }
    }
}
