/*
 * Drives the necklace level's scene objects in response to tool hovers. The sandpaper and towel
 * hovers lower the alpha of whatever sprite the tool touches by 0.02 per call, and destroy that
 * sprite once alpha drops below 0.1. Each path counts its removals and finishes its tool at 3
 * removals for sandpaper and 4 for towel. The chain, shape and gem hovers send the tool back and
 * swap the matching sprite, loaded from StreamingAssets. The clean hover plays a scripted pouring
 * tween, reveals the water sprites and hands over to the towel tool through OnToolBack.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class NecklaceController : MonoBehaviour
    {
        public SpriteRenderer bg;
        public Spine.Unity.SkeletonAnimation haley;
        public SpriteRenderer chain;
        /// <summary>
        /// 宝石的形状
        /// </summary>
        public SpriteRenderer shape;
        /// <summary>
        /// 宝石
        /// </summary>
        public SpriteRenderer gem;
        public Transform water;
        public ParticleSystem chainReplaceParticle;
        public ParticleSystem gemReplaceParticle;
        public ParticleSystem shapeParticle;
        /// <summary>
        /// The count is compared with == 3, so only the third destroyed sprite triggers the finish;
        /// it is never reset here.
        /// </summary>
        private int m_dirtyCount;
        /// <summary>
        /// Kept so that OnSandpaperToolBack, which receives only the drag, can reach this tool.
        /// </summary>
        private CollisionTriggerTool m_sandpaperTool;
        private CollisionTriggerTool m_cleanTool;
        private int m_waterCount;
        private CollisionTriggerTool m_towelTool;

        public void Init()
        {
            bg.sprite = ResManager.Instance.GetAsset("NORTATRA/BackGround/lv1.png", ResManager.AssetPath.StreamingAssets).sprite;
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "NecklaceMake/chain1.png", chain);
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "NecklaceMake/shape1.png", shape);
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "NecklaceMake/gem1.png", gem);
        }

        public void OnSandpaperToolHover(CollisionTriggerTool tool)
        {
            SpriteRenderer item = tool.currentCollider.GetComponent<SpriteRenderer>();
            Color col = item.color;
            // A sprite that starts fully opaque needs around 45 hover calls before its alpha falls
            // below 0.1.
            col.a -= 0.02f;
            item.color = col;
            if (col.a < 0.1f)
            {
                AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
                ParticleManager.ParticlePlay("NORTATRA/StepParticle", transform, tool.currentCollider.transform.position);
                // The indicator is removed by the collider object's name, so indicator keys must
                // match those object names.
                tool.removeIndicator(tool.currentCollider.gameObject.name);
                Destroy(item.gameObject);
                m_dirtyCount++;
                if (m_dirtyCount == 3)
                {
                    m_sandpaperTool = tool;
                    tool.startDragVoicePath = null;
                    // The drag is ended by force before the finish. The handler subscribed next
                    // then runs when the drag's tween is over and stops the sandpaper image from
                    // taking raycasts.
                    tool.drager.OnEndDrag(null);
                    tool.FinishTool(true);
                    tool.drager.OnTweenOverAction += OnSandpaperToolBack;
                }
            }
        }

        private void OnSandpaperToolBack(UGUIDrag drag)
        {
            m_sandpaperTool.GetComponent<Image>().raycastTarget = false;
        }

        public void OnChainToolHover(CollisionTriggerTool tool)
        {
            // Dragging is switched off before the tool is sent back, so the tool cannot be dragged
            // again after this hover.
            tool.SetDragEnable(false);
            tool.drager.BackPosition();
            tool.removeIndicators();
            ChageChain(1);
        }

        public void ChageChain(int i)
        {

            System.Random rd = new System.Random();
            // Next(0, 10) returns 0 to 9, and values 4 to 9 pass this check. The voice line
            // therefore plays on 6 of the 10 outcomes, about 60% of calls.
            int roll = rd.Next(0, 10);
            if (roll >= 4)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level1/chain", 1f, 0.3f, true);
            }
            AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
            AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
            chainReplaceParticle.Play();
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "NecklaceMake/chain" + i + ".png", chain);
        }

        public void OnShapeToolHover(CollisionTriggerTool tool)
        {
            // The shape hover always loads shape1.png, whatever the tool.
            tool.drager.BackPosition();
            tool.removeIndicators();
            ChangeShape(1);
        }

        public void ChangeShape(int i)
        {
            shapeParticle.Play();
            AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "NecklaceMake/shape" + i + ".png", shape);
        }

        public void OnGemToolHover(CollisionTriggerTool tool)
        {
            tool.drager.BackPosition();
            tool.removeIndicators();
            gemReplaceParticle.Play();
            AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
            // The hover always loads gem1.png. ChangeGem takes an index and adds the chance voice
            // line.
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "NecklaceMake/gem1.png", gem);
        }

        public void ChangeGem(int i)
        {
            System.Random rd = new System.Random();
            int roll = rd.Next(0, 10);
            if (roll >= 4)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level1/gem", 1f, 0.3f, true);
            }
            gemReplaceParticle.Play();
            AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "NecklaceMake/gem" + i + ".png", gem);
        }

        public void OnCleanToolHover(CollisionTriggerTool tool)
        {
            tool.SetDragEnable(false);
            tool.removeIndicators();

            // Stored so that OnToolBack can hide this tool after it returns.
            m_cleanTool = tool;
            var seq = DOTween.Sequence();
            // The sequence moves the tool to the fixed world point (0.7, 0.4) in 0.5 s and starts
            // the water sound and the tool's "water" child particle. It then runs four 0.3 s
            // rotations, for 1.7 s in total before OnComplete.
            seq.Append(tool.drager.dragTarget.DOMove(new Vector2(0.7f, 0.4f), 0.5f).OnComplete(() =>
            {
                AudioManager.Instance.PlayMusic("NORTATRA/Effect/water");
                tool.drager.dragTarget.Find("water").GetComponent<ParticleSystem>().Play();
            }));
            seq.Append(tool.drager.dragTarget.DORotate(new Vector3(0f, 0f, -20f), 0.3f));
            seq.Append(tool.drager.dragTarget.DORotate(new Vector3(0f, 0f, 40f), 0.3f));
            seq.Append(tool.drager.dragTarget.DORotate(new Vector3(0f, 0f, -20f), 0.3f));
            seq.Append(tool.drager.dragTarget.DORotate(new Vector3(0f, 0f, 40f), 0.3f));
            seq.OnComplete(() =>
            {
                AudioManager.Instance.StopMusicByPath("NORTATRA/Effect/water");
                tool.drager.dragTarget.Find("water").GetComponent<ParticleSystem>().Stop();
                tool.drager.BackPosition();
                // OnToolBack hides this cleaning tool and enables the towel tool once the drag's
                // tween is over.
                tool.drager.OnTweenOverAction += OnToolBack;
                tool.FinishTool(false);
                // The water object is activated first, then each of its sprites is faded to full
                // alpha over 0.5 s.
                water.gameObject.SetActive(true);
                foreach (SpriteRenderer spr in water.GetComponentsInChildren<SpriteRenderer>())
                {
                    spr.DOFade(1, 0.5f);
                }
            });
        }

        public void OnToolBack(UGUIDrag drag)
        {
            m_cleanTool.gameObject.SetActive(false);
            // This relies on NecklaceManager.Instance, which NecklaceManager sets in its Awake.
            NecklaceManager.Instance.uiController.towelTool.gameObject.SetActive(true);
        }

        public void OnTowelToolHover(CollisionTriggerTool tool)
        {
            SpriteRenderer item = tool.currentCollider.GetComponent<SpriteRenderer>();
            Color col = item.color;
            col.a -= 0.02f;
            item.color = col;
            if (col.a < 0.1f)
            {
                AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/shiny");
                ParticleManager.ParticlePlay("NORTATRA/StepParticle", transform, tool.currentCollider.transform.position);
                tool.removeIndicator(tool.currentCollider.gameObject.name);
                Destroy(item.gameObject);
                m_waterCount++;
                // Only the fourth removal finishes the towel tool. At that point the gem is set to
                // plain white and the clean voice line plays.
                if (m_waterCount == 4)
                {
                    m_towelTool = tool;
                    tool.startDragVoicePath = null;
                    tool.drager.OnEndDrag(null);
                    gem.color = Color.white;
                    tool.FinishTool(true);
                    tool.drager.OnTweenOverAction += OnTowelToolBack;
                    AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level1/clean", 1f, 0.3f, true);
                }
            }
        }

        private void OnTowelToolBack(UGUIDrag drag)
        {
            // The handler unsubscribes itself, so later tweens on this drag do not run it again.
            drag.OnTweenOverAction -= OnTowelToolBack;
            m_towelTool.GetComponent<Image>().raycastTarget = false;
        }
    }
}
