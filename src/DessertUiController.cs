/*
 * Drives the dessert level's tool UI on top of LevelUIController. While enabled, it hooks its own
 * finish and end-of-content handlers. It unlocks every tool icon on request and finishes the tool
 * whose icon bar is currently shown. At the end it turns the finished dessert into the story scene
 * by moving the cake into the first view and sliding the two views.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace NORTATRA
{
    public class DessertUiController : LevelUIController
    {
        public TalkUIController talkUI;

        public RectTransform cupIconsBar;
        public RectTransform cakeIconsBar;
        public RectTransform creamIconsBar;
        public RectTransform decorationIconsBar;
        public RectTransform spoonIconsBar;

        public BaseTool cupTool;
        public BaseTool cakeTool;
        public BaseTool creamTool;
        public BaseTool decorationTool;
        public BaseTool spoonTool;

        bool m_isShowIconsBar;

        protected override void OnEnable()
        {
            base.OnEnable();
            // finishToolAction is replaced with =, while ShowEndStory is added with += and removed
            // again in OnDisable, so re-enabling does not subscribe it twice.
            finishToolAction = FinishTool;
            ShowOtherContentAction += ShowEndStory;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            finishToolAction -= FinishTool;
            ShowOtherContentAction -= ShowEndStory;
        }

        public void UnlockDecorations()
        {
            UnlockToolIcons(cupIconsBar);
            UnlockToolIcons(cakeIconsBar);
            UnlockToolIcons(creamIconsBar);
            UnlockToolIcons(decorationIconsBar);
            UnlockToolIcons(spoonIconsBar);
        }

        void UnlockToolIcons(Transform icons)
        {
            if (icons)
            {
                // Passing true includes inactive children, so icons on bars that are hidden at the
                // moment are unlocked too. A missing bar is skipped by the check above.
                ToolIconButton[] iconsToUnlock = icons.GetComponentsInChildren<ToolIconButton>(true);

                foreach (ToolIconButton item in iconsToUnlock)
                {
                    item.Unlock(false);
                }
            }
        }


        void FinishTool()
        {
            // The first child of m_secondContent tells which icon bar is on screen, and so which
            // tool to finish. Only the spoon branch adds a spoken line.
            if (m_secondContent.GetChild(0) == cupIconsBar)
            {
                cupTool.FinishTool(true);

            }
            else if (m_secondContent.GetChild(0) == cakeIconsBar)
            {
                cakeTool.FinishTool(true);

            }
            else if (m_secondContent.GetChild(0) == decorationIconsBar)
            {
                decorationTool.FinishTool(true);

            }
            else if (m_secondContent.GetChild(0) == spoonIconsBar)
            {
                spoonTool.FinishTool(true);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level7/perfect", 1, 0, true);

            }
            else if (m_secondContent.GetChild(0) == creamIconsBar)
            {
                creamTool.FinishTool(true);
            }
        }

        void ShowEndStory()
        {
            HideBtn();

            firstBar.gameObject.SetActive(false);

            Transform view1 = DessertManager.Instance.pageViewController.transform.Find("View1");

            // The cake is cloned from View2 before the original is hidden, so the clone is created
            // active. It is shrunk to 0.4 and placed just below the centre of View1.
            Transform oldCake = DessertManager.Instance.pageViewController.transform.Find("View2/Layer/Cake");
            Transform cake = GameObject.Instantiate(oldCake);
            cake.SetParent(view1);
            cake.localScale = Vector3.one * 0.4f;
            cake.localPosition = new Vector3(0, -0.5f, 0);
            oldCake.gameObject.SetActive(false);

            view1.gameObject.SetActive(true);

            DessertManager.Instance.pageViewController.transform.Find("View2").DOLocalMoveX(7.62f, 1.5f);
            view1.DOLocalMoveX(0, 1.5f).OnComplete(() =>
            {
                DessertManager.Instance.pageViewController.transform.Find("View2").gameObject.SetActive(false);
                StartCoroutine(DessertManager.Instance.ShowEndStory(0));
            });

        }
    }
}
