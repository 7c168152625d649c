/*
 * Runs the level map scene. After loading, it starts the UI and map animations together and may
 * show the rating popup.
 */
using UnityEngine;

namespace NORTATRA
{
    public class MapPageManager : GamePageManager
    {
        public static MapPageManager Instance = null;
        public static int lvInCount;

        public MapPageViewController viewController;
        public MapUIController uiController;

        private void Awake()
        {
            Instance = this;
        }

        protected override void Init()
        {
            viewController.Init();
        }

        protected override void OnLoadingRemoved()
        {
            StartCoroutine(uiController.ShowUI());
            StartCoroutine(viewController.ShowAnim());

            // Popup RateUsWhy
            if (lvInCount > 0 && lvInCount % 3 == 0 && !UnlockManager.instance.GetRateused())
            {
                // Level scenes such as level 7 increment lvInCount, so the popup appears at counts
                // 3, 6, 9 and so on, unless a rating has been recorded.
                BasePopUp.Show<RateUsWhy>(FileUtil.pathPrex + "RateUsWhy");
            }
        }

    }
}
