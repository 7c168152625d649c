using UnityEngine;
using System;

namespace NORTATRA
{
    public class ParticleManager : MonoBehaviour
    {
        /// <summary>
        /// Loads the prefab from Resources on every call. The caller owns the returned instance.
        /// </summary>
        public static ParticleSystem ParticlePlay(string url, Transform parent, Vector3 position)
        {
            ParticleSystem sj = UnityEngine.Object.Instantiate(Resources.Load<ParticleSystem>(url));
            sj.transform.parent = parent;
            // Set after parenting, so position stays in world space.
            sj.transform.position = position;
            return sj;
        }
    }
}
