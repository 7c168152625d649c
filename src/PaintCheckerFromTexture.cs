/*
 * Builds a paint-completion checker from the painter on the same object, passing its source
 * texture, pen texture, brush scale and 10 to PaintCompleteChecker.SetDataByTexture.
 */
using UnityEngine;
using NORTATRA;

namespace NORTATRA
{
    public class PaintCheckerFromTexture : MonoBehaviour
    {

        RenderTexturePainter painter;
        PaintCompleteChecker checker;

        void Start()
        {
            painter = GetComponent<RenderTexturePainter>();
            checker = GetComponent<PaintCompleteChecker>();
        }

        void Update()
        {

        }

        /// <summary>
        /// Requires Start to have run so both components are cached, and the painter's
        /// sourceTexture must be a Texture2D for the cast to succeed.
        /// </summary>
        public void AddChecker()
        {
            checker.SetDataByTexture((Texture2D)painter.sourceTexture, painter.penTex, painter.brushScale, 10);
        }
    }
}
