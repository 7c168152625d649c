/*
 * Creates a particle system from a Resources path, puts it under a parent and places it at a world
 * position.
 */
using UnityEngine;
using System;

namespace NORTATRA
{
    public class ParticleManager : MonoBehaviour
    {
        public static ParticleSystem ParticlePlay(string url, Transform parent, Vector3 position)
        {
            ParticleSystem particle = UnityEngine.Object.Instantiate(Resources.Load<ParticleSystem>(url));
            // Assigning parent keeps the world transform, so the next line sets the final world
            // position and not a local offset.
            particle.transform.parent = parent;
            particle.transform.position = position;
            return particle;
        }
    }
}
