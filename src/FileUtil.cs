using UnityEngine;

namespace NORTATRA
{
    public class FileUtil
    {
        /// <summary>
        /// Prefix for Resources paths, for example "NORTATRA/" + "SceneLocked".
        /// </summary>
        public static string pathPrex = "NORTATRA/";
    }
}
