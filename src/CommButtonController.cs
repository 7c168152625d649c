/*
 * Button handlers that switch scenes through Loading or open the store popup, which scales out
 * from this button's transform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    public class CommButtonController : MonoBehaviour
    {
        public void OnClickHomeBtn()
        {
            Loading.Create("HomeScene", 1f);
        }
        //快捷入口
        public void OnClickMapBtn()
        {
            Loading.Create("MapScene", 1f);
        }
        //商城
        public void OnClickStroe()
        {
            BasePopUp.Show<IapPopUp>(FileUtil.pathPrex + "IapPopUp", transform);
        }
    }
}
