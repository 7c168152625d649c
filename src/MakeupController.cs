/*
 * Holds the character and makeup renderers for the makeup level and reacts to tool events. Init
 * sets the background and starts loading default source textures into the three painter canvases.
 * Each paint-complete handler runs its effects once, guarded by a flag. It then subscribes the
 * tool's drag return so that returning the tool opens the matching icon strip on MakeupManager's
 * UI. The Change methods swap a texture or sprite and record the chosen index in GameData. The
 * clothes and comb handlers change skeleton slots or hair and send the tool back.
 */
using UnityEngine;
using System;
using Bones2D;
using Spine.Unity;
using DG.Tweening;

namespace NORTATRA
{
    public class MakeupController : MonoBehaviour
    {
        public SpriteRenderer bg;
        public SkeletonAnimation harleyTalk;
        public Transform harley;
        //makeup
        public SpriteRenderer hairFront;
        public SpriteRenderer hairBack;

        public SpriteRenderer eyelash;
        public SpriteRenderer eyeshadow;
        public SpriteRenderer lipstick;

        public RenderTexturePainter mouthCanvas;
        public RenderTexturePainter eyelashCanvas;
        public RenderTexturePainter eyeshadowCanvas;

        public ParticleSystem eyelashReplaceParticle;
        public ParticleSystem lipstickReplaceParticle;
        public ParticleSystem hairReplaceParticle;

        /// <summary>
        /// Each flag is set once by its PaintComplete handler and never cleared here, so the
        /// effects and the drag-return subscription happen at most once per instance.
        /// </summary>
        private bool m_eyeshadowComplete;
        private bool m_eyelashComplete;
        private bool m_lipstickComplete;
        /// <summary>
        /// Set by OnClothesToolHover and read when the zoom-out finishes, so tooltips are not shown
        /// for clothes already applied.
        /// </summary>
        private bool m_isHovered = false;
            
        public void Init()
        {
            bg.sprite = ResManager.Instance.GetAsset(FileUtil.pathPrex + "BackGround/lv2.png", ResManager.AssetPath.StreamingAssets).sprite;

            // The loads report through callbacks, so a canvas has its new source texture only once
            // its callback has run.
            ResManager.Instance.LoadTexture2DFromStreamingAsset(FileUtil.pathPrex + "Makeup/mouth1.png", obj =>
            {
                mouthCanvas.sourceTexture = obj;
            }, true, true, null, true);

            ResManager.Instance.LoadTexture2DFromStreamingAsset(FileUtil.pathPrex + "Makeup/eyelash1.png", obj =>
            {
                eyelashCanvas.sourceTexture = obj;
            }, true, true, null, true);

            ResManager.Instance.LoadTexture2DFromStreamingAsset(FileUtil.pathPrex + "Makeup/eyeshadow1.png", obj =>
            {
                eyeshadowCanvas.sourceTexture = obj;
            }, true, true, null, true);
        }

        public void OnCombToolHover(CollisionTriggerTool tool)
        {
            tool.removeIndicators();
            // The comb is sent back to its start position and style 1 is applied directly; there
            // is no choice here.
            tool.drager.BackPosition();
            ChageHairStyle(1);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level6/choose_style");
        }

        public void ChageHairStyle(int i)
        {
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny");
            hairReplaceParticle.Play();
            // Paths follow the index: i = 3 loads Makeup/Hair/hair3.png and under3.png. The two
            // skeleton hair slots are hidden only in the front sprite's callback, so the old hair
            // stays until the new one has loaded.
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Makeup/Hair/hair" + i + ".png", hairFront, () => {
                harley.Find("slots/hair_down").gameObject.SetActive(false);
                harley.Find("slots/hair_up").gameObject.SetActive(false);
            });
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Makeup/Hair/under" + i + ".png", hairBack, null);
            // The index is recorded at once, before either sprite has finished loading.
            GameData.Instance.hairIndex = i;
        }

        public void EyeshadowPaintComplete(MultiScribbleTool tool)
        {
            if (!m_eyeshadowComplete)
            {
                m_eyeshadowComplete = true;
                ParticleManager.ParticlePlay(FileUtil.pathPrex + "SelectParticle", transform, eyeshadowCanvas.transform.position);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny");
                // Every canvas the tool painted is switched to its completed look, not only
                // eyeshadowCanvas.
                foreach (var item in tool.painterCanvas)
                {
                    item.ShowScribbleComplete();
                }
                // OnTweenStartAction fires when the drag starts tweening back, so the eyeshadow
                // strip opens as the tool returns; because of the flag, the handler is added once.
                tool.drager.OnTweenStartAction += OnEyeshadowToolBack;
            }
        }

        public void ChangeEyeshadow(int i)
        {
            System.Random rd = new System.Random();
            // Next(0, 10) returns 0 through 9, and 6 of those 10 values pass the test, so the
            // voice plays on about 60% of changes.
            int roll = rd.Next(0, 10);
            if (roll >= 4)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level6/i_like_it");
            }
            ResManager.Instance.LoadTexture2DFromStreamingAsset(FileUtil.pathPrex + "Makeup/eyeshadow" + i + ".png", obj =>
            {
                // The new texture only becomes the canvas source; ShowScribbleComplete then shows
                // it as fully applied.
                eyeshadowCanvas.sourceTexture = obj;
                eyeshadowCanvas.ShowScribbleComplete();
            }, true, true, null, true);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny");
            eyelashReplaceParticle.Play();
            GameData.Instance.eyeshadowIndex = i;
        }

        /// <summary>
        /// Nothing subscribes this handler, nor OnEyelashToolBackStart and OnLipstickToolBackStart.
        /// </summary>
        void OnEyeshadowToolBackStart(UGUIDrag drag)
        {
            ChangeEyeshadow(1);
        }

        void OnEyeshadowToolBack(UGUIDrag drag)
        {
            MakeupManager.Instance.uiController.ShowSecondBar(MakeupManager.Instance.uiController.eyeshadowIconsBar);
        }

        public void EyelashPaintComplete(MultiScribbleTool tool)
        {
            if (!m_eyelashComplete)
            {
                m_eyelashComplete = true;
                ParticleManager.ParticlePlay(FileUtil.pathPrex + "SelectParticle", transform, eyelashCanvas.transform.position);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny");
                foreach (var item in tool.painterCanvas)
                {
                    item.ShowScribbleComplete();
                }
                // Same pattern as eyeshadow: the eyelash strip opens when this tool begins its
                // return tween.
                tool.drager.OnTweenStartAction += OnEyelashToolBack;
            }
        }

        public void ChangeEyelash(int i)
        {
            System.Random rd = new System.Random();
            int roll = rd.Next(0, 10);
            if (roll >= 4)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level6/perfect");
            }
            // Example: i = 2 loads Makeup/Eyelash… path eyelash2.png into eyelashCanvas.
            ResManager.Instance.LoadTexture2DFromStreamingAsset(FileUtil.pathPrex + "Makeup/eyelash" + i + ".png", obj =>
            {
                eyelashCanvas.sourceTexture = obj;
                eyelashCanvas.ShowScribbleComplete();
            }, true, true, null, true);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny");
            eyelashReplaceParticle.Play();
            GameData.Instance.eyelashIndex = i;
        }

        void OnEyelashToolBack(UGUIDrag drag)
        {
            MakeupManager.Instance.uiController.ShowSecondBar(MakeupManager.Instance.uiController.eyelashIconsBar);
        }

        void OnEyelashToolBackStart(UGUIDrag drag)
        {
            ChangeEyelash(1);
        }

        public void LipstickPaintComplete(MultiScribbleTool tool)
        {
            if (!m_lipstickComplete)
            {
                m_lipstickComplete = true;
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny");
                ParticleManager.ParticlePlay(FileUtil.pathPrex + "SelectParticle", transform, mouthCanvas.transform.position);
                foreach (var item in tool.painterCanvas)
                {
                    item.ShowScribbleComplete();
                }
                // Same pattern as the other painted parts: the lipstick strip opens as the tool
                // tweens back.
                tool.drager.OnTweenStartAction += OnLipstickToolBack;
            }
        }

        public void ChangeLipstick(int i)
        {
            System.Random rd = new System.Random();
            int roll = rd.Next(0, 10);
            if (roll >= 4)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level6/nice");
            }
            ResManager.Instance.LoadTexture2DFromStreamingAsset(FileUtil.pathPrex + "Makeup/mouth" + i + ".png", obj =>
            {
                // Unlike the eyeshadow and eyelash changes, this sets the texture on the canvas
                // material's _SourceTex and does not call ShowScribbleComplete.
                mouthCanvas.canvasMat.SetTexture("_SourceTex", obj);
            }, true, true, null, true);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny");
            lipstickReplaceParticle.Play();
            GameData.Instance.lipstickIndex = i;
        }

        void OnLipstickToolBackStart(UGUIDrag drag)
        {
            ChangeLipstick(1);
        }

        void OnLipstickToolBack(UGUIDrag drag)
        {
            MakeupManager.Instance.uiController.ShowSecondBar(MakeupManager.Instance.uiController.lipstickIconsBar);
        }

        public void OnClothesToolBegin(CollisionTriggerTool tool)
        {
            // While a clothes drag runs, the character's parent shrinks to 0.8 and moves up 5.5
            // over 0.3 s, so the whole body is visible.
            harley.transform.parent.transform.DOScale(Vector3.one * 0.8f, 0.3f);
            harley.transform.parent.transform.DOBlendableMoveBy(new Vector3(0, 5.5f, 0), 0.3f)
                .OnComplete(() =>
                {
                    // The tooltips and indicators appear only after the zoom ends, and only if the
                    // clothes have not yet been dropped on the character.
                    if (!m_isHovered)
                    {
                        tool.IsShowToolTips = true;
                        tool.showIndicators();  
                    }
                });
        } 

        public void OnClothesToolEnd(CollisionTriggerTool tool)
        { 
            // A zoom still running is completed first, so its callback cannot show tooltips after
            // the drag has ended.
            harley.transform.parent.transform.DOKill(true);
            // The parent returns to scale 1.8 and moves back down 5.5, undoing the offset from
            // OnClothesToolBegin.
            harley.transform.parent.transform.DOScale(Vector3.one * 1.8f, 0.3f);
            harley.transform.parent.transform.DOBlendableMoveBy(new Vector3(0, -5.5f, 0), 0.3f);
            tool.IsShowToolTips = false;
            tool.removeIndicators();
        }

        public void OnClothesToolHover(CollisionTriggerTool tool)
        {
            // Set before anything else so a zoom callback still pending sees the hover and shows
            // no tooltips.
            m_isHovered = true;
            tool.IsShowToolTips = false;
            tool.removeIndicators();
            tool.drager.BackPosition();
            // Four body slots switch to display index 2, the boot slot to 0, and the bow renderer
            // is hidden; together they swap the outfit.
            harley.Find("slots/leg1").GetComponent<Slot>().displayIndex = 2;
            harley.Find("slots/clothing1").GetComponent<Slot>().displayIndex = 2;
            harley.Find("slots/left_arm1").GetComponent<Slot>().displayIndex = 2;
            harley.Find("slots/right_arm1").GetComponent<Slot>().displayIndex = 2;
            harley.Find("slots/boot").GetComponent<Slot>().displayIndex = 0;
            harley.Find("slots/bowknot/bowknot").GetComponent<MeshRenderer>().enabled = false;
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level6/finished");
            tool.FinishTool();
        }
    }
}
