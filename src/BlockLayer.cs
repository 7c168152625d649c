/*
 * Keeps a static stack of live input-blocking layers: each instance registers in Awake and
 * unregisters in OnDestroy, Show instantiates a prefab from Resources, and Remove pops and
 * destroys the newest one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NORTATRA
{
    public class BlockLayer : MonoBehaviour
    {
        private static List<BlockLayer> blocks = new List<BlockLayer>();

        void Awake()
        {
            blocks.Add(this);
        }

        void OnDestroy()
        {
            blocks.Remove(this);
        }

        public static void Show(string name = "BlockLayer2")
        {
            Instantiate(Resources.Load<BlockLayer>(FileUtil.pathPrex + name));
        }

        public static void Remove(float delay = 0f)
        {
            if (blocks.Count > 0)
            {
                BlockLayer block = blocks[blocks.Count - 1];
                blocks.RemoveAt(blocks.Count - 1);
                // The block is popped before it is destroyed, so a later Remove can't pick it
                // again during the delay; a delay of 0 destroys it immediately.
                if (delay > 0)
                {
                    Destroy(block.gameObject, delay);
                }
                else
                {
                    DestroyImmediate(block.gameObject);
                }
            }
        }
    }
}
