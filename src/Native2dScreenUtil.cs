using UnityEngine;

namespace NORTATRA
{
    /// <summary>
    /// The screen in world units as the main camera sees it: its size and its centre, edge
    /// middles and corners, all on the z = 0 plane.
    /// </summary>
    public static class Native2dScreenUtil
    {
        public static float GetScreenWidth()
        {
            return GetScreenPoint(1f, 0f).x - GetScreenPoint(0f, 0f).x;
        }

        public static float GetScreenHeight()
        {
            return GetScreenPoint(0f, 1f).y - GetScreenPoint(0f, 0f).y;
        }

        public static Vector3 GetScreenCenter()
        {
            return GetScreenPoint(0.5f, 0.5f);
        }

        public static Vector3 GetScreenTopCenter()
        {
            return GetScreenPoint(0.5f, 1f);
        }

        public static Vector3 GetScreenBottomCenter()
        {
            return GetScreenPoint(0.5f, 0f);
        }

        public static Vector3 GetScreenMiddleLeft()
        {
            return GetScreenPoint(0f, 0.5f);
        }

        public static Vector3 GetScreenMiddleRight()
        {
            return GetScreenPoint(1f, 0.5f);
        }

        public static Vector3 GetScreenTopLeft()
        {
            return GetScreenPoint(0f, 1f);
        }

        public static Vector3 GetScreenTopRight()
        {
            return GetScreenPoint(1f, 1f);
        }

        public static Vector3 GetScreenBottomLeft()
        {
            return GetScreenPoint(0f, 0f);
        }

        public static Vector3 GetScreenBottomRight()
        {
            return GetScreenPoint(1f, 0f);
        }

        /// <summary>
        /// The world point under the screen point at (x, y) times the screen size.
        /// </summary>
        private static Vector3 GetScreenPoint(float x, float y)
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * x, Screen.height * y, 0f));
            point.z = 0f;
            return point;
        }
    }
}
