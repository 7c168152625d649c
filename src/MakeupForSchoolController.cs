/*
 * Runs one makeover level by reacting to callbacks from the drag tools on the character view. The
 * tweezers carry four items from the brow to a plate, driven by the m_cleanStep state machine. The
 * needle pops five pimples, the cleanser hands over to the shower tool, and the foam-clean tool
 * wipes every foamTools entry before handing over to the towel. The towel removes three water
 * sprites, the makeup tool fills progressSlider, and the clothes tool swaps the outfit. Finishing
 * steps subscribe to the tool's drager.OnTweenOverAction, and each handler unsubscribes itself, so
 * it acts on only one return tween.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace NORTATRA
{
    public class MakeupForSchoolController : PageViewController
    {
        public SkeletonAnimation harleyTalk;
        
        public SkeletonAnimation harleyHappy;

        public Animator harley;

        public SpriteRenderer bg;

        public Slider progressSlider;

        public Transform brow;

        public Sprite moveingSprite;
        public Sprite PlaceSprite;
        public Plate plate;

        /// <summary>
        /// Tweezers state: CleanStart while reaching for a brow item, SpirteIn while carrying it,
        /// SpirtePlaced while the plate places it, and CleanEnd after onToPlate.
        /// OnTweezersToolBegion resets it to CleanStart.
        /// </summary>
        private CleanStep m_cleanStep = CleanStep.None;
        public enum CleanStep
        {
            None,
            CleanStart,
            SpirteIn,
            SpirtePlaced,
            CleanEnd,
        }

        public FoamToolNoHand[] foamTools;

        public Transform pimple;
        private CollisionTriggerTool m_tweezersTool;
        /// <summary>
        /// Number of items delivered to the plate; the fourth finishes the tweezers.
        /// </summary>
        private int m_cleanedCount = 0;

        /// <summary>
        /// Number of pimples popped; odd counts trigger the hurt reaction and the fifth finishes
        /// the needle.
        /// </summary>
        private int m_pimpleCount = 0;
        /// <summary>
        /// Hover callbacks since the last pop. It is shared across all pimples and resets to zero
        /// on every tenth.
        /// </summary>
        private int m_needleHoverCount = 0;

        private BaseTool m_cleaserTool;

        private FoamCleanTool m_foamCleanTool;

        private bool m_foamCleanToolFinished = false;
        /// <summary>
        /// World-space distance from the foam tool's trigger point within which foam is removed.
        /// </summary>
        public float clearRadius = 0.3f;
        /// <summary>
        /// Number of water sprites the towel has removed; the third finishes the towel.
        /// </summary>
        private int m_waterCount = 0;

        /// <summary>
        /// Number of scribble-finish callbacks from the makeup tool; the third ends the step.
        /// </summary>
        private int m_completeCount = 0;
        private float m_progressValue = 0;
        /// <summary>
        /// Loads the level background from streaming assets and hides the eyelash mesh under the
        /// character's closed slot.
        /// </summary>
        public void Init()
        {
            bg.sprite = ResManager.Instance.GetAsset("NORTATRA/BackGround/lv2.png",ResManager.AssetPath.StreamingAssets).sprite;
            harley.transform.Find("slots/close/eyelash").GetComponent<MeshRenderer>().enabled = false;
        }

        /// <summary>
        /// Shows the plate and points the tweezers' colliders at the brow items, which starts the
        /// pick-up cycle. It must run before SetTarget is used, because SetTarget relies on
        /// m_tweezersTool.
        /// </summary>
        public void OnTweezersToolBegion(CollisionTriggerTool tool) 
        {
            plate.ShowPlate();
            m_tweezersTool = tool;
            SetTarget(brow);
            m_cleanStep = CleanStep.CleanStart;
        }

        private bool m_isClothesToolHovered = false;
        public void OnTweezersToolHover(CollisionTriggerTool tool) 
        {
            // On first contact with a brow item, the tweezers switch to the carrying sprite and
            // their colliders are retargeted to the plate. The picked item is hidden by disabling
            // and zero-scaling its collider, and its sprite is kept in PlaceSprite for the plate.
            if (m_cleanStep == CleanStep.CleanStart)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Tools/largemetalclippers", 1, 0, true);
                tool.tool_default_Image.sprite = moveingSprite;
                tool.tool_default_Image.SetNativeSize();
                tool.removeIndicators();
                SetTarget(plate.transform);
                m_cleanStep = CleanStep.SpirteIn;
                tool.currentCollider.enabled = false;
                tool.currentCollider.transform.localScale = Vector2.zero;
                PlaceSprite = tool.currentCollider.GetComponent<SpriteRenderer>().sprite;
            }
            else if (m_cleanStep == CleanStep.SpirteIn)
            {
                m_cleanStep = CleanStep.SpirtePlaced;
                tool.drager.BackPosition();
                tool.tool_default_Image.sprite = tool.cacheDefaultSprite;
                tool.removeIndicators();
                plate.SetSpriteInPlate(PlaceSprite, onToPlate);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Tools/place", 1, 0, true);
            }
            
        }

        public void OnTweezersToolEnd(CollisionTriggerTool tool) 
        {
            // If released mid-carry, the hidden brow item is restored so it can be picked again.
            // In every case the plate hides and the tweezers get their default sprite back.
            if(m_cleanStep == CleanStep.SpirteIn)
            {
                tool.currentCollider.enabled = true;
                tool.currentCollider.transform.localScale = Vector2.one;
            }
            plate.HidePlate();
            tool.tool_default_Image.sprite = tool.cacheDefaultSprite;
        }

        /// <summary>
        /// Replaces the collider container the tweezers test against and makes the tool re-read it.
        /// </summary>
        void SetTarget(Transform target) 
        {
            m_tweezersTool.collidersContainer = target;
            m_tweezersTool.UpdateContainer();
        }

        void onToPlate() 
        {
            m_cleanStep = CleanStep.CleanEnd;
            plate.HidePlate();
            m_cleanedCount++;
            // On the fourth item, the tweezers finish and wait for their return tween before
            // raycasts on them are turned off.
            if (m_cleanedCount == 4)
            {
                m_tweezersTool.FinishTool(true);
                m_tweezersTool.drager.OnTweenOverAction += OnTweezersToolBack;
            }

        }

        /// <summary>
        /// Runs once on the return tween. Turning off raycastTarget stops the finished tweezers'
        /// image from receiving pointer input.
        /// </summary>
        void OnTweezersToolBack(UGUIDrag drag) 
        {
            drag.OnTweenOverAction -= OnTweezersToolBack;
            m_tweezersTool.GetComponent<Image>().raycastTarget = false;
        }

        /// <summary>
        /// Every hover callback is counted, and a pimple pops on each tenth. Five pops therefore
        /// take fifty callbacks, counted across all pimples rather than per pimple.
        /// </summary>
        public void OnNeedleToolHover(CollisionTriggerTool tool) 
        {
            m_needleHoverCount++;
            if (m_needleHoverCount == 10)
            {
                m_needleHoverCount = 0;
                tool.currentCollider.enabled = false;
                // The popped pimple fades out over 0.5 s while its Dissilient child scales up to
                // full size over 0.2 s.
                tool.currentCollider.GetComponent<SpriteRenderer>().DOFade(0,0.5f);
                tool.currentCollider.transform.Find("Dissilient").DOScale(Vector3.one,0.2f);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Tools/bubblegum_pop", 1, 0, true);
                m_pimpleCount++;
                tool.removeIndicator(tool.currentCollider.name);
                // Pops 1, 3 and 5 play the ouch voice and set Hurt. The reset coroutine starts
                // after every pop.
                if (m_pimpleCount % 2 == 1) 
                {
                    AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level2/ouch", 1, 0, true);
                    harley.SetBool("Hurt", true);
                }
                StartCoroutine(delaySetBoolFalse());
                // On the fifth pop, the needle finishes and is sent home; the remaining pimple art
                // fades once the needle is back.
                if (m_pimpleCount == 5)
                {
                    tool.FinishTool(true);
                    tool.drager.BackPosition();
                    tool.drager.OnTweenOverAction += OnNeedleToolBack;
                }
            }
        }

        /// <summary>
        /// Clears Hurt 0.5 s later, so the hurt state lasts only briefly.
        /// </summary>
        IEnumerator delaySetBoolFalse() 
        {
            yield return new WaitForSeconds(0.5f);
            harley.SetBool("Hurt", false);
        }

        /// <summary>
        /// Stops further dragging of the needle, then starts the pimple fade.
        /// </summary>
        void OnNeedleToolBack(UGUIDrag drag) 
        {
            drag.OnTweenOverAction -= OnNeedleToolBack;
            drag.enabled = false;
            StartCoroutine(FadePimple());
        }

        /// <summary>
        /// Waits 1 s, then fades every sprite under pimple to transparent over 1 s.
        /// </summary>
        IEnumerator FadePimple() 
        {
            yield return new WaitForSeconds(1f);
            SpriteRenderer[] pimples = pimple.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < pimples.Length; i++)
            {
                pimples[i].DOFade(0, 1);
            }
        }

        /// <summary>
        /// Finishes the cleanser with false, runs its ClearAddFoamSound coroutine and returns it.
        /// When the return tween ends, the cleanser is hidden and the shower tool appears.
        /// </summary>
        public void OnCleanserToolFinish(FoamToolNoHand tool) 
        {
            m_cleaserTool = tool;
            tool.FinishTool(false);
            StartCoroutine(tool.ClearAddFoamSound());
            tool.drager.BackPosition();
            tool.drager.OnTweenOverAction += OnCleaserToolBack;
        }

        void OnCleaserToolBack(UGUIDrag drag) 
        {
            m_cleaserTool.drager.OnTweenOverAction -= OnCleaserToolBack;
            m_cleaserTool.gameObject.SetActive(false);
            MakeupForSchoolManager.Instance.uiController.showerTool.gameObject.SetActive(true);
        }

        public void OnFoamCleanToolDrag(FoamCleanTool tool) 
        {
            // After all foam is cleared, this flag turns later drag calls into no-ops.
            if (m_foamCleanToolFinished)
            {
                return;
            }
            m_foamCleanTool = tool;
            bool cleared = CleanFoam();
            // Fades the water up to full alpha over 1.5 s on every call, so the water sprites are
            // visible for the towel step.
            FadeWater(1, 1.5f);
            if (cleared)
            {
                AudioManager.Instance.PlaySoundEffect("NORTATRA/Voice/Level2/fresh");
                m_foamCleanToolFinished = true;
                // Finishes the tool, then waits for its return tween to hide it and show the
                // towel.
                tool.FinishTool(false);
                tool.drager.OnTweenOverAction += OnFoamCleanToolBack;
            }
        }

        void OnFoamCleanToolBack(UGUIDrag drag) 
        {
            m_foamCleanTool.drager.OnTweenOverAction -= OnFoamCleanToolBack;
            m_foamCleanTool.gameObject.SetActive(false);
            MakeupForSchoolManager.Instance.uiController.towelTool.gameObject.SetActive(true);
        }

        /// <summary>
        /// Removes foam around the trigger point from every foamTools entry and returns true only
        /// if all of them are cleared. The loop keeps going after an uncleared entry so every entry
        /// is wiped; an empty array returns true.
        /// </summary>
        bool CleanFoam() 
        {
            bool resultState = true;
            for (int i = 0; i < foamTools.Length; i++)
            {
                foamTools[i].RemoveFoam(m_foamCleanTool.drager.triggerPos.position, clearRadius);
                if (!foamTools[i].isCleared())
                {
                    resultState = false;
                }
            }
            return resultState;
        }

        bool CleanDirty()
        {
            Vector2 pos = m_foamCleanTool.drager.triggerPos.position;
            for (int i = 0; i < pimple.childCount; i++)
            {
                Transform child = pimple.GetChild(i);
                if (Vector2.Distance(pos, child.position) < clearRadius)
                {
                    Destroy(child.gameObject);
                    FadeWater(1, 1.5f);
                }
            }
            if (pimple.childCount == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up the water sprites under View2/Character/Water on each call. DOKill stops any
        /// running tween first, so repeated calls restart the fade instead of stacking.
        /// </summary>
        private void FadeWater(float endAlpha,float duaring) 
        {
            SpriteRenderer[] water = transform.Find("View2/Character/Water").GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < water.Length; i++)
            {
                water[i].DOKill();
                water[i].DOFade(endAlpha, duaring);
            }
        }

        private int m_towelTweenCount;
        /// <summary>
        /// Each hover lowers the touched water sprite's alpha by 0.02. From full alpha, about 45
        /// hovers bring it below 0.1, at which point it is destroyed with a sparkle and a sound.
        /// </summary>
        public void OnTowelToolHover(CollisionTriggerTool tool) 
        {
            SpriteRenderer water = tool.currentCollider.GetComponent<SpriteRenderer>();
            Color color = water.color;
            color.a -= 0.02f;
            water.color = color;
            if (color.a < 0.1f)
            {
                AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
                ParticleManager.ParticlePlay("NORTATRA/StepParticle", transform, tool.currentCollider.transform.position);
                
                tool.removeIndicator(tool.currentCollider.gameObject.name);
                Destroy(water.gameObject);
                m_waterCount++;
                // On the third water sprite, the drag voice is cleared, the drag is forced to end
                // and the tool finishes. Dragging is disabled once it has returned.
                if (m_waterCount == 3)
                {
                    tool.startDragVoicePath = null;
                    tool.drager.OnEndDrag(null);
                    tool.FinishTool(true);
                    tool.drager.OnTweenOverAction += OnTowelToolBack;
                }
            }
        }

        void OnTowelToolBack(UGUIDrag drag) 
        {
            drag.OnTweenOverAction -= OnTowelToolBack;
            drag.enabled =  false;
        }

        public void OnMakeupToolBeginDrag(MultiScribbleTool tool) 
        {
            // The slider is still hidden only before the first drag. So the paint checkers are
            // registered on every canvas once, and the slider is reset and scaled in.
            if (progressSlider != null &&  !progressSlider.gameObject.activeSelf)
            {
                foreach (RenderTexturePainter renderTP in tool.painterCanvas)
                {
                    renderTP.GetComponent<PaintCheckerFromTexture>().AddChecker();
                }
                progressSlider.value = 0;
                progressSlider.gameObject.SetActive(true);
                progressSlider.transform.DOScale(Vector3.one,0.5f);
            }
            

        }

        public void OnMakeupToolDrag(MultiScribbleTool tool) 
        {
            // The slider shows painterCanvas[3]'s progress divided by completeRate. For example, a
            // Progress of 0.4 with a completeRate of 0.8 reads 0.5.
            progressSlider.value = tool.painterCanvas[3].GetComponent<PaintCompleteChecker>().Progress / tool.completeRate;
            if (tool.painterCanvas[3].GetComponent<MeshRenderer>() != null)
            {
                // Hides that canvas's mesh renderer if it has one that is still enabled.
                if (tool.painterCanvas[3].GetComponent<MeshRenderer>().enabled) 
                {
                    tool.painterCanvas[3].GetComponent<MeshRenderer>().enabled = false;
                }
            }
        }

        public void OnMakeupToolScribbleFinsh(MultiScribbleTool tool) 
        { 
            // On the third scribble finish, the slider is filled and every canvas shows
            // completion. The tool is then returned and finished, and the slider shrinks away
            // after 0.3 s before being deactivated.
            m_completeCount++;

            if (m_completeCount == 3)
            {
                progressSlider.value = 1;
                foreach (RenderTexturePainter item in tool.painterCanvas)
                {
                    item.ShowScribbleComplete();
                }

                UGUIDrag drag = tool.drager;
                drag.BackPosition();
                drag.OnTweenOverAction += OnMakeupToolBack;

                tool.startDragVoicePath = null;
                tool.FinishTool(true);
                progressSlider.transform.DOScale(Vector3.zero,0.5f).SetDelay(0.3f).OnComplete(()=>
                {
                    progressSlider.gameObject.SetActive(false);
                });
                
            }
        }

        void OnMakeupToolBack(UGUIDrag drag) 
        {
            drag.OnTweenOverAction -= OnMakeupToolBack;
            drag.enabled = false;
        }

        public void OnClothesToolBegin(CollisionTriggerTool tool) 
        {
            // Zooms the character's parent out to 0.6 and raises it by 5 units; tooltips turn on
            // only when the move ends. OnClothesToolEnd moves it back by the same relative offset
            // and scales it to 1.5.
            harley.transform.parent.DOScale(Vector3.one*0.6f, 0.3f);
            harley.transform.parent.DOBlendableMoveBy(new Vector3(0, 5, 0), 0.3f).OnComplete(() => 
            {
                m_isClothesToolHovered = false;
                tool.IsShowToolTips = true;
            });

        }

        public void OnClothesToolEnd(CollisionTriggerTool tool) 
        {
            harley.transform.parent.DOScale(Vector3.one * 1.5f, 0.3f);
            harley.transform.parent.DOBlendableMoveBy(new Vector3(0, -5, 0), 0.3f);
            tool.IsShowToolTips = false;
            tool.removeIndicators();
        }

        public void OnClothesToolHover(CollisionTriggerTool tool) 
        {

            // Dresses the character: each slot hides its first variant and shows the second, and
            // the bowknot slot switches to display index 0. The tool is then returned and
            // finished.
            m_isClothesToolHovered = true;
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level2/clothes");
            tool.removeIndicators();
            harley.transform.Find("slots/leg1/leg1").gameObject.SetActive(false);
            harley.transform.Find("slots/leg1/leg2").gameObject.SetActive(true);

            harley.transform.Find("slots/clothing1/clothing1").gameObject.SetActive(false);
            harley.transform.Find("slots/clothing1/clothing2").gameObject.SetActive(true);

            harley.transform.Find("slots/left_hand1/left_hand1").gameObject.SetActive(false);
            harley.transform.Find("slots/left_hand1/left_hand2").gameObject.SetActive(true);

            harley.transform.Find("slots/left_arm1/left_arm1").gameObject.SetActive(false);
            harley.transform.Find("slots/left_arm1/left_arm2").gameObject.SetActive(true);

            harley.transform.Find("slots/right hand 2/right_hand1").gameObject.SetActive(false);
            harley.transform.Find("slots/right hand 2/right hand 2").gameObject.SetActive(true);

            harley.transform.Find("slots/right_arm1/right_arm1").gameObject.SetActive(false);
            harley.transform.Find("slots/right_arm1/right_arm2").gameObject.SetActive(true);

            harley.transform.Find("slots/boot/boot").gameObject.SetActive(false);
            harley.transform.Find("slots/boot/shoes").gameObject.SetActive(true);

            harley.transform.Find("slots/bowknot").GetComponent<Bones2D.Slot>().displayIndex = 0;

            tool.drager.BackPosition();
            tool.FinishTool(true);
        }
    }
}
