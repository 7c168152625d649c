/*
 * Keeps one persistent GameData object across scene loads, holding the chosen hair, eyelash,
 * eyeshadow and lipstick indices (hair starts at 0, the others at 1) for other scenes to read
 * through Instance.
 */
using UnityEngine;

namespace NORTATRA
{
    public class GameData : MonoBehaviour
    {
        public static GameData Instance;
        [HideInInspector]
        public int hairIndex = 0;
        [HideInInspector]
        public int eyelashIndex = 1;
        [HideInInspector]
        public int eyeshadowIndex = 1;
        [HideInInspector]
        public int lipstickIndex = 1;


        void Awake()
        {
            // The first GameData to wake claims Instance and survives scene changes; any later
            // copy, such as one in a reloaded scene, destroys its own GameObject, so values set on
            // the first copy are kept.
            if (Instance == null)
            {
                DontDestroyOnLoad(gameObject);
                Instance = this;
            }
            else if (Instance != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
