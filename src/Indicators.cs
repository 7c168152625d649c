/*
 * Scene singleton that spawns pointing-arrow ToolTips as its children and removes them by name or
 * all at once; Instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

namespace NORTATRA
{
    public class Indicators : MonoBehaviour
    {

        public ToolTips tipsPrefab;

        public static Indicators Instance;
        void Awake()
        {
            Instance = this;
        }
        void OnDestroy()
        {
            Instance = null;
        }

        //生成指示箭头
        public void showIndicator(Vector3 pos, string name, ToolTips.Direction dire = ToolTips.Direction.FACE_DEFAULT, ToolTips prefab = null)
        {
            // A prefab passed in wins over tipsPrefab; with neither, nothing is spawned.
            ToolTips tipsP = null;
            if (prefab != null)
            {
                tipsP = prefab;
            }
            else if (tipsPrefab != null)
            {
                tipsP = tipsPrefab;
            }

            if (tipsP == null)
                return;

            ToolTips tips = Instantiate(tipsP);
            // Passing false keeps the prefab's local transform under this parent; ToolTips then
            // sets the world position itself.
            tips.transform.SetParent(transform, false);
            // FACE_DEFAULT lets ToolTips pick the direction from the side of the screen centre
            // that pos lies on.
            if(dire == ToolTips.Direction.FACE_DEFAULT)
            {
                tips.showIndicator(pos, name);
            }
            else
            {
                tips.showIndicator(pos, dire, name);
            }
        }

        //删除指示箭头
        public void removeIndicators()
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same while
            // looping.
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject childGO = transform.GetChild(i).gameObject;
                Destroy(childGO);
            }
        }

        public void removeIndicator(string indicatorName)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject childGO = transform.GetChild(i).gameObject;
                // Names are set by ToolTips.showIndicator; only the first match is removed.
                if (childGO.name.Equals(indicatorName))
                {
                    Destroy(childGO);
                    break;
                }
            }
        }
    }
}
