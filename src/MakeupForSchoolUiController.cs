/*
 * Unlocks later tools as earlier ones finish, and swaps the character for its happy pose when the
 * level ends. Each enable method acts only when toolsFinishedCount equals its exact value. It then
 * whitens the matching progress circle and tool icon and lets that tool receive pointer input
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class MakeupForSchoolUiController : LevelUIController
    {
        public TalkUIController talkUI;
        protected override void OnEnable()
        {
            // Subscribing on enable and unsubscribing on disable keeps LevelFinish attached only
            // once, and only while this object is active.
            base.OnEnable();
            finishLevelAction += LevelFinish;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            finishLevelAction -= LevelFinish;
        }
        public BaseTool cleanserTool;
        public BaseTool showerTool;
        public BaseTool towelTool;

        public void MakeupToolEnable() 
        {
            // At five finished tools, circle 3 and tool 5 are unlocked. Any other count does
            // nothing, so a call made after the count has passed 5 no longer unlocks the tool.
            if (toolsFinishedCount == 5)
            {
                GameObject firstBar = GameObject.Find("Canvas/Left_Anchor/FirstBar/Circle");
                // Circles are indexed in GetComponentsInChildren order under the Circle object.
                Image[] circles = firstBar.GetComponentsInChildren<Image>();
                circles[3].color = Color.white;
                tools[5].transform.Find("Image").GetComponent<Image>().color = Color.white;
                tools[5].GetComponent<Image>().raycastTarget = true;
            }
        }

        public void ClothesToolEnable()
        {
            // At six finished tools, circle 4 and tool 6 are unlocked.
            if (toolsFinishedCount == 6)
            {
                GameObject firstBar = GameObject.Find("Canvas/Left_Anchor/FirstBar/Circle");
                Image[] circles = firstBar.GetComponentsInChildren<Image>();
                circles[4].color = Color.white;
                tools[6].transform.Find("Image").GetComponent<Image>().color = Color.white;
                tools[6].GetComponent<Image>().raycastTarget = true;
            }
        }

        public void CleanserToolEnable() 
        {
            // At two finished tools, circle 2 and tool 2 are unlocked.
            if (toolsFinishedCount == 2)
            {
                GameObject firstBar = GameObject.Find("Canvas/Left_Anchor/FirstBar/Circle");
                Image[] circles = firstBar.GetComponentsInChildren<Image>();
                circles[2].color = Color.white;
                tools[2].transform.Find("Image").GetComponent<Image>().color = Color.white;
                tools[2].GetComponent<Image>().raycastTarget = true;
            }
        }

        /// <summary>
        /// Shows the happy skeleton in place of the animated character.
        /// </summary>
        void LevelFinish() 
        {
            MakeupForSchoolManager.Instance.pageViewController.harleyHappy.gameObject.SetActive(true);
            MakeupForSchoolManager.Instance.pageViewController.harley.gameObject.SetActive(false);
        }
    }
}
