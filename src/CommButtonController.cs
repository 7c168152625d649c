using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    /// <summary>
    /// Public parameterless methods, so they can be bound to Button onClick events.
    /// </summary>
    public class CommButtonController : MonoBehaviour
    {
        public void OnClickHomeBtn()
        {
        }
        //快捷入口
        public void OnClickMapBtn()
        {
        }
        //商城
        public void OnClickStroe()
        {
        }
    }
}
