using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace NORTATRA
{
    /// <summary>
    /// Loads pictures from StreamingAssets and keeps them until they are disposed. Callbacks run
    /// on a later frame, after the call returned. A missing file is logged as an error and gives
    /// null.
    /// </summary>
    public class ResManager : MonoBehaviour
    {
        public enum AssetType
        {
            Sprite,
        }

        public enum AssetPath
        {
            StreamingAssets,
        }

        /// <summary>
        /// path is relative to its root, e.g. "NORTATRA/BackGround/home.png".
        /// </summary>
        [Serializable]
        public class Asset
        {
            public string path;
            public AssetType type;
            public AssetPath pathType;

            [NonSerialized]
            public Sprite sprite;

            /// <summary>
            /// The texture under sprite, destroyed with it.
            /// </summary>
            [NonSerialized]
            public Texture2D texture;

            public Asset()
            {
            }

            public Asset(string path, AssetType type, AssetPath pathType)
            {
                this.path = path;
                this.type = type;
                this.pathType = pathType;
            }
        }

        private static ResManager m_instance;

        public static ResManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    GameObject go = new GameObject("ResManager");
                    DontDestroyOnLoad(go);
                    m_instance = go.AddComponent<ResManager>();
                }
                return m_instance;
            }
        }

        private Dictionary<string, Asset> m_assets = new Dictionary<string, Asset>();

        /// <summary>
        /// Textures loaded with cache on.
        /// </summary>
        private Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();

        /// <summary>
        /// onComplete gets the same array.
        /// </summary>
        public void LoadGroup(Asset[] assets, Action<Asset[]> onComplete)
        {
            StartCoroutine(LoadGroupLater(assets, onComplete));
        }

        /// <summary>
        /// Takes the asset from the loaded ones when it can.
        /// </summary>
        public void LoadAsset(Asset asset, Action<Asset> onComplete)
        {
            StartCoroutine(LoadAssetLater(asset, onComplete));
        }

        /// <summary>
        /// A sprite asset that is not loaded yet is loaded at once.
        /// </summary>
        public Asset GetAsset(string path, AssetPath pathType)
        {
            Asset asset;
            if (m_assets.TryGetValue(Key(path, pathType), out asset))
            {
                return asset;
            }
            asset = new Asset(path, AssetType.Sprite, pathType);
            Load(asset);
            return asset;
        }

        /// <summary>
        /// cache keeps the texture (a later load of the path gets it; DisposeAll destroys it).
        /// onError and async are not used (the game passes null and true).
        /// </summary>
        public void LoadTexture2DFromStreamingAsset(string path, Action<Texture2D> onComplete, bool mipChain = false, bool cache = false, Action<string> onError = null, bool async = true)
        {
            StartCoroutine(LoadTextureLater(path, onComplete, mipChain, cache));
        }

        /// <summary>
        /// The sprite asset is kept like LoadAsset's.
        /// </summary>
        public void LoadSpriteFromStreamingAsset(string path, Action<Sprite> onComplete)
        {
            LoadAsset(new Asset(path, AssetType.Sprite, AssetPath.StreamingAssets), asset =>
            {
                if (onComplete != null)
                {
                    onComplete(asset.sprite);
                }
            });
        }

        /// <summary>
        /// Destroys the loaded asset of the same path.
        /// </summary>
        public void DisposeAsset(Asset asset)
        {
            if (asset == null || asset.path == null)
            {
                return;
            }
            string key = Key(asset.path, asset.pathType);
            Asset loaded;
            if (m_assets.TryGetValue(key, out loaded))
            {
                m_assets.Remove(key);
                Unload(loaded);
            }
            asset.sprite = null;
            asset.texture = null;
        }

        /// <summary>
        /// Destroys every loaded asset and cached texture.
        /// </summary>
        public void DisposeAll()
        {
            foreach (Asset asset in m_assets.Values)
            {
                Unload(asset);
            }
            m_assets.Clear();
            foreach (Texture2D texture in m_textures.Values)
            {
                if (texture != null)
                {
                    Destroy(texture);
                }
            }
            m_textures.Clear();
        }

        private IEnumerator LoadGroupLater(Asset[] assets, Action<Asset[]> onComplete)
        {
            yield return null;
            if (assets != null)
            {
                foreach (Asset asset in assets)
                {
                    Load(asset);
                }
            }
            if (onComplete != null)
            {
                onComplete(assets);
            }
        }

        private IEnumerator LoadAssetLater(Asset asset, Action<Asset> onComplete)
        {
            yield return null;
            Load(asset);
            if (onComplete != null)
            {
                onComplete(asset);
            }
        }

        private IEnumerator LoadTextureLater(string path, Action<Texture2D> onComplete, bool mipChain, bool cache)
        {
            yield return null;
            Texture2D texture;
            if (!m_textures.TryGetValue(path, out texture) || texture == null)
            {
                texture = ReadTexture(path, mipChain);
                if (texture != null && cache)
                {
                    m_textures[path] = texture;
                }
            }
            if (onComplete != null)
            {
                onComplete(texture);
            }
        }

        /// <summary>
        /// Shares the loaded sprite of the same path, else reads the file.
        /// </summary>
        private void Load(Asset asset)
        {
            if (asset == null)
            {
                return;
            }
            string key = Key(asset.path, asset.pathType);
            Asset loaded;
            if (m_assets.TryGetValue(key, out loaded) && loaded.sprite != null)
            {
                asset.sprite = loaded.sprite;
                asset.texture = loaded.texture;
                return;
            }
            Texture2D texture = ReadTexture(asset.path, false);
            if (texture == null)
            {
                asset.sprite = null;
                asset.texture = null;
                return;
            }
            asset.texture = texture;
            asset.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.Tight);
            asset.sprite.name = Path.GetFileNameWithoutExtension(asset.path);
            m_assets[key] = asset;
        }

        private static Texture2D ReadTexture(string path, bool mipChain)
        {
            string file = Path.Combine(Application.streamingAssetsPath, path ?? string.Empty);
            if (string.IsNullOrEmpty(path) || !File.Exists(file))
            {
                Debug.LogError("ResManager: no file StreamingAssets/" + path);
                return null;
            }
            Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, mipChain);
            if (!texture.LoadImage(File.ReadAllBytes(file)))
            {
                Debug.LogError("ResManager: not a picture: StreamingAssets/" + path);
                Destroy(texture);
                return null;
            }
            texture.name = Path.GetFileNameWithoutExtension(path);
            return texture;
        }

        private static void Unload(Asset asset)
        {
            if (asset.sprite != null)
            {
                Destroy(asset.sprite);
            }
            if (asset.texture != null)
            {
                Destroy(asset.texture);
            }
            asset.sprite = null;
            asset.texture = null;
        }

        private static string Key(string path, AssetPath pathType)
        {
            return pathType + ":" + path;
        }
    }
}
