/*
 * Level UI for the necklace level. It holds the three icon bars, their tools and the towel tool.
 * While enabled, it points the inherited finishToolAction at FinishTool. FinishTool chooses which
 * tool to finish by checking which bar is currently the first child of m_secondContent, and
 * finishes nothing if none matches. UnlockDecorations unlocks every icon button in each bar,
 * including inactive ones.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace NORTATRA
{
    public class NecklaceUiController : LevelUIController
    {
        public TalkUIController talkUI;

        public RectTransform chainIconsBar;
        public RectTransform shapeIconsBar;
        public RectTransform gemIconsBar;

        public BaseTool chainTool;
        public BaseTool shapeTool;
        public BaseTool gemTool;

        public BaseTool towelTool;

        private bool m_isShowIconsBar = false;

        protected override void OnEnable()
        {
            base.OnEnable();
            // Assigning with = replaces any handler already in finishToolAction rather than adding
            // to it.
            finishToolAction = FinishTool;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            finishToolAction -= FinishTool;
        }

        public void UnlockDecorations()
        {

            UnlockToolIcons(chainIconsBar);
            UnlockToolIcons(shapeIconsBar);
            UnlockToolIcons(gemIconsBar);
        }

        void UnlockToolIcons(Transform icons)
        {
            // A bar that is unassigned is skipped, so a level without one of the bars still
            // unlocks the others.
            if (icons)
            {
                foreach (ToolIconButton tibtn in icons.GetComponentsInChildren<ToolIconButton>(true))
                {
                    tibtn.Unlock(false);
                }
            }
        }

        void FinishTool()
        {
            if (m_secondContent.GetChild(0) == chainIconsBar)
            {
                chainTool.FinishTool(true);
            }
            else if (m_secondContent.GetChild(0) == shapeIconsBar)
            {
                shapeTool.FinishTool(true);
            }
            else if (m_secondContent.GetChild(0) == gemIconsBar)
            {
                gemTool.FinishTool(true);
            }
        }

        public void ClothesToolEnable()
        {
            // This runs only when exactly six tools are finished. It lights the sixth circle
            // icon and makes tools[6] clickable.
            if (toolsFinishedCount == 6)
            {
                // GetComponentsInChildren also returns an Image on the Circle object itself,
                // placed first. The meaning of index 5 therefore depends on whether Circle has its
                // own Image.
                Image[] icon = GameObject.Find("Canvas/Left_Anchor/FirstBar/Circle").GetComponentsInChildren<Image>();
                icon[5].color = Color.white;
                tools[6].GetComponent<Image>().raycastTarget = true;
                tools[6].transform.GetChild(0).GetComponent<Image>().color = Color.white;
            }
        }
    }
}
