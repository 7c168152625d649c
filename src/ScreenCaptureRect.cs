/*
 * Captures a screen rectangle rendered by renderCamera into a Texture2D and hands it to each
 * assigned sprite, image, USprite and painter output. Capture moves each registered target
 * hierarchy onto the screenShotLayer layer, calls CaptureToOutputs, then puts the recorded layers
 * back. CaptureToOutputs picks the rectangle, renders through CaptureCamera, frees the previous
 * capture's objects and assigns the new ones. Output transforms are rescaled only on the first
 * capture after start or after ClearAllCaptureTarget, tracked by scaleOnce.
 * CaculateTransparentPercent builds on Capture, comparing the count of non-transparent pixels with
 * a baseline kept per key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace NORTATRA
{
    /// <summary>
    /// 用于截取指定范围的贴图，可作为当前帧指定范围截图
    /// 支持传入贴图或精灵
    /// </summary>
    [ExecuteInEditMode]
    public class ScreenCaptureRect : MonoBehaviour
    {
        /// <summary>
        /// When true and no active camera zone is set, the full screen rectangle is captured
        /// instead of one around this object's position.
        /// </summary>
        public bool isScreenSize = false;

        //截图的偏移量和大小范围
        public Vector2 captureOffset = Vector2.zero;
        /// <summary>
        /// captureSize is multiplied by 100 to get a pixel size, so the default 0.5 x 0.5 gives a
        /// 50 x 50 pixel rectangle; captureOffset is added as pixels without that factor.
        /// </summary>
        public Vector2 captureSize = new Vector2(0.5f, 0.5f);

        //渲染相机
        public Camera renderCamera;

        /// <summary>
        /// When assigned and active, its first two children mark the capture rectangle: child 0 the
        /// top-left corner on screen and child 1 the bottom-right, so it needs at least two
        /// children.
        /// </summary>
        public GameObject m_camereZone;
        
        //绘制贴图对象
        public RenderTexturePainter outPutPainter;

        public SpriteRenderer outPutSprite;
        /// <summary>
        /// Each array output shares one sprite per capture among its members, while each single
        /// output gets a sprite of its own.
        /// </summary>
        public RenderTexturePainter[] outPutPainters;
        public SpriteRenderer[] outPutSprites;

        public USprite uSprite;
        public USprite[] uSprites;

        public Image outPutImage;
        public Image[] outPutImages;

        //截屏层级
        public string screenShotLayer = "ScreenShot";
        //初始图片用以获得基础大小
        protected SpriteRenderer defaultRender;

        //要截图的对象
        public Transform[] captureList;
        /// <summary>
        /// Working list of targets that Capture walks; seeded from captureList in Start and changed
        /// by AddCaptureTarget and ClearAllCaptureTarget.
        /// </summary>
        protected List<Transform> _captureList = new List<Transform>();
        /// <summary>
        /// Flat record of each target object's original layer, filled in hierarchy order during
        /// Capture and read back in that same order.
        /// </summary>
        protected List<int> _captureListLayer = new List<int>();

        /// <summary>
        /// Baseline count of non-transparent pixels per key, used by CaculateTransparentPercent.
        /// </summary>
        protected Dictionary<string, int> _alphaDic = new Dictionary<string, int>();

        //上一次截图生成的贴图和精灵，下一次截图时释放
        protected List<Object> _lastCaptureObjects = new List<Object>();

        /// <summary>
        /// Copies the inspector list into the working list, replacing anything added by
        /// AddCaptureTarget before Start ran.
        /// </summary>
        private void Start()
        {
            if (captureList != null)
                _captureList = captureList.ToList();
        }

        /// <summary>
        /// 添加截图对象
        /// </summary>
        /// <param name="target"></param>
        public void AddCaptureTarget(Transform  target)
        {
            // Duplicates are not checked; a target added twice is walked twice in Capture, with
            // its layers recorded and restored twice in matching order.
            _captureList.Add(target);
        }


        /// <summary>
        /// 清除所有截图对象
        /// </summary>
        public void ClearAllCaptureTarget()
        {
            // Resetting scaleOnce makes the next capture apply the output rescaling again.
            scaleOnce = false;
            _captureList.Clear();
        }

        /// <summary>
        /// 当前范围截图，可进行保存
        /// </summary>
        /// <param name="isSaveToFile">是否保存</param>
        /// <param name="name">文件名</param>
        /// <returns>返回截屏贴图</returns>
        public Texture2D Capture(bool isSaveToFile = false, string name = "")
        {
            // With no targets nothing is rendered, the previous capture stays on the outputs, and
            // null is returned.
            if (_captureList.Count == 0)
                return null;
            
            // Layers are recorded for every object of each target, in the same order as the
            // restore loop below walks them.
            _captureListLayer.Clear();
            for (int i = 0; i < _captureList.Count; i++)
            {
                var target = _captureList[i];
                foreach (var t in target.GetComponentsInChildren<Transform>(true))
                    _captureListLayer.Add(t.gameObject.layer);
                // The whole hierarchy is moved to the screenShotLayer layer by name; if that layer
                // is missing, NameToLayer returns -1.
                setLayer(target, LayerMask.NameToLayer(screenShotLayer));
            }
            
            var result = CaptureToOutputs(isSaveToFile, name);
            // Every object gets its own recorded layer back.
            int k = 0;
            for (int i = 0; i < _captureList.Count; i++)
            {
                Transform target = _captureList[i];
                foreach (var t in target.GetComponentsInChildren<Transform>(true))
                    t.gameObject.layer = _captureListLayer[k++];
            }

            
           
            return result;
        }

        /// <summary>
        /// 计算当前变化百分比
        /// </summary>
        public float CaculateTransparentPercent(string key)
        {
            // Each call renders a new capture and, through CaptureToOutputs, reassigns it to every
            // output target.
            var pic = Capture();
            // With no targets there is no capture, and nothing has changed.
            if (pic == null)
                return 1;
            // A pixel counts when its alpha is above 0.001, so pixels left at the transparent
            // clear color of CaptureCamera are not counted.
            var pixels = pic.GetPixels();
            int alphaCount = 0;
            for (int i = 0; i < pixels.Length; i++)
            {
                var color = pixels[i];
                if (color.a > 0.001f)
                    alphaCount++;
            }

            // The first call for a key stores the baseline count and returns 1. Later calls return
            // the ratio to that baseline: a baseline of 2000 opaque pixels with 500 left gives
            // 0.25. A baseline of zero is taken again on the next call.
            if(!_alphaDic.ContainsKey(key) || _alphaDic[key] == 0)
            {
                _alphaDic[key] = alphaCount;
                Debug.Log("alphaCount: " + alphaCount);
                return 1;
            }

            Debug.Log("alphaCount: " + alphaCount);
            return alphaCount / ((float)_alphaDic[key]);
        }

        /// <summary>
        /// 清除当前记录的初始百分比
        /// </summary>
        public void ClearTransparentPercent(string key)
        {
            // The next call with this key takes a new baseline.
            _alphaDic.Remove(key);
        }
        /// <summary>
        /// 清除当前记录的所有初始百分比
        /// </summary>
        public void ClearAllTransparentPercent()
        {
            // With every key removed, the next call for any key takes a new baseline.
            _alphaDic.Clear();
            _alphaDic = new Dictionary<string, int>();
        }

        /// <summary>
        /// Sets the layer on parent and, recursively, on each descendant; a child gets the same
        /// layer twice, once here and once as the parent of the next call.
        /// </summary>
        private void setLayer(Transform parent,int index)
        {
            parent.gameObject.layer = index;
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                child.gameObject.layer = index;
                setLayer(child, index);
            }
        }

        /// <summary>
        /// Set at the end of each CaptureToOutputs and cleared only by ClearAllCaptureTarget, so
        /// the rescaling runs at most once between clears.
        /// </summary>
        private bool scaleOnce = false;
        Texture2D CaptureToOutputs(bool isSaveToFile, string name)
        {
            var captureWidth = captureSize.x * 100;
            var captureHeight = captureSize.y * 100;

            // Starts as the full screen, which is kept when there is no active zone and
            // isScreenSize is true.
            var rect = new Rect(0, 0, Screen.width, Screen.height);
            
            if (m_camereZone && m_camereZone.activeSelf)
            {
                Vector3 start = m_camereZone.transform.GetChild(0).position;
                Vector3 end = m_camereZone.transform.GetChild(1).position;

                // Screen positions are in pixels with y growing upward, which is why y comes from
                // end and the height is start.y minus end.y.
                start = renderCamera.WorldToScreenPoint(start);
                end = renderCamera.WorldToScreenPoint(end);

                rect.x = start.x;
                rect.y = end.y;

                rect.width = end.x - start.x;
                rect.height = start.y - end.y;
            }
            else if (isScreenSize == false)
            {
                // The rectangle is centered on this object's screen position, then shifted by
                // captureOffset: with the object at (400, 300), size 0.5 and offset zero, it spans
                // 375 to 425 in x and 275 to 325 in y.
                var screenPos = renderCamera.WorldToScreenPoint(transform.position);
                rect.x = screenPos.x - captureWidth / 2 + captureOffset.x;
                rect.y = screenPos.y - captureHeight / 2 + captureOffset.y;
                rect.size = captureSize * 100;
            }
            
            
           
            
            // The capture happens before the old objects are destroyed, so outputs still show the
            // old sprite until the new one is assigned below.
            var tex = CaptureCamera(renderCamera, rect);
            // Every output below takes the new capture, so the previous capture's texture and
            // sprites are no longer shown and are freed.
            foreach (var o in _lastCaptureObjects)
                DestroyImmediate(o);
            _lastCaptureObjects.Clear();
            _lastCaptureObjects.Add(tex);
            if (isSaveToFile)
            {
                var bytes = tex.EncodeToPNG();
                var path = SaveToLocal(bytes, name);
                Debug.Log(path);
            }
            if (outPutSprites != null)
            {
                // Sprites are pivoted at the center with 100 pixels per unit, matching the factor
                // of 100 in the scale ratio.
                var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.Tight);
                _lastCaptureObjects.Add(sp);
                foreach (var s in outPutSprites)
                    s.sprite = sp;

                // Only the scale waits for scaleOnce; every capture's sprite is shown.
                if(!scaleOnce)
                    foreach (var s in outPutSprites)
                    {
                        var scale = s.transform.localScale;
                        // The current scale is multiplied by Native2dScreenUtil's width times 100
                        // over the pixel width (and likewise for height); scaleOnce keeps this
                        // multiplication from compounding across captures.
                        scale.x *= Native2dScreenUtil.GetScreenWidth() * 100 / Screen.width;
                        scale.y *= Native2dScreenUtil.GetScreenHeight() * 100 / Screen.height;
                        s.transform.localScale = scale;
                    }
            }
            if (outPutSprite != null)
            {
                var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.Tight);
                _lastCaptureObjects.Add(sp);
                outPutSprite.sprite = sp;

                if (!scaleOnce)
                {
                    var scale = outPutSprite.transform.localScale;
                    scale.x *= Native2dScreenUtil.GetScreenWidth() * 100 / Screen.width;
                    scale.y *= Native2dScreenUtil.GetScreenHeight() * 100 / Screen.height;
                    outPutSprite.transform.localScale = scale;
                }

            }

            if (outPutImages != null)
            {
                var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.Tight);
                _lastCaptureObjects.Add(sp);
                foreach (var s in outPutImages)
                    s.sprite = sp;
                if (!scaleOnce)
                    foreach (var s in outPutImages)
                    {
                        var scale = s.transform.localScale;
                        scale.x *= Native2dScreenUtil.GetScreenWidth() * 100 / Screen.width;
                        scale.y *= Native2dScreenUtil.GetScreenHeight() * 100 / Screen.height;
                        s.transform.localScale = scale;
                    }
            }
            if (outPutImage != null)
            {
                var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.Tight);
                _lastCaptureObjects.Add(sp);
                outPutImage.sprite = sp;

                if (!scaleOnce)
                {
                    var scale = outPutImage.transform.localScale;
                    scale.x *= Native2dScreenUtil.GetScreenWidth() * 100 / Screen.width;
                    scale.y *= Native2dScreenUtil.GetScreenHeight() * 100 / Screen.height;
                    // This output alone gets an extra factor of 1.8 on top of the screen ratio.
                    outPutImage.transform.localScale = scale * 1.8f;
                }
            }

            if (uSprites != null)
            {
                var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.Tight);
                _lastCaptureObjects.Add(sp);
                foreach (var s in uSprites)
                    s.sprite = sp;
                if (!scaleOnce)
                    foreach (var s in uSprites)
                    {
                        var scale = s.transform.localScale;
                        scale.x *= Native2dScreenUtil.GetScreenWidth() * 100 / Screen.width;
                        scale.y *= Native2dScreenUtil.GetScreenHeight() * 100 / Screen.height;
                        s.transform.localScale = scale;
                    }
            }
            if (uSprite != null)
            {
                var sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.Tight);
                _lastCaptureObjects.Add(sp);
                uSprite.sprite = sp;

                if (!scaleOnce)
                {
                    var scale = uSprite.transform.localScale;
                    scale.x *= Native2dScreenUtil.GetScreenWidth() * 100 / Screen.width;
                    scale.y *= Native2dScreenUtil.GetScreenHeight() * 100 / Screen.height;
                    uSprite.transform.localScale = scale;
                }
            }


            //painter
            if (outPutPainters != null)
                foreach (var p in outPutPainters)
                    p.sourceTexture = tex;
            // Painters take the texture itself rather than a sprite, so no sprite is created for
            // them.
            if (outPutPainters != null && scaleOnce == false)
                foreach (var p in outPutPainters)
                {
                    var scale = p.transform.localScale;
                    scale.x *= Native2dScreenUtil.GetScreenWidth() * 100 / Screen.width;
                    scale.y *= Native2dScreenUtil.GetScreenHeight() * 100 / Screen.height;

                    p.transform.localScale = scale;
                }

            if (outPutPainter != null)
            {
                outPutPainter.sourceTexture = tex;

                if (!scaleOnce)
                {
                    var scale = outPutPainter.transform.localScale;
                    scale.x *= Native2dScreenUtil.GetScreenWidth() * 100 / Screen.width;
                    scale.y *= Native2dScreenUtil.GetScreenHeight() * 100 / Screen.height;
                    outPutPainter.transform.localScale = scale;
                }
            }
               
            // Set only after all outputs have been handled, so every output is rescaled within the
            // same first capture.
            scaleOnce = true;
            return tex;
        }

        /// <summary>
        /// Writes bytes to name: in the editor next to the Assets folder, by cutting the 7
        /// characters of "/Assets" off dataPath; elsewhere under persistentDataPath. Null or empty
        /// bytes write nothing and return null.
        /// </summary>
        public string SaveToLocal(byte[] bytes, string name)
        {
            if (bytes != null && bytes.Length > 0)
            {
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
                {
                    var path = Application.dataPath.Substring(0,Application.dataPath.Length - 7) + "/" + name;
                    System.IO.File.WriteAllBytes(path,bytes);
                    return path;
                }
                else
                {
                    var path = Application.persistentDataPath + "/" + name;
                    System.IO.File.WriteAllBytes(path,bytes);
                    return path;
                }
            }
            return null;
        }

        /// <summary>
        /// 相机截取指定区域
        /// </summary>
        private Texture2D CaptureCamera(Camera camera, Rect rect)
        {
            Rect screenRect = new Rect();
            screenRect.size = new Vector2(Screen.width, Screen.height);

            // The camera renders into a full-screen render texture, so rect, given in screen
            // pixels, can be read from it directly.
            RenderTexture Rt = new RenderTexture((int)screenRect.width, (int)screenRect.height, 0);
            Graphics.SetRenderTarget(Rt);

            // Clearing to white with alpha 0 means areas the camera leaves untouched read back as
            // transparent.
            GL.Clear(true, true, new Color(1, 1, 1, 0));

            RenderTexture.active = null;
            camera.targetTexture = Rt;
            camera.Render();
            // ReadPixels copies from the active render texture, so Rt has to be active before it
            // is called.
            RenderTexture.active = Rt;
            Texture2D _tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
            _tex.ReadPixels(rect, 0, 0, false);
            // The texture is compressed before Apply uploads it; the returned texture is this
            // compressed one.
            _tex.Compress(false);
            _tex.Apply();
            // The camera target and the active render texture are reset before Rt is destroyed, so
            // neither refers to it afterwards.
            camera.targetTexture = null;
            RenderTexture.active = null;

            DestroyImmediate(Rt);
            return _tex;
        }

        /// <summary>
        /// Reads rect from whatever render target is active at the time of the call, without
        /// rendering any camera.
        /// </summary>
        private Texture2D Capture(Rect rect)
        {
            Texture2D _tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
            _tex.ReadPixels(rect, 0, 0, false);
            _tex.Apply();
            return _tex;
        }
    }
}
