/*
 * Animates this level's bottom toolbars and finishes the gem tool. firstBar holds the tool icons.
 * secondBar shows one icon strip, which is moved into m_secondContent. Enabling hooks FinishTool
 * and ShowFinishedHarley into base-class actions, and disabling unhooks them. Showing the second
 * bar hides the first. Hiding the second bar brings the first back, and when its slide-out ends it
 * runs finishToolAction and then clears the strip. BlockLayer covers the intro animations.
 */
using UnityEngine;
using System.Collections;
using NORTATRA;
using DG.Tweening;

namespace NORTATRA
{

    public class CureWingUiController : LevelUIController
    {
        public BaseTool showerTool;
        public BaseTool gemTool;

        public RectTransform gemIconsBar;

        public TalkUIController talkUI;

        protected override void OnEnable()
        {
            base.OnEnable();
            // Plain assignment replaces whatever finishToolAction held, so while enabled it holds
            // FinishTool alone; ShowOtherContentAction is added to instead.
            finishToolAction = FinishTool;
            ShowOtherContentAction += ShowFinishedHarley;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            finishToolAction -= FinishTool;
            ShowOtherContentAction -= ShowFinishedHarley;
        }

        public void UnlockDecorations()
        {
            UnlockToolIcons(gemIconsBar);
        }

        void UnlockToolIcons(Transform icons)
        {
            // Unity's object truth test skips a missing or destroyed transform.
            if (icons)
            {
                // Passing true includes icons on inactive children, so buttons inside a hidden
                // strip are unlocked too.
                var allButton = icons.GetComponentsInChildren<ToolIconButton>(true);
                foreach (var button in allButton)
                {
                    button.Unlock(false);
                }
            }
        }

        void FinishTool()
        {
            // HideBottomSecondBar calls this before ClearSecondBarContent, so child 0 is still the
            // strip that was just closed; only the gem strip finishes the gem tool.
            if (m_secondContent.GetChild(0) == gemIconsBar)
            {
                gemTool.FinishTool(true);
            }
        }
        public void DiamondToolEnable()
        {
            // Acts only when exactly five tools are finished; tools[5], the sixth entry, then
            // takes clicks and has its inner Image tinted white.
            if (toolsFinishedCount == 5)
            {
                tools[5].GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
                tools[5].transform.Find("Image").GetComponent<UnityEngine.UI.Image>().color = Color.white;
            }
        }

        public override IEnumerator ShowUI()
        {
            BlockLayer.Show("BlockLayer2");
            firstBar.gameObject.SetActive(true);
            // Each icon is first pushed 200 units below its slot; an icon at y 0 goes to -200, and
            // the loop below tweens it back to 0.
            for (int i = 0; i < firstBar.childCount; i++)
            {
                RectTransform child = firstBar.GetChild(i) as RectTransform;
                Vector2 anchor = child.anchoredPosition;
                anchor.y -= 200;
                child.anchoredPosition = anchor;
            }
            yield return new WaitForSeconds(0.4f);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/RopeSwing", 1f, 0.1f);
            // The bar itself rises to y 250 with OutBack over 0.4 s, and the coroutine waits for
            // it to finish before icons move.
            yield return firstBar.DOAnchorPosY(250, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
            for (int i = 0; i < firstBar.childCount; i++)
            {
                RectTransform child = firstBar.GetChild(i) as RectTransform;
                child.DOAnchorPosY(child.anchoredPosition.y + 200, 0.3f).SetEase(Ease.OutBack);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/button_common3", 1f, 0.3f);
                // The 0.1 s pause between icons makes them pop up one after another instead of
                // together.
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.5f);
            btnMap.DOAnchorPosY(-50, 0.2f).SetEase(Ease.OutBack);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/RopeSwing", 1f, 0.1f);
            btnStore.DOAnchorPosY(-50, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
            btnMoreGame.DOAnchorPosY(-160, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/RopeSwing", 1f, 0.5f);
            // The input block lifts here while the three button tweens, with 0.1 s and 0.2 s
            // delays, are still moving.
            BlockLayer.Remove();
        }

        public void ShowBottomFirstBar(float delay = 0.9f)
        {
            BlockLayer.Show("BlockLayer2");
            firstBar.gameObject.SetActive(true);
            // Killing running tweens first stops an unfinished hide from fighting this rise.
            firstBar.DOKill();
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/RopeSwing", 1f, 0.9f);
            firstBar.DOAnchorPosY(250, 0.8f)
                .SetDelay(delay)
                .SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    // Input stays blocked until the rise, delayed 0.9 s by default and lasting 0.8
                    // s, has completed.
                    BlockLayer.Remove();
                });
        }

        public void ShowBottomSecondBar(RectTransform bar)
        {
            ClearSecondBarContent();
            // The first bar sinks after 0.9 s, and the second bar rises after 1 s, so the swap
            // overlaps only slightly.
            HideBottomFirstBar(0.9f);
            secondBar.gameObject.SetActive(true);
            bar.gameObject.SetActive(true);
            bar.SetParent(m_secondContent);
            // SetParent keeps the world transform by default, which can change local scale;
            // resetting to one gives the strip its authored size.
            bar.transform.localScale = Vector3.one;
            // The strip starts one width to the right; an 800-wide strip sits at x 800 and slides
            // to 0 once the bar is up.
            bar.anchoredPosition = new Vector2(bar.sizeDelta.x, 0);
            // The content area is sized to the strip so the container matches exactly one strip.
            m_secondContent.sizeDelta = new Vector2(bar.sizeDelta.x, bar.sizeDelta.y);
            m_secondContent.anchoredPosition = Vector2.zero;
            secondBar.DOKill();
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/RopeSwing", 1f, 2f);
            secondBar.DOAnchorPosY(250, 0.7f)
                .SetDelay(1f)
                .SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    bar.DOKill();
                    bar.DOAnchorPosX(0, 0.75f).SetEase(Ease.InOutSine);
                });
        }
        public void HideBottomFirstBar(float delay = 0.9f)
        {
            firstBar.DOKill();
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/RopeSwing", 1f, 1f);
            // Slides to y -110 with InBack, and deactivates only after the tween completes so the
            // motion stays visible.
            firstBar.DOAnchorPosY(-110, 0.8f)
                .SetDelay(delay)
                .SetEase(Ease.InBack)
                .OnComplete(() =>
                {
                    firstBar.gameObject.SetActive(false);
                });
        }
        public void HideBottomSecondBar()
        {
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/RopeSwing", 1f, 0.3f);
            secondBar.DOKill();
            secondBar.DOAnchorPosY(-120, 0.4f)
                .SetDelay(0.4f)
                .SetEase(Ease.InBack)
                .OnComplete(() =>
                {
                    // The order matters: finishToolAction inspects the strip still in
                    // m_secondContent, and only afterwards is the content cleared.
                    secondBar.gameObject.SetActive(false);

                    if (finishToolAction != null)
                    {
                        finishToolAction();
                    }
                    ClearSecondBarContent();
                });
            // Called at once, but the default 0.9 s delay lets the second bar, 0.4 s delay plus
            // 0.4 s travel, finish sinking before the first bar rises.
            ShowBottomFirstBar();
        }

        void ShowFinishedHarley()
        {
            // Swaps View2 for the finished character, then asks the base class to end the level
            // after 2.
            CureWingManager.Instance.pageViewController.harleyFinish.gameObject.SetActive(true);
            CureWingManager.Instance.pageViewController.transform.Find("View2").gameObject.SetActive(false);
            DelayLevelDone(2);
        }
    }
}
