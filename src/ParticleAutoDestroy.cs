/*
 * Destroys its GameObject on the first frame when every ParticleSystem under it has stopped.
 */
using UnityEngine;

namespace NORTATRA
{
    public class ParticleAutoDestroy : MonoBehaviour
    {

        ParticleSystem[] particleSystems = null;

        void Start()
        {
            // Gathered once, so particle systems added to the hierarchy later are not checked.
            particleSystems = GetComponentsInChildren<ParticleSystem>();
        }

        void Update()
        {
            bool allStoped = true;
            foreach (ParticleSystem particle in particleSystems)
            {
                if (!particle.isStopped)
                {
                    allStoped = false;
                }
            }
            // An empty array leaves allStoped true, so an object with no particle systems is
            // destroyed on its first Update.
            if (allStoped)
            {
                GameObject.Destroy(this.gameObject);
            }

        }
    }
}
