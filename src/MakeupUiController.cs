/*
 * Runs the makeup level's tool UI. While enabled, it handles finishing the current tool. It
 * unlocks all tool icons on request and opens the fifth tool once four tools are done.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class MakeupUiController : LevelUIController
    {
        public TalkUIController talkUI;

        public RectTransform hairIconsBar;
        public RectTransform eyeshadowIconsBar;
        public RectTransform eyelashIconsBar;
        public RectTransform lipstickIconsBar;

        public BaseTool combTool;
        public BaseTool eyeshadowTool;
        public BaseTool eyelashTool;
        public BaseTool lipstickTool;

        protected override void OnEnable()
        {
            base.OnEnable();
            finishToolAction = FinishTool;
        }

		protected override void OnDisable()
        {
            base.OnDisable();
            finishToolAction -= FinishTool;
        }

        public void UnlockDecorations()
        {
            UnlockToolIcons(hairIconsBar);
            UnlockToolIcons(eyeshadowIconsBar);
            UnlockToolIcons(eyelashIconsBar);
            UnlockToolIcons(lipstickIconsBar);
        }

        void UnlockToolIcons(Transform icons)
        {
            if (icons)
            {
				ToolIconButton[] iconsToUnlock = icons.GetComponentsInChildren<ToolIconButton>(true);

                foreach (ToolIconButton item in iconsToUnlock)
                {
                    item.Unlock(false);
                }
            }
        }

        void FinishTool()
        {
            // The icon bar that is the first child of m_secondContent selects the tool to finish;
            // with no match, nothing is finished.
            if (m_secondContent.GetChild(0) == hairIconsBar)
            {
                combTool.FinishTool(true);
            }
            else if (m_secondContent.GetChild(0) == eyeshadowIconsBar)
            {
                eyeshadowTool.FinishTool(true);
            }
            else if (m_secondContent.GetChild(0) == eyelashIconsBar)
            {
                eyelashTool.FinishTool(true);
            }
            else if (m_secondContent.GetChild(0) == lipstickIconsBar)
            {
                lipstickTool.FinishTool(true);
            }

        }

        public void ClothesToolEnable()
        {
            // The fifth slot opens only at exactly four finished tools: its circle image and icon
            // turn white and its Image becomes a raycast target, so it can be clicked. This needs
            // at least five Images under Canvas/Left_Anchor/FirstBar/Circle and five entries in
            // tools.
            if (toolsFinishedCount == 4)
            {
                Image[] images = GameObject.Find("Canvas/Left_Anchor/FirstBar/Circle").GetComponentsInChildren<Image>();

                images[4].color = Color.white;

                tools[4].transform.Find("Image").GetComponent<Image>().color = Color.white;

                tools[4].GetComponent<Image>().raycastTarget = true;
            }
        }
    }
}
