/*
 * Runs a multi-step cleaning and decorating scene. Drag tools call these hover handlers with the
 * collider they touch, and each call nudges that collider's sprite alpha until a threshold, then
 * removes the spot and counts it. The soap step raises m_foamCount to 6 and the shower step lowers
 * the same counter back to 0, so the shower can only finish after the soap has. Towel, swab and
 * comb each keep their own counter and finish their tool at a fixed total, then hook a one-shot
 * OnTweenOverAction callback that unsubscribes itself. AddAccessory spawns draggable gem sprites
 * under accessoryContainer.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class CureWingController : MonoBehaviour
    {
        public SpriteRenderer bg;
        public Transform view1, view2;
        public SkeletonAnimation harleyTalk, harleyFinish;

        public Transform water, hand;

        public Transform accessoryContainer;

        /// <summary>
        /// Shared by soap and shower: soap adds one per spot fully shown and finishes at 6; shower
        /// subtracts one per spot removed and finishes at 0.
        /// </summary>
        int m_foamCount;
        /// <summary>
        /// Stored when the soap step finishes, so OnSoapToolBack, which receives only the drag, can
        /// hide the whole tool object.
        /// </summary>
        public CollisionTriggerTool m_soapTool;

        private CollisionTriggerTool m_showerTool;
        /// <summary>
        /// Spots cleared by the towel; six finish the towel tool.
        /// </summary>
        int m_waterCount;

        /// <summary>
        /// Wounds cleared by the swab; three finish the swab tool.
        /// </summary>
        int m_woundCount;
        /// <summary>
        /// Makes the ouch voice play once per wound: set on the first hover of a wound and cleared
        /// when that wound is removed.
        /// </summary>
        bool m_ouch;

        /// <summary>
        /// Spots cleared by the comb; two finish the comb tool.
        /// </summary>
        int m_messyCount;

        /// <summary>
        /// Lets the hand hint animation run only on the first AddAccessory call.
        /// </summary>
        bool m_isAddedAccessory;



        // Use this for initialization
        public void Init()
        {
            bg.sprite = ResManager.Instance.GetAsset("NORTATRA/BackGround/lv2.png", ResManager.AssetPath.StreamingAssets).sprite;
        }



        /// <summary>
        /// Runs on each hover tick while the soap touches a spot. Alpha rises 0.008 per call, so a
        /// spot starting fully transparent needs about 125 calls to reach 1.
        /// </summary>
        public void OnSoapToolHover(CollisionTriggerTool tool)
        {
            SpriteRenderer sp = tool.currentCollider.GetComponent<SpriteRenderer>();
            Color temp = sp.color;
            temp.a += 0.008f;
            sp.color = temp;

            if (temp.a >= 1)
            {
                // Turning off the spot's collider takes it out of collision, so it is not picked
                // up and counted again.
                tool.currentCollider.enabled = false;
                AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
                ParticleManager.ParticlePlay("NORTATRA/StepParticle", transform, tool.currentCollider.transform.position);

                tool.removeIndicator(tool.currentCollider.gameObject.name);

                m_foamCount++;
                // The sixth revealed spot ends the soap step. The callback is attached before
                // BackPosition so OnSoapToolBack runs when the drag's tween completes, and
                // m_soapTool is stored for that callback to use.
                if (m_foamCount == 6)
                {
                    tool.startDragVoicePath = null;
                    tool.drager.OnTweenOverAction += OnSoapToolBack;
                    tool.drager.BackPosition();
                    m_soapTool = tool;
                    tool.FinishTool(false);
                }
            }
        }

        /// <summary>
        /// Runs once after the soap's tween: it unsubscribes itself, hides the soap tool and shows
        /// the shower tool from the UI controller. This is what chains the soap step to the shower
        /// step.
        /// </summary>
        public void OnSoapToolBack(UGUIDrag drag)
        {
            drag.OnTweenOverAction -= OnSoapToolBack;

            m_soapTool.gameObject.SetActive(false);

            CureWingManager.Instance.uiController.showerTool.gameObject.SetActive(true);
        }


        /// <summary>
        /// Turns on the shower tool's tracked colliders when a drag begins; OnShowerToolEnd turns
        /// them off again, so the two calls bracket each drag.
        /// </summary>
        public void OnShowerToolBegin(CollisionTriggerTool tool)
        {
            if (tool.colliders != null)
            {
                foreach (var col in tool.colliders)
                {
                    // The Unity object truth test skips null entries and colliders whose objects
                    // OnShowerToolHover has already destroyed.
                    if (col)
                        col.enabled = true;
                }
            }
        }

        /// <summary>
        /// Fades the hovered spot by 0.02 alpha per call, so a spot at full alpha crosses 0.1 after
        /// about 45 calls. Colliders without a SpriteRenderer are ignored.
        /// </summary>
        public void OnShowerToolHover(CollisionTriggerTool tool)
        {
            SpriteRenderer sp = tool.currentCollider.GetComponent<SpriteRenderer>();
            if (sp != null)
            {
                Color temp = sp.color;
                temp.a -= 0.02f;
                sp.color = temp;

                if (temp.a <= 0.1f)
                {
                    // At the threshold the spot's ColliderEnable partner is switched on and its
                    // sprite fades in over 0.1 s. The spot's indicator is then removed and the
                    // spot is destroyed.
                    tool.currentCollider.transform.GetComponent<ColliderEnable>().SetColliderEnable(true);
                    tool.currentCollider.transform.GetComponent<ColliderEnable>().collider.transform.GetComponent<SpriteRenderer>().DOFade(1, 0.1f);
                    tool.removeIndicator(tool.currentCollider.gameObject.name);
                    AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
                    ParticleManager.ParticlePlay("NORTATRA/StepParticle", transform, tool.currentCollider.transform.position);
                    Destroy(tool.currentCollider.gameObject);

                    // Pairs with the soap's increments: after six soap spots, the sixth shower
                    // removal brings the counter to 0 and ends the shower step.
                    m_foamCount--;
                    if (m_foamCount == 0)
                    {
                        tool.startDragVoicePath = null;
                        // Ending the drag from code releases the tool. OnShowerToolBack then
                        // disables the drag once OnTweenOverAction fires.
                        tool.drager.OnEndDrag(null);
                        tool.FinishTool(true);
                        m_showerTool = tool;
                        tool.drager.OnTweenOverAction += OnShowerToolBack;

                        AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level5/shower_fresh");
                    }
                }
            }
        }

        public void OnShowerToolEnd(CollisionTriggerTool tool)
        {
            if (tool.colliders != null)
            {
                foreach (var col in tool.colliders)
                {
                    if (col)
                        col.enabled = false;
                }
            }
        }

        /// <summary>
        /// One-shot: it unsubscribes itself, then disables the UGUIDrag so the finished tool stops
        /// responding to drags.
        /// </summary>
        void OnShowerToolBack(UGUIDrag drag)
        {
            drag.OnTweenOverAction -= OnShowerToolBack;

            drag.enabled = false;
        }

        /// <summary>
        /// Uses the same fade as the shower (0.02 per call, threshold 0.1), but counts up with its
        /// own m_waterCount and leaves ColliderEnable alone.
        /// </summary>
        public void OnTowelToolHover(CollisionTriggerTool tool)
        {
            SpriteRenderer sp = tool.currentCollider.GetComponent<SpriteRenderer>();
            Color temp = sp.color;
            temp.a -= 0.02f;
            sp.color = temp;

            if (temp.a <= 0.1f)
            {
                tool.removeIndicator(tool.currentCollider.gameObject.name);
                AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
                ParticleManager.ParticlePlay("NORTATRA/StepParticle", transform, tool.currentCollider.transform.position);
                Destroy(tool.currentCollider.gameObject);

                m_waterCount++;
                if (m_waterCount == 6)
                {
                    tool.startDragVoicePath = null;
                    tool.drager.OnEndDrag(null);
                    tool.FinishTool(true);
                    tool.drager.OnTweenOverAction += OnTowelToolBack;
                }
            }
        }

        /// <summary>
        /// Same one-shot unsubscribe-and-disable pattern as OnShowerToolBack.
        /// </summary>
        void OnTowelToolBack(UGUIDrag drag)
        {
            drag.OnTweenOverAction -= OnTowelToolBack;

            drag.enabled = false;
        }

        /// <summary>
        /// Swab wounds fade fastest, at 0.06 per call, so a wound at full alpha clears in about 15
        /// calls (1 - 0.06 × 15 = 0.1).
        /// </summary>
        public void OnSwabToolHover(CollisionTriggerTool tool)
        {
            if (!m_ouch)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level5/ouch");
                m_ouch = true;
            }

            SpriteRenderer sp = tool.currentCollider.GetComponent<SpriteRenderer>();
            Color temp = sp.color;
            temp.a -= 0.06f;
            sp.color = temp;

            if (temp.a <= 0.1f)
            {
                tool.removeIndicator(tool.currentCollider.gameObject.name);
                AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
                ParticleManager.ParticlePlay("NORTATRA/StepParticle", transform, tool.currentCollider.transform.position);
                Destroy(tool.currentCollider.gameObject);

                m_woundCount++;
                m_ouch = false;
                // The third cleared wound finishes the swab and attaches OnSwabToolBack.
                if (m_woundCount == 3)
                {
                    tool.startDragVoicePath = null;
                    tool.drager.OnEndDrag(null);
                    tool.FinishTool(true);
                    tool.drager.OnTweenOverAction += OnSwabToolBack;
                }
            }
        }

        void OnSwabToolBack(UGUIDrag drag)
        {
            drag.OnTweenOverAction -= OnSwabToolBack;

            drag.enabled = false;
        }



        /// <summary>
        /// The comb fades slowest, at 0.01 per call, so a spot needs about 90 calls to go from full
        /// alpha to 0.1. Two spots finish the tool and play the much_better voice.
        /// </summary>
        public void OnCombToolHover(CollisionTriggerTool tool)
        {
            SpriteRenderer sp = tool.currentCollider.GetComponent<SpriteRenderer>();
            Color temp = sp.color;
            temp.a -= 0.01f;
            sp.color = temp;

            if (temp.a <= 0.1f)
            {
                tool.removeIndicator(tool.currentCollider.gameObject.name);
                AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
                ParticleManager.ParticlePlay("NORTATRA/StepParticle", transform, tool.currentCollider.transform.position);
                Destroy(tool.currentCollider.gameObject);

                m_messyCount++;
                if (m_messyCount == 2)
                {
                    tool.startDragVoicePath = null;
                    tool.drager.OnEndDrag(null);
                    tool.FinishTool(true);
                    tool.drager.OnTweenOverAction += OnCombToolBack;
                    AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level5/much_better");
                }
            }
        }

        void OnCombToolBack(UGUIDrag drag)
        {
            drag.OnTweenOverAction -= OnCombToolBack;

            drag.enabled = false;
        }

        /// <summary>
        /// A hit sends the diamond tool straight back, adds the DiamondIcons/Item_1 gem found under
        /// the tool's root, and switches the bottom bar to gemIconsBar.
        /// </summary>
        public void OnDiamondToolHover(CollisionTriggerTool tool)
        {
            tool.removeIndicators();
            tool.drager.BackPosition();

            AddAccessory(tool.transform.root.Find("DiamondIcons/Item_1").gameObject);
            CureWingManager.Instance.uiController.ShowBottomSecondBar(CureWingManager.Instance.uiController.gemIconsBar);
        }


        /// <summary>
        /// Builds a draggable gem sprite from go's child Icon image at accessoryContainer's local
        /// origin. Once the container holds 20 children, the call only plays an error sound.
        /// </summary>
        public void AddAccessory(GameObject go)
        {
            // On the first call only, the hand hint appears at the container and moves to local
            // (1, 1.5) over 1 s. SetLoops(2) runs that move twice before the hand is hidden.
            if (!m_isAddedAccessory)
            {
                hand.gameObject.SetActive(true);
                hand.position = accessoryContainer.position;
                hand.DOLocalMove(new Vector2(1, 1.5f), 1).SetLoops(2).OnComplete(() =>
                    {
                        hand.gameObject.SetActive(false);
                    });

                m_isAddedAccessory = true;
            }
            // The limit counts every child of accessoryContainer, so any other object parented
            // there also uses up one of the 20 slots.
            if (accessoryContainer.childCount < 20)
            {
                Image img = go.transform.Find("Icon").GetComponent<Image>();

                GameObject gem = new GameObject(img.sprite.name);
                gem.transform.parent = accessoryContainer;
                gem.transform.localPosition = new Vector3(0, 0, 0);
                gem.transform.localScale = Vector3.one;

                SpriteRenderer gemRenderer = gem.AddComponent<SpriteRenderer>();
                // The SpriteDragLayer layer, the matching raycast mask and the trigger collider
                // let SpriteDrag pick the gem by raycasting only that layer.
                gemRenderer.transform.gameObject.layer = LayerMask.NameToLayer("SpriteDragLayer");
                gemRenderer.sprite = img.sprite;
                gemRenderer.sortingLayerName = "Default";
                gemRenderer.sortingOrder = 8;
                BoxCollider2D gemCollider = gem.AddComponent<BoxCollider2D>();
                gemCollider.size = new Vector2(0.5f, 0.5f);
                gemCollider.isTrigger = true;
                SpriteDrag drager = gem.AddComponent<SpriteDrag>();
                drager.dragRayCastMask = 1 << LayerMask.NameToLayer("SpriteDragLayer");
                drager.dragCheckUGUI = true;
                drager.dragOffsetZ = -1;
                drager.isDragOriginPoint = true;
                drager.dragOffset = new Vector2(-0.15f, 0.15f);

                // On drop, scale resets to 1. A gem whose position lies over no Default-layer
                // collider is destroyed; a gem over one stays where it was dropped.
                drager.OnEndDragAction += (obj) =>
                {
                    obj.transform.localScale = Vector3.one;
                    Collider2D[] cols = Physics2D.OverlapPointAll(obj.transform.position, 1 << LayerMask.NameToLayer("Default"));
                    if (cols == null || cols.Length == 0)
                    {
                        Transform temp = obj.transform;
                        Destroy(obj);
                        temp.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
                        {
                            Destroy(temp.gameObject);
                        });
                    }

                };
                // While dragging away from any Default-layer collider, the gem wobbles in scale by
                // sin(frameCount) × 0.1, between 0.9 and 1.1. Over a collider it is shown at 1.2
                // as a drop hint.
                drager.OnDragAction += (obj) =>
                {
                    Collider2D[] cols = Physics2D.OverlapPointAll(obj.transform.position, 1 << LayerMask.NameToLayer("Default"));
                    if (cols == null || cols.Length == 0)
                    {
                        float temp = Mathf.Sin(Time.frameCount) * 0.1f;
                        drager.transform.localScale = new Vector3(1 + temp, 1 + temp, 1);
                    }
                    else
                    {
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localScale *= 1.2f;
                    }
                };
            }
            else
            {
                AudioManager.Instance.PlaySoundEffect("UI/Error", 1f, 0.2f);
            }
        }
    }

}
