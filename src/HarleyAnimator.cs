/*
 * Restarts this object's Animator at the Lv7_standby state when PlayStandby is called.
 */
using UnityEngine;

namespace NORTATRA
{
    public class HarleyAnimator : MonoBehaviour
    {
        void PlayStandby()
        {
            transform.GetComponent<Animator>().Play("Lv7_standby");
        }
    }
}
