/*
 * Turns textures into sprites pivoted at their center with 100 pixels per unit and puts them on a
 * SpriteRenderer or a UI Image. Resources loads finish at once and run the callback right away,
 * whether or not a texture was found. StreamingAssets loads go through ResManager, and the target
 * and callback are set inside its completion handler.
 */
using UnityEngine;
using UnityEngine.UI;
namespace NORTATRA
{
    public class SpriteLoader : Object
    {
        /// <summary>
        /// 资源类型
        /// </summary>
        public enum ResourceType
        {
            /// <summary>
            /// 运行前资源（修改后需要打包才会起效果）
            /// </summary>
            Resources,
            /// <summary>
            /// 运行时资源
            /// </summary>
            StreamingAssets,
        }
        /// <summary>
        /// 加载sprite
        /// </summary>
        /// <returns></returns>   
        public static Sprite LoadSprite(string url)
        {
            // Returns null when no texture is found at url.
            var tex = Resources.Load<Texture2D>(url);
            if (tex)
            {
                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.Tight);
            }

            return null;
        }

        public static void LoadSpriteAndReplace(ResourceType type, string url, SpriteRenderer sr, System.Action callBack = null)
        {
            // A missing Resources texture leaves the sprite unchanged, and the callback still
            // runs.
            if (type == ResourceType.Resources)
            {
                var tex = Resources.Load<Texture2D>(url);
                if (tex)
                {
                    var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.Tight);
                    sr.sprite = sp;
                }

                if (callBack != null)
                    callBack();
            }
            else if (type == ResourceType.StreamingAssets)
            {
                // The sprite is set, and the callback run, only when ResManager calls back; this
                // method may return before that.
                ResManager.Instance.LoadAsset(new ResManager.Asset(url, ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets),
                    (obj) =>
                    {
                        sr.sprite = obj.sprite;

                        if (callBack != null)
                            callBack();
                    });
            }
        }

        public static void LoadSpriteAndReplace(ResourceType type, string url, Image image, System.Action callBack = null)
        {
            if (type == ResourceType.Resources)
            {
                var tex = Resources.Load<Texture2D>(url);
                if (tex)
                {
                    var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.Tight);
                    image.sprite = sp;
                }

                if (callBack != null)
                    callBack();
            }
            else if (type == ResourceType.StreamingAssets)
            {
                // The Image overload uses ResManager's sprite loader, whose callback passes the
                // sprite directly.
                ResManager.Instance.LoadSpriteFromStreamingAsset(url, (obj) =>
                {
                    image.sprite = obj;

                    if (callBack != null)
                        callBack();
                });
            }
        }

    }
}
