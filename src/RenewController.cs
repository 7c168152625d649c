/*
 * Runs the level's hands-on tasks by reacting to tool events: it zooms the character, walks the
 * tweezers through a pick-then-place state machine, reveals cream, stitches holes along six-point
 * paths, and drives the cup and magic-stick popups and animations. Hover handlers set m_toolHover,
 * which stops a pending ZoomIn from bringing tooltips back. The tweezers handlers share
 * m_cleanStep and m_tweezersTool, so OnTweezersToolBegin must run before any tweezers hover. Each
 * finished task hides the first UI bar, and a coroutine later restores the targets and shows the
 * bar again, so the task can be repeated.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    public class RenewController : MonoBehaviour
    {
        public SpriteRenderer bg1;
        public SpriteRenderer bg2;
        public SkeletonAnimation harley;
        public SkeletonAnimation cici;
        public Transform character;

        // 骨肉层
        public Transform spritesLayer;

        // 修剪
        CleanStep m_cleanStep = CleanStep.None;
        /// <summary>
        /// Set true by the tweezers and cream hover handlers and reset only by ZoomOut; ZoomIn's
        /// completion callback reads it so tooltips do not reappear once the tool has already
        /// reached a target.
        /// </summary>
        bool m_toolHover = false;
        /// <summary>
        /// Tweezers progress in order: CleanStart from OnTweezersToolBegin, SpirteIn when a whisker
        /// is picked up, SpirtePlaced when it reaches the plate, and CleanEnd when the plate
        /// reports the placement through onToPlate.
        /// </summary>
        public enum CleanStep
        {
            None,
            CleanStart,
            SpirteIn,
            SpirtePlaced,
            CleanEnd,
        }
        public Transform vibrissa;
        public Sprite moveingSprite;
        /// <summary>
        /// Overwritten at runtime with the sprite of the whisker that was picked up, so any value
        /// set in the inspector is replaced on the first pickup.
        /// </summary>
        public Sprite PlaceSprite;
        public Plate plate;
        CollisionTriggerTool m_tweezersTool;
        /// <summary>
        /// Counts pieces placed on the plate; the second placement ends the tweezers task and
        /// resets it to zero.
        /// </summary>
        int m_cleanedCount = 0;

        public SpriteRenderer hole1;
        public SpriteRenderer hole2;
        public SpriteRenderer hole3;
        [HideInInspector]
        public int creamCount = 0;
        CollisionTriggerTool m_creamTool;
        /// <summary>
        /// Counts holes whose stitching sequence has finished; the third finishes the needle task.
        /// </summary>
        int m_needleToolCount = 0;
        CollisionTriggerTool m_needleTool;

        // 魔棒
        public Transform magicStick;

        /// <summary>
        /// Called from RenewManager.Init. Each hole's base sprite path comes from its GameObject
        /// name: a hole named "hole1" loads Renew/hole1.png under FileUtil.pathPrex, and RenewHole
        /// reloads the same path when holes are restored.
        /// </summary>
        public void Init()
        {
            bg1.sprite = ResManager.Instance.GetAsset("NORTATRA/BackGround/lv3_1.png", ResManager.AssetPath.StreamingAssets).sprite;
            bg2.sprite = ResManager.Instance.GetAsset("NORTATRA/BackGround/lv3_2.png", ResManager.AssetPath.StreamingAssets).sprite;
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Renew/" + hole1.name + ".png", hole1);
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Renew/" + hole2.name + ".png", hole2);
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Renew/" + hole3.name + ".png", hole3);
        }

        #region 
        /// <summary>
        /// Tweens the character to 1.5 scale and local Y -2.6 over 0.3 s. The tool's tooltips and
        /// indicators are shown only when the move finishes, and only if no hover has happened in
        /// the meantime.
        /// </summary>
        public void ZoomIn(CollisionTriggerTool tool = null)
        {
            character.DOScale(Vector3.one * 1.5f, 0.3f);
            character.DOLocalMoveY(-2.6f, 0.3f).OnComplete(() => {
                if (tool != null && !m_toolHover)
                {
                    tool.IsShowToolTips = true;
                    tool.showIndicators();
                }
            });
        }

        /// <summary>
        /// DOKill stops any zoom tween still running on the character, and a killed tween does not
        /// fire its OnComplete, so an unfinished ZoomIn cannot show tooltips after this call. The
        /// character then tweens back to 0.9 scale and local Y 0.51.
        /// </summary>
        public void ZoomOut(CollisionTriggerTool tool = null)
        {
            m_toolHover = false;
            character.DOKill();
            if (tool != null && tool.IsShowToolTips)
            {
                tool.IsShowToolTips = false;
                tool.removeIndicators();
            }
            character.DOScale(Vector3.one * 0.9f, 0.3f);
            character.DOLocalMoveY(0.51f, 0.3f);
        }
        #endregion
        #region 
        public void OnTweezersToolBegin(CollisionTriggerTool tool)
        {
            // Points the tool's colliders at the whisker children, so the first hover can only hit
            // a whisker.
            plate.ShowPlate();
            m_tweezersTool = tool;
            SetTarget(vibrissa);
            m_cleanStep = CleanStep.CleanStart;
        }

        /// <summary>
        /// The same hover event does two jobs, chosen by m_cleanStep. In CleanStart the hovered
        /// whisker is picked up: the tool shows the carrying sprite and its target switches to the
        /// plate. In SpirteIn the tool has reached the plate: it returns to its start and the
        /// stored sprite is handed to the plate with onToPlate as the callback. Any other step
        /// ignores the hover.
        /// </summary>
        public void OnTweezersToolHover(CollisionTriggerTool tool)
        {
            m_toolHover = true;
            if (m_cleanStep == CleanStep.CleanStart)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Tools/largemetalclippers");
                tool.tool_default_Image.sprite = moveingSprite;
                tool.tool_default_Image.SetNativeSize();
                tool.removeIndicators();
                SetTarget(plate.transform);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level3/ouch");
                m_cleanStep = CleanStep.SpirteIn;

                // Disabling and zero-scaling the whisker hides it while it is carried.
                // OnTweezersToolEnd undoes both if the drag ends before the plate is reached, and
                // RenewVibrissa undoes them after the task is done.
                tool.currentCollider.enabled = false;
                tool.currentCollider.transform.localScale = Vector2.zero;
                // Reads the whisker's sprite before the next hover, because in SpirteIn
                // currentCollider is the plate.
                PlaceSprite = tool.currentCollider.GetComponent<SpriteRenderer>().sprite;
            }
            else if (m_cleanStep == CleanStep.SpirteIn)
            {
                m_cleanStep = CleanStep.SpirtePlaced;
                tool.drager.BackPosition();
                tool.tool_default_Image.sprite = tool.cacheDefaultSprite;
                tool.removeIndicators();
                plate.SetSpriteInPlate(PlaceSprite, onToPlate);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Tools/place");
            }
        }

        /// <summary>
        /// When the drag ends while a whisker is still carried, it is put back in place.
        /// m_cleanStep and the plate target stay as they are until the next OnTweezersToolBegin
        /// resets them.
        /// </summary>
        public void OnTweezersToolEnd(CollisionTriggerTool tool)
        {
            if (m_cleanStep == CleanStep.SpirteIn)
            {
                tool.currentCollider.enabled = true;
                tool.currentCollider.transform.localScale = Vector2.one;
            }

            plate.HidePlate();
            tool.tool_default_Image.sprite = tool.cacheDefaultSprite;
        }

        /// <summary>
        /// Uses m_tweezersTool, so it must only be called after OnTweezersToolBegin has stored the
        /// tool.
        /// </summary>
        void SetTarget(Transform target)
        {
            m_tweezersTool.collidersContainer = target;
            m_tweezersTool.UpdateContainer();
        }

        /// <summary>
        /// Plate callback after a placement. First placement: count 1, nothing else happens. Second
        /// placement: count 2, the tool is finished, whiskers are restored after a delay, and the
        /// count returns to 0 for the next round.
        /// </summary>
        void onToPlate()
        {
            m_cleanStep = CleanStep.CleanEnd;

            plate.HidePlate();

            m_cleanedCount++;
            if (m_cleanedCount == 2)
            {
                m_tweezersTool.FinishTool();

                StartCoroutine(RenewVibrissa());
                m_cleanedCount = 0;

                RenewManager.Instance.uiController.HideFirstBar();                
            }
        }

        /// <summary>
        /// After 2 s, scales every whisker child back to one and re-enables its collider, undoing
        /// the pickup in OnTweezersToolHover so the whiskers can be picked again.
        /// </summary>
        IEnumerator RenewVibrissa()
        {
            yield return new WaitForSeconds(2f);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level3/ew",1,0.4f);

            for (int i = 0; i < vibrissa.childCount; i++)
            {
                vibrissa.GetChild(i).DOScale(Vector2.one, 0.5f);
                vibrissa.GetChild(i).GetComponent<Collider2D>().enabled = true;
            }
            ParticleManager.ParticlePlay(FileUtil.pathPrex + "RecoverParticle", vibrissa, vibrissa.position);
            RenewManager.Instance.uiController.ShowFirstBar();
        }
        #endregion
        #region
        /// <summary>
        /// Shows the Cream child on the hovered target, sends the tool back and enables the
        /// target's FingleSlip component. The tool is kept in m_creamTool for OnCreamToolFinish.
        /// </summary>
        public void OnCreamToolHover(CollisionTriggerTool tool)
        {
            m_toolHover = true;
            BlockLayer.Show("BlockLayer2");
            m_creamTool = tool;
            tool.removeIndicators();
            tool.IsShowToolTips = false;

            tool.currentCollider.transform.Find("Cream").gameObject.SetActive(true);

            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/squeeze", 1f, 0.3f);

            tool.drager.BackPosition();

            FingleSlip fs = tool.currentCollider.transform.GetComponent<FingleSlip>();
            fs.enabled = true;
            fs.isSpriteShow = true;
        }

        /// <summary>
        /// Depends on m_creamTool, which is set only in OnCreamToolHover, so a hover must come
        /// first.
        /// </summary>
        public void OnCreamToolFinish()
        {
            m_creamTool.FinishTool();

            StartCoroutine(RenewWrinkle());
            RenewManager.Instance.uiController.HideFirstBar();            
        }

        /// <summary>
        /// After 2 s, fades every SpriteRenderer under the character's Wrinkle child to full alpha
        /// and re-enables its collider, with a recovery particle on each one.
        /// </summary>
        IEnumerator RenewWrinkle()
        {
            yield return new WaitForSeconds(2f);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level3/cream_no", 1f, 0.4f);
            SpriteRenderer[] wrinkles = character.Find("Wrinkle").GetComponentsInChildren<SpriteRenderer>();
            foreach (var wrinkle in wrinkles)
            {
                wrinkle.DOFade(1, 0.6f);
                wrinkle.GetComponent<Collider2D>().enabled = true;

                ParticleManager.ParticlePlay(FileUtil.pathPrex + "RecoverParticle", wrinkle.transform, wrinkle.transform.position);
            }

            RenewManager.Instance.uiController.ShowFirstBar();
        }
        #endregion
        #region
        /// <summary>
        /// Stitches one hole. The drag target moves through the child points p1 to p6 in six 0.5 s
        /// steps, 3 s in all. On arriving at p2, p4 and p6 the hole sprite is swapped for its _2,
        /// _3 and _4 variant; for example, a hole named "hole2" loads Renew/hole2_2.png first.
        /// </summary>
        public void OnNeedleToolHover(CollisionTriggerTool tool)
        {
            SpriteRenderer hole = tool.currentCollider.GetComponent<SpriteRenderer>();
            tool.removeIndicators();
            // DOMove moves dragTarget, so each point is shifted by the drag origin's offset to its
            // trigger point, which puts the trigger itself on p1 to p6.
            Vector3 offset = tool.drager.orginToTriggerOffset;
            Vector3 p1 = tool.currentCollider.transform.Find("p1").position + offset;
            Vector3 p2 = tool.currentCollider.transform.Find("p2").position + offset;
            Vector3 p3 = tool.currentCollider.transform.Find("p3").position + offset;
            Vector3 p4 = tool.currentCollider.transform.Find("p4").position + offset;
            Vector3 p5 = tool.currentCollider.transform.Find("p5").position + offset;
            Vector3 p6 = tool.currentCollider.transform.Find("p6").position + offset;

            // Dragging is turned off so the player cannot pull the tool away during the scripted
            // moves. BackPosition in the completion callback returns the tool afterwards.
            tool.SetDragEnable(false);
            Transform target = tool.drager.dragTarget;
            Sequence seq = DOTween.Sequence();
            seq.Append(target.DOMove(p1, 0.5f));
            seq.Append(target.DOMove(p2, 0.5f).OnComplete(() => {SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Renew/" + hole.name + "_2.png", hole);}));
            seq.Append(target.DOMove(p3, 0.5f));
            seq.Append(target.DOMove(p4, 0.5f).OnComplete(() => { SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Renew/" + hole.name + "_3.png", hole); }));
            seq.Append(target.DOMove(p5, 0.5f));
            seq.Append(target.DOMove(p6, 0.5f).OnComplete(() => { SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Renew/" + hole.name + "_4.png", hole); }));

            seq.Play();
            // The needle sound plays as looping music for the whole sequence and is stopped by its
            // path when the sequence completes.
            AudioManager.Instance.PlayMusic(FileUtil.pathPrex + "Effect/needle", 1f, true);
            seq.OnComplete(() =>
            {
                AudioManager.Instance.StopMusicByPath(FileUtil.pathPrex + "Effect/needle");
                ParticleManager.ParticlePlay(FileUtil.pathPrex + "StepParticle", transform, tool.currentCollider.transform.position);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny");
                tool.drager.BackPosition();
                // The finished hole's collider is disabled so a later hover cannot stitch it again
                // and add to the count twice.
                tool.currentCollider.enabled = false;
                StartCoroutine(DestroyHole(tool.currentCollider));

                m_needleToolCount++;
                // Three holes finish the task, and the counter is reset so the next round needs
                // three more.
                if (m_needleToolCount == 3)
                {
                    tool.FinishTool();
                    m_needleToolCount = 0;
                    tool.startDragVoicePath = null;
                    m_needleTool = tool;
                    StartCoroutine(RenewHole());
                    RenewManager.Instance.uiController.HideFirstBar();
                }
            });
        }

        /// <summary>
        /// Waits 1 s, then fades the hole's sprite to zero alpha over 0.6 s. RenewHole later fades
        /// it back in.
        /// </summary>
        IEnumerator DestroyHole(Collider2D col)
        {
            yield return new WaitForSeconds(1f);
            col.GetComponent<SpriteRenderer>().DOFade(0, 0.6f).OnComplete(() =>
            {
                col = null;
            });
        }

        /// <summary>
        /// Restores all three holes to full alpha and their base sprites, and turns their colliders
        /// back on.
        /// </summary>
        IEnumerator RenewHole()
        {
            // Restores hole1, hole2 and hole3 by reference, so only these three fields are
            // covered. This runs 2 s after the third hole, while the last hole is still fading
            // out, so its fade-in is started while that fade may still be running.
            yield return new WaitForSeconds(2f);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level3/needle_no", 1f, 0.4f);            
            hole1.DOFade(1, 0.6f);
            hole1.GetComponent<Collider2D>().enabled = true;
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Renew/" + hole1.name + ".png", hole1);
            ParticleManager.ParticlePlay(FileUtil.pathPrex + "RecoverParticle", hole1.transform, hole1.transform.position);

            hole2.DOFade(1, 0.6f);
            hole2.GetComponent<Collider2D>().enabled = true;
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Renew/" + hole2.name + ".png", hole2);
            ParticleManager.ParticlePlay(FileUtil.pathPrex + "RecoverParticle", hole2.transform, hole2.transform.position);

            hole3.DOFade(1, 0.6f);
            hole3.GetComponent<Collider2D>().enabled = true;
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Renew/" + hole3.name + ".png", hole3);
            ParticleManager.ParticlePlay(FileUtil.pathPrex + "RecoverParticle", hole3.transform, hole3.transform.position);

            RenewManager.Instance.uiController.ShowFirstBar();
        }
        #endregion
        #region
        /// <summary>
        /// Sends the empty cup back and opens WaterCollectPopup, passing the tool's transform to
        /// the popup.
        /// </summary>
        public void OnEmptyCupToolHover(CollisionTriggerTool tool)
        {
            tool.removeIndicators();
            tool.drager.BackPosition();
            BasePopUp.Show<WaterCollectPopup>(FileUtil.pathPrex + "Popup/WaterCollectPopUp", tool.transform);
        }

        /// <summary>
        /// Hides the cup tool and shows the target's Cup child instead. It queues four gulp sounds
        /// with differing last arguments and leaves cleanup to FilledCupToolBack.
        /// </summary>
        public void OnFilledCupToolHover(CollisionTriggerTool tool)
        {
            tool.gameObject.SetActive(false);
            tool.drager.BackPosition();
            tool.removeIndicators();
            Transform cup = tool.currentCollider.transform.Find("Cup");
            cup.gameObject.SetActive(true);

            // Four gulps are queued here; the coroutine below waits 4.5 s before taking the cup
            // away.
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/gulp", 0.5f, 0);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/gulp", 1f, 1.5f);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/gulp", 1f, 3f);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/gulp", 1f, 4f);
            StartCoroutine(FilledCupToolBack(cup));
        }

        /// <summary>
        /// After 4.5 s, hides the cup, finishes the filled cup tool and shows the empty cup tool
        /// again. After 1.5 s more, it brings the bar back and pops in the empty cup's Done marker
        /// with an OutBack scale after a 0.6 s delay.
        /// </summary>
        IEnumerator FilledCupToolBack(Transform cup)
        {
            yield return new WaitForSeconds(4.5f);
            cup.gameObject.SetActive(false);
            RenewManager.Instance.uiController.cupTool.FinishTool(false);
            RenewManager.Instance.uiController.emptyCupTool.gameObject.SetActive(true);
            RenewManager.Instance.uiController.HideFirstBar();
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level3/water_no", 1f, 1f);

            yield return new WaitForSeconds(1.5f);
            RenewManager.Instance.uiController.ShowFirstBar();
            RenewManager.Instance.uiController.emptyCupTool.transform.Find("Done").gameObject.SetActive(true);
            RenewManager.Instance.uiController.emptyCupTool.transform.Find("Done").DOScale(Vector2.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.6f);
            AudioManager.Instance.PlaySoundEffect("NORTATRA/UI/ticking", 1f, 0.7f);
        }
        #endregion

        #region
        /// <summary>
        /// Sends the stick back and opens MagicStickJointPopup, passing the tool's transform to the
        /// popup.
        /// </summary>
        public void OnMagicStickToolHover(CollisionTriggerTool tool)
        {
            tool.removeIndicators();
            tool.drager.BackPosition();
            BasePopUp.Show<MagicStickJointPopup>(FileUtil.pathPrex + "Popup/MagicStickJointPopup", tool.transform);
        }

        /// <summary>
        /// Scales the stick in over 0.8 s, then plays its DOTweenPath and sets Cici's "image/weiba"
        /// slot alpha to 0. OnMagicStickAnimFinish sets it back to 1.
        /// </summary>
        public void ShowMagicStick()
        {
            RenewManager.Instance.uiController.HideFirstBar();
            magicStick.gameObject.SetActive(true);
            magicStick.DOScale(Vector3.one, 0.8f).OnComplete(() => {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level3/stick_comeon");
                magicStick.GetComponent<DOTweenPath>().DOPlay();
                character.Find("Cici").GetComponent<SkeletonAnimation>().skeleton.FindSlot("image/weiba").A = 0;

                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/magic rotate", 1f, 0.5f);
            });
        }

        /// <summary>
        /// Shrinks the stick with an InBack ease. Only once it has gone does it finish magicTool,
        /// bring the bar back and show the hidden slot again.
        /// </summary>
        public void OnMagicStickAnimFinish()
        {
            magicStick.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
                RenewManager.Instance.uiController.magicTool.FinishTool();
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level3/cream_no");
                RenewManager.Instance.uiController.ShowFirstBar();
                character.Find("Cici").GetComponent<SkeletonAnimation>().skeleton.FindSlot("image/weiba").A = 1;
            });
        }
        #endregion

    }

}
