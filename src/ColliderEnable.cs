using NORTATRA;
using UnityEngine;

namespace NORTATRA {
    /// <summary>
    /// Holds target colliders that start switched off. Callers turn the single collider and the
    /// array on or off together with SetColliderEnable.
    /// </summary>
    public class ColliderEnable : MonoBehaviour
    {
        /// <summary>
        /// collider
        /// </summary>
        public Collider2D collider;
        public Collider2D[] colliders;
        // Use this for initialization
        void Start()
        {
            // Either field may be left unassigned. Whatever is set is disabled here, so targets
            // stay inactive until something enables them.
            if (collider != null)
            {
                collider.enabled = false;
            }
            if(colliders!=null)
            {
                foreach(var curCollider in colliders)
                    curCollider.enabled = false;
            }
        }
        /// <summary>
        /// Turns the colliders on or off.
        /// </summary>
        /// <param name="enable">If set to <c>true</c> the colliders are on.</param>
        public  void SetColliderEnable(bool enable)
        {
            if (collider != null)
            {
                collider.enabled = enable;
            }
            if (colliders != null)
            {
                foreach (var curCollider in colliders)
                    curCollider.enabled = enable;
            }
        }
    }
}
