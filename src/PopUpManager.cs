/*
 * Lazily created plain C# singleton that tracks popup transforms in a list and raises OnAdded and
 * OnRemoved when entries change.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NORTATRA
{
    public class PopUpManager
    {
        private static PopUpManager m_instance = null;

        public event System.Action<Transform> OnRemoved;

        public event System.Action<Transform> OnAdded;

        private List<Transform> viewList = new List<Transform>();

        private PopUpManager()
        {

        }

        public static PopUpManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new PopUpManager();
                }
                return m_instance;
            }
        }

        public void removeAll()
        {
            // Clears the list without raising OnRemoved.
            viewList.Clear();
        }

        public void removeView(Transform view)
        {
            // Removes only the first matching entry and fires OnRemoved only when one was found;
            // the break ends the loop right after the list is changed.
            foreach (Transform v in viewList)
            {
                if (v == view)
                {
                    viewList.Remove(view);
                    if (OnRemoved != null)
                    {
                        OnRemoved(view);
                    }
                    break;
                }
            }
        }

        public void addView(Transform view)
        {
            // Duplicates are allowed, and each one needs its own removeView.
            viewList.Add(view);
            if (OnAdded != null)
            {
                OnAdded(view);
            }
        }

        public int getViewCount()
        {
            return viewList.Count;
        }
    }
}
