using UnityEngine;

namespace NORTATRA
{
    /// <summary>
    /// Paths are relative to a resource folder and carry no file extension, as Resources-style
    /// loading expects.
    /// </summary>
    public class SoundConfigs
    {

        /// <summary>
        /// logo 点击
        /// Voice/HomePage/logo.ogg
        /// </summary>
        public const string Voice_Logo = "Voice/HomePage/logo";

        /// <summary>
        /// play 点击
        /// Voice/HomePage/play.ogg
        /// </summary>
        public const string Voice_Play = "Voice/HomePage/play";
    }
}
