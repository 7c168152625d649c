/*
 * Controls the Spine character on a page: it hides or shows named skeleton slots, and it plays a
 * random one-shot expression that falls back to a looping "cute" animation.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class PageViewController : MonoBehaviour
    {

        string[] animationName = new [] {
             "buttefly","expect","look up","surprise","unhappy"
            };

        private int m_preId = 0;
        /// <summary>
        /// Slot names that the skeleton does not have are skipped without error.
        /// </summary>
        protected void ShowSlot(SkeletonAnimation skeletonAnimation, string[] slotNames, bool visible)
        {
            foreach (var slot in slotNames) {
                Spine.Slot faceSlot = skeletonAnimation.skeleton.FindSlot(slot);
                if (faceSlot != null) {
                    faceSlot.Visible = visible;
                }
            }
        }

        public void ChangeAnimation(SkeletonAnimation skeletonAnimation)
        {
            // Draws from 0 to 4 until the result differs from the last pick, so an expression
            // never plays twice in a row. Because m_preId starts at 0, the first call never picks
            // "buttefly".
            while (true)
            {
                var r = new System.Random();
                var animationIdx = r.Next(0, animationName.Length);

                if (m_preId != animationIdx)
                {
                    m_preId = animationIdx;
                    break;
                }
            }

            skeletonAnimation.state.SetAnimation(0, animationName[m_preId], false);
            // Attached to the entry just set on track 0, so once the one-shot animation finishes,
            // track 0 loops "cute".
            skeletonAnimation.state.GetCurrent(0).Complete += (tranck) =>
            {
                skeletonAnimation.state.SetAnimation(0, "cute", true);
            };
        }
    }

}
