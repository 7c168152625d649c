/*
 * Drives the scripted steps of an antidote-brewing scene. Tool callbacks (glass, tweezers, grass,
 * doll, stick, bottle) each take a tool, lock or retarget it, run tweens, particles and sounds,
 * then call FinishTool and send the tool home. Most steps that send a tool home hook a handler
 * onto drager.OnTweenOverAction; the handler unsubscribes itself once the return tween ends, and
 * all but the stick's also disable the drag. State shared across calls includes the glass tool and
 * its Animator polled in Update, the tweezers' CleanStep and feather counter, and the stick tool
 * with the drag counter that feeds the slider.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    /// <summary>
    /// 制作解药
    /// </summary>
    public class MakeAntidoteController : MonoBehaviour
    {
        public SpriteRenderer bg1;
        public SpriteRenderer bg2;
        public SpriteRenderer ice;

        public SkeletonAnimation harley;
        public SkeletonAnimation willianTalk;
        public SkeletonAnimation harleyTalk;

        public Sprite emptyGlass;
        public Transform liquid;
        public Transform grass;

        public Material ordorMat;
        /// <summary>
        /// Captured in Init from the liquid renderer so StopOderEffect can put it back after
        /// ordorMat is swapped in; Init must run before any odor effect ends.
        /// </summary>
        Material m_defaultMat;

        public Transform featherCol;
        public Sprite moveingSprite;
        public Transform placeCol;
        public Transform feather;
        /// <summary>
        /// Tweezers phase: OnTweezersToolBegin sets CleanStart, the first hover moves it to
        /// SpirteIn, and the second moves it to CleanEnd, where further hovers do nothing until
        /// Begin resets it.
        /// </summary>
        CleanStep m_cleanStep;

        public Transform bottle;
        public Sprite filledBottle;

        public Transform stickSpriteDragTool;
        public Slider slider;

        public Transform hand;

        public enum CleanStep
        {
            None = 0,
            CleanStart,
            SpirteIn,
            SpirtePlaced,
            CleanEnd
        }

        /// <summary>
        /// Loads the three background sprites from StreamingAssets through ResManager and caches
        /// the liquid's starting material.
        /// </summary>
        public void Init()
        {
            bg1.sprite = ResManager.Instance.GetAsset("NORTATRA/BackGround/lv3_1.png", ResManager.AssetPath.StreamingAssets).sprite;
            bg2.sprite = ResManager.Instance.GetAsset("NORTATRA/BackGround/lv4.png", ResManager.AssetPath.StreamingAssets).sprite;
            ice.sprite = ResManager.Instance.GetAsset("NORTATRA/BackGround/ice.png", ResManager.AssetPath.StreamingAssets).sprite;
            m_defaultMat = liquid.GetComponent<SpriteRenderer>().material;
        }



        /// <summary>
        /// Kept so Update can finish this tool once its Animator has played through.
        /// </summary>
        CollisionTriggerTool m_glassFilledTool;

        /// <summary>
        /// 杯子交互到
        /// </summary>
        /// <param name="tool"></param>
        public void OnGlassFilledToolHover(CollisionTriggerTool tool)
        {
            m_glassFilledTool = tool;
            // Assigning anim starts the polling in Update, and animPlayed keeps the finish
            // sequence there to a single run.
            anim = tool.toolSkeleton.GetComponent<Animator>();

            tool.SetDragEnable(false);
            // Drag is switched off while the tool tweens over 0.5 s to a point 0.7 left of and 3
            // above the hit collider's center.
            tool.transform.DOMove(new Vector2(tool.currentCollider.bounds.center.x - 0.7f, tool.currentCollider.bounds.center.y + 3), 0.5f).OnComplete(() =>
            {
                tool.toolSkeleton.DOScale(Vector3.one, 0.5f);
                // The liquid rises to local Y 0.85 over 1.5 s, starting 1 s after the pour begins.
                liquid.DOLocalMoveY(0.85f, 1.5f).SetDelay(1);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/milk", 1.2f);
                tool.changeToolAnim(true);
                tool.removeIndicator(tool.currentCollider.gameObject.name);
            });
        }


        private void Update()
        {
            if (anim && !animPlayed)
            {
                // normalizedTime reaches 1 when layer 0's current state has played through once.
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    animPlayed = true;
                    m_glassFilledTool.changeToolAnim(false);
                    m_glassFilledTool.tool_default_Image.sprite = emptyGlass;
                    m_glassFilledTool.drager.BackPosition();
                    m_glassFilledTool.onToolFinish.AddListener(MakeAntidoteManager.Instance.uiController.CupToolFinished);
                    m_glassFilledTool.FinishTool(true);
                    // The handler removes itself on its first call, so it reacts to this return
                    // only.
                    m_glassFilledTool.drager.OnTweenOverAction += GlassToolBack;
                }
            }
        }

        private void GlassToolBack(UGUIDrag drag)
        {
            m_glassFilledTool.drager.OnTweenOverAction -= GlassToolBack;
            drag.enabled = false;
        }

        private bool animPlayed = false;
        private Animator anim;

        CollisionTriggerTool m_tweezersTool;
        /// <summary>
        /// Counts placed feathers; it picks the next child of feather to reveal, and reaching 3
        /// finishes the tweezers.
        /// </summary>
        int featherIndex = 0;
        /// <summary>
        /// 镊子开始交互
        /// </summary>
        /// <param name="tool"></param>
        public void OnTweezersToolBegin(CollisionTriggerTool tool) {
            m_tweezersTool = tool;
            SetTarget(featherCol);
            m_cleanStep = CleanStep.CleanStart;
        }

        /// <summary>
        /// 镊子交互到指导位置
        /// </summary>
        /// <param name="tool"></param>
        public void OnTweezersToolHover(CollisionTriggerTool tool)
        {
            // First hover, at the feather: switch to the carrying sprite and retarget the tool to
            // placeCol.
            if (m_cleanStep == CleanStep.CleanStart)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Tools/largemetalclippers");
                tool.tool_default_Image.sprite = moveingSprite;
                tool.tool_default_Image.SetNativeSize();
                tool.removeIndicators();
                SetTarget(placeCol);
                tool.showIndicators();
                m_cleanStep = CleanStep.SpirteIn;
            }
            else if (m_cleanStep == CleanStep.SpirteIn)
            {
                // Second hover, at the drop spot: send the tool back, restore its sprite and
                // reveal the next feather child.
                tool.drager.BackPosition();
                tool.tool_default_Image.sprite = tool.cacheDefaultSprite;
                tool.removeIndicators();
                feather.GetChild(featherIndex++).gameObject.SetActive(true);
                m_cleanStep = CleanStep.CleanEnd;
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Tools/place");
                // Example: hovers reveal child 0, 1 and 2, and featherIndex goes 1, 2, 3; only the
                // third placement finishes the tool.
                if (featherIndex == 3)
                {
                    tool.FinishTool(true);
                    tool.drager.OnTweenOverAction += OnTweezersToolBack;
                }
            }
        }
        /// <summary>
        /// 设置镊子的交互容器
        /// </summary>
        /// <param name="target"></param>
        private void SetTarget(Transform target)
        {
            // Needs m_tweezersTool, which OnTweezersToolBegin sets; UpdateContainer makes the tool
            // use the new container.
            m_tweezersTool.collidersContainer = target;
            m_tweezersTool.UpdateContainer();
        }


        private void OnTweezersToolBack(UGUIDrag drag)
        {
            drag.OnTweenOverAction -= OnTweezersToolBack;
            drag.enabled = false;
            // Tints the liquid, shrinks every feather child to zero over 2 s after a 1 s delay,
            // and schedules the effect's end.
            StartOderEffect();
            for (int i = 0; i < feather.childCount; i++)
            {
                feather.GetChild(i).DOScale(Vector3.zero, 2f).SetDelay(1);
            }
            StartCoroutine(StopOderEffect());
        }

        /// <summary>
        /// 草交互到指定位置
        /// </summary>
        /// <param name="tool"></param>
        public void OnGrassToolHover(CollisionTriggerTool tool)
        {
            // A single hover completes the grass step: the grass appears and the tool heads home.
            tool.removeIndicators();
            tool.drager.BackPosition();
            grass.gameObject.SetActive(true);
            tool.FinishTool(true);
            tool.drager.OnTweenOverAction += GrassToolBack;
        }

        private void GrassToolBack(UGUIDrag drag)
        {
            drag.OnTweenOverAction -= GrassToolBack;
            drag.enabled = false;
            StartOderEffect();
            for (int i = 0; i < grass.childCount; i++)
            {
                // 草消失动画
                grass.GetChild(i).DOScale(Vector3.zero, 2f).SetDelay(1);
            }
            StartCoroutine(StopOderEffect());
        }

        /// <summary>
        /// Finds "Smoke" under liquid and "BoilingParticle" beside it by name, so those objects
        /// must exist.
        /// </summary>
        private void StartOderEffect()
        {
            //水变色
            liquid.GetComponent<SpriteRenderer>().material = ordorMat;
            //开始冒烟
            liquid.Find("Smoke").GetComponent<ParticleSystem>().Play();
            // 持续冒泡
            liquid.parent.Find("BoilingParticle").GetComponent<ParticleSystem>().Play();
        }
        /// <summary>
        /// Timeline: smoke stops at 2 s; at 3 s the material and bubbling revert, which is when the
        /// 1 s delayed, 2 s shrink also ends.
        /// </summary>
        IEnumerator StopOderEffect()
        {
            yield return new WaitForSeconds(2);
            liquid.Find("Smoke").GetComponent<ParticleSystem>().Stop();

            yield return new WaitForSeconds(1);
            // 水变回默认色
            liquid.GetComponent<SpriteRenderer>().material = m_defaultMat;
            liquid.parent.Find("BoilingParticle").GetComponent<ParticleSystem>().Stop();
        }

        /// <summary>
        /// 牌牌与锅交互
        /// </summary>
        /// <param name="tool"></param>
        public void OnDollToolHover(CollisionTriggerTool tool)
        {
            // The tool flies over 1.5 s to 2 above the collider center, then plays its skeleton
            // animation, particles and voice.
            tool.removeIndicators();
            tool.SetDragEnable(false);
            tool.transform.DOMove(new Vector2(tool.currentCollider.bounds.center.x - 0.7f, tool.currentCollider.bounds.center.y + 2), 1.5f).OnComplete(() =>
            {
                tool.toolSkeleton.DOScale(Vector3.one, 0.5f);
                tool.changeToolAnim(true);
                tool.transform.Find("Particle").GetComponent<ParticleSystem>().Play();
                StartCoroutine(WaitDollToolFinish(tool));
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level4/wudu");
            });
        }

        /// <summary>
        /// After arrival: the circle particles run from 2.5 s to 4.5 s, then the animation stops
        /// and the tool is sent back; the last 1 s wait has nothing after it.
        /// </summary>
        IEnumerator WaitDollToolFinish(CollisionTriggerTool tool)
        {
            yield return new WaitForSeconds(2.5f);
            // 圆形灵气泡泡
            liquid.parent.Find("CircleParticle").GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(2);
            tool.changeToolAnim(false);

            liquid.parent.Find("CircleParticle").GetComponent<ParticleSystem>().Stop();

            tool.drager.BackPosition();
            tool.FinishTool(true);
            tool.drager.OnTweenOverAction += DollToolBack;

            yield return new WaitForSeconds(1);
        }

        /// <summary>
        /// 牌牌返回到原始位置
        /// </summary>
        /// <param name="drag"></param>
        private void DollToolBack(UGUIDrag drag)
        {
            drag.OnTweenOverAction -= DollToolBack;
            drag.enabled = false;
        }

        /// <summary>
        /// Saved so the drag callback and OnStickToolBack can reactivate, return and hide this
        /// tool.
        /// </summary>
        CollisionTriggerTool m_stickTool;
        /// <summary>
        /// 棍子与锅交互
        /// </summary>
        /// <param name="tool"></param>
        public void OnStickToolHover(CollisionTriggerTool tool)
        {
            tool.removeIndicators();
            tool.SetDragEnable(false);
            // 使棍子移动到拖拽区域
            tool.transform.DOMove(stickSpriteDragTool.position, 1f).OnComplete(() =>
            {
                //开始拖拽
                stickSpriteDragTool.gameObject.SetActive(true);
                tool.gameObject.SetActive(false);
                slider.transform.DOScale(Vector3.one * 0.8f, 0.5f);

                hand.gameObject.SetActive(true);
                hand.localPosition = new Vector3(-0.27f, 1.96f);
                hand.DOLocalMoveX(1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            });
            // Assigned at once rather than in OnComplete, so it is set before any drag callback
            // can arrive.
            m_stickTool = tool;
            PlayStirEffect();
        }

        /// <summary>
        /// While a burst is running, extra PlayStirEffect calls are ignored, so the 0.5 s stop
        /// coroutine never stacks.
        /// </summary>
        bool m_isPlayStirEffect = false;
        /// <summary>
        /// 播放搅拌效果
        /// </summary>
        private void PlayStirEffect()
        {
            if (!m_isPlayStirEffect)
            {
                m_isPlayStirEffect = true;
                liquid.parent.Find("BoilingParticle").GetComponent<ParticleSystem>().Play();
                StartCoroutine(StopStirEffect());
            }
        }

        IEnumerator StopStirEffect()
        {
            yield return new WaitForSeconds(0.5f);
            m_isPlayStirEffect = false;
            liquid.parent.Find("BoilingParticle").GetComponent<ParticleSystem>().Stop();
        }

        /// <summary>
        /// Reveals the bottle tool on the UI controller, hides the stick and collapses the slider.
        /// </summary>
        private void OnStickToolBack(UGUIDrag drag)
        {
            drag.OnTweenOverAction -= OnStickToolBack;
            MakeAntidoteManager.Instance.uiController.bottleTool.gameObject.SetActive(true);
            m_stickTool.gameObject.SetActive(false);
            slider.transform.DOScale(Vector3.zero, 0.5f);
        }

        /// <summary>
        /// Each drag call raises this, and the slider increment grows with it, so the filling
        /// speeds up.
        /// </summary>
        int m_stickToolCount = 0;
        /// <summary>
        /// 拖动棍子
        /// </summary>
        /// <param name="tool"></param>
        public void OnStickSpriteDrag(SpriteDragTool tool)
        {
            m_stickToolCount++;
            // The nth call adds n/10000, so after n calls the slider holds n(n+1)/20000 from 0:
            // 140 calls give 0.987 and 141 give about 1.001.
            slider.value += m_stickToolCount / 10000f;
            // Exact equality works because Slider clamps value to maxValue, so an overshoot past 1
            // lands on exactly 1 when maxValue is 1.
            if (slider.value == 1)
            {
                //如果拖拽满，隐藏拖拽工具，棍子返回
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level4/almost_done");
                // Reset so any later round starts slowly again.
                m_stickToolCount = 0;
                tool.GetComponent<BoxCollider2D>().enabled = false;
                tool.gameObject.SetActive(false);

                // Started on this controller because the tool's object was just deactivated, and
                // Unity cannot start coroutines on inactive objects.
                StartCoroutine(tool.ClearHoverSound());


                m_stickTool.gameObject.SetActive(true);
                m_stickTool.removeIndicators();
                m_stickTool.drager.BackPosition();
                m_stickTool.drager.OnTweenOverAction += OnStickToolBack;
                m_stickTool.FinishTool(false);
            }
        }

        /// <summary>
        /// 光瓶交互到指定位置
        /// </summary>
        /// <param name="tool"></param>
        public void OnBottleToolHover(CollisionTriggerTool tool)
        {
            // The tool is hidden, and both its image and cached default become filledBottle, so it
            // comes back showing a full bottle.
            tool.removeIndicators();
            tool.SetDragEnable(false);
            tool.gameObject.SetActive(false);
            tool.tool_default_Image.sprite = filledBottle;
            tool.cacheDefaultSprite = filledBottle;
            bottle.Find("Bottle").gameObject.SetActive(true);
            // Timeline: the cap moves from 0.5 s to 1.0 s; the liquid fades in from 2.5 s to 4.3
            // s; the cap closes by 4.8 s, and then the tool reappears and returns home.
            bottle.Find("Bottle/Cap").DOLocalMove(new Vector3(0.69f, -1, 0), 0.5f).
                SetDelay(0.5f)
                .OnComplete(() =>
                 {
                     bottle.Find("ProductParticleSystem").GetComponent<ParticleSystem>().Play();
                     AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/MagicWand", 1, 0.8f);
                     bottle.Find("Bottle/Liquid").GetComponent<SpriteRenderer>().DOFade(1, 1.8f).SetDelay(1.5f)
                     .OnComplete(() =>
                     {
                         bottle.Find("Bottle/Cap").DOLocalMove(new Vector3(0, 0.87f), 0.5f)
                         .OnComplete(() =>
                         {
                             tool.FinishTool(true);
                             tool.gameObject.SetActive(true);
                             tool.drager.BackPosition();
                             bottle.gameObject.SetActive(false);
                         });
                     });
                 });
        }
    }
}
