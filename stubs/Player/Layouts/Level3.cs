// Stand-in for the editor's Level3 scene file (the treatment) and its two prefabs Popup/WaterCollectPopUp and
// Popup/MagicStickJointPopup: the story view (background, Cici, Harley and the spell's particles), the treatment
// view (background, the character with Cici's skeleton, two whiskers, three cream blobs, three torn holes with their
// stitch points, the mouth with its cup and the body; the plate, the spring, the finger hint and the magic stick
// with its path), the canvas with the talk box, the first bar (tweezers, cream, needle, empty cup, filled cup and the
// broken magic stick), the Map, Store and MoreGame buttons, the arrows' holder, and the RenewManager with its
// references, preloaded backgrounds and the tools' bindings.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_Level3()
		{
			Camera camera = Build.Camera();
			Build.Go("Indicators").AddComponent<Indicators>();

			GameObject view = Build.Go("RenewController");
			RenewController ctrl = view.AddComponent<RenewController>();

			// The story: View1 (Harley's parent) is destroyed once both have walked off.
			GameObject view1 = Build.Go("View1", view);
			ctrl.bg1 = Build.Sprite("bg1", view1, 0, 0);
			ctrl.cici = Build.Go("Cici", view1, -2.5f, -1).AddComponent<SkeletonAnimation>();
			ctrl.harley = Build.Go("Harley", view1, 2.5f, -1).AddComponent<SkeletonAnimation>();
			Build.Go("ProductParticleSystem", view1, -2.5f, 0).AddComponent<ParticleSystem>();

			// The treatment, shown after the story ("View2", found by name).
			GameObject view2 = Build.Go("View2", view);
			view2.SetActive(false);
			ctrl.bg2 = Build.Sprite("bg2", view2, 0, 0);
			// Zoomed out as ZoomOut leaves it (scale 0.9 at y 0.51); the face tools zoom it in while they work.
			GameObject character = Build.Go("Character", view2, 0, 0.51f);
			character.transform.localScale = Vector3.one * 0.9f;
			ctrl.character = character.transform;
			Build.Go("Cici", character, 0, 0).AddComponent<SkeletonAnimation>();
			GameObject body = Build.Go("Body", character, 0, 1);
			Build.Box(body, 2.4f, 4.5f);

			// The whiskers the tweezers pull out (RenewVibrissa grows them back).
			GameObject vibrissa = Build.Go("Vibrissa", character, 0, 2.3f);
			ctrl.vibrissa = vibrissa.transform;
			foreach (float x in new[] { -0.8f, 0.8f })
			{
				SpriteRenderer whisker = Build.Sprite(x < 0 ? "Whisker1" : "Whisker2", vibrissa, x, 0);
				whisker.sprite = Build.BlankSprite(x < 0 ? "whisker1" : "whisker2", 0.6f);
				Build.Box(whisker.gameObject, 0.6f, 0.3f);
			}
			ctrl.moveingSprite = Build.BlankSprite("tweezers_whisker", 1);

			// The finger hint every blob shows when its rubbing starts.
			GameObject hand = Build.Sprite("Hand", view2, 0, 0).gameObject;
			hand.SetActive(false);
			// The cream blobs ("Wrinkle"): a rub (FingleSlip, on from the cream tool's hover) wipes the cream (child 0) off.
			GameObject wrinkle = Build.Go("Wrinkle", character, 0, 0);
			float[,] blobs = { { -0.6f, 2.9f }, { 0.6f, 2.9f }, { 0, 3.3f } };
			for (int i = 0; i < 3; i++)
			{
				SpriteRenderer blob = Build.Sprite("Blob" + (i + 1), wrinkle, blobs[i, 0], blobs[i, 1]);
				Build.Box(blob.gameObject, 0.45f, 0.35f);
				Build.Sprite("Cream", blob.gameObject, 0, 0).gameObject.SetActive(false);
				FingleSlip slip = blob.gameObject.AddComponent<FingleSlip>();
				slip.hand = hand.transform;
				slip.slipedCount = 20;
				slip.enabled = false;
			}

			// The torn holes (named as their files Renew/<name>.png) with the needle's six stitch points.
			GameObject holes = Build.Go("Holes", character, 0, 0);
			float[] holeX = { -0.6f, 0, 0.6f };
			SpriteRenderer[] holeRenderers = new SpriteRenderer[3];
			for (int i = 0; i < 3; i++)
			{
				SpriteRenderer hole = Build.Sprite("hole" + (i + 1), holes, holeX[i], i == 1 ? 0.2f : 0.5f);
				Build.Box(hole.gameObject, 0.5f, 0.5f);
				for (int p = 0; p < 6; p++)
				{
					Build.Go("p" + (p + 1), hole.gameObject, p % 2 == 0 ? -0.15f : 0.15f, 0.15f - p * 0.06f);
				}
				holeRenderers[i] = hole;
			}
			ctrl.hole1 = holeRenderers[0];
			ctrl.hole2 = holeRenderers[1];
			ctrl.hole3 = holeRenderers[2];

			// The filled cup is drunk at the mouth, where its "Cup" shows while she drinks.
			GameObject mouth = Build.Go("Mouth", character, 0, 2.0f);
			Build.Box(mouth, 0.6f, 0.4f);
			Build.Sprite("Cup", mouth, 0, 0).gameObject.SetActive(false);
			// The empty cup is taken to the spring to collect water.
			GameObject spring = Build.Sprite("Spring", view2, 5, 2).gameObject;
			Build.Box(spring, 1.5f, 1.5f);

			// The plate slides in from the right while the tweezers carry a whisker; it starts just off screen.
			SpriteRenderer plateSr = Build.Sprite("Plate", view2, 10.4f, -3.5f);
			plateSr.sprite = Build.BlankSprite("plate", 3);
			Build.Box(plateSr.gameObject, 3, 1.5f);
			Plate plate = plateSr.gameObject.AddComponent<Plate>();
			plate.plateType = Plate.PlateType.Right;
			plate.spritesLayer = Build.Sprite("SpritesLayer", plateSr.gameObject, 0, 0.2f).transform;
			ctrl.plate = plate;
			ctrl.spritesLayer = plate.spritesLayer;

			// The joined magic stick: scales in, then its path circles the character (ShowMagicStick).
			GameObject stick = Build.Sprite("MagicStick", view2, 3, 2).gameObject;
			stick.transform.localScale = Vector3.zero;
			stick.SetActive(false);
			DOTweenPath stickPath = stick.AddComponent<DOTweenPath>();
			stickPath.autoPlay = false;
			stickPath.duration = 2;
			stickPath.wps = new List<Vector3> { new Vector3(1.5f, 2.5f, 0), new Vector3(-1.5f, 2.5f, 0), new Vector3(-1.5f, 0, 0), new Vector3(1.5f, 0, 0) };
			stickPath.onComplete.AddListener(ctrl.OnMagicStickAnimFinish);
			ctrl.magicStick = stick.transform;

			// ---- UI ----
			GameObject canvas = Build.Canvas("Canvas", camera);
			RenewUiController ui = canvas.AddComponent<RenewUiController>();
			ui.talkUI = LvTalkUI(canvas);
			GameObject tools;
			LvBars(canvas, ui, 5, false, out tools);

			CollisionTriggerTool tweezers = LvTriggerTool(tools, "TweezersTool", 0, 250, vibrissa.transform);
			tweezers.m_OnToolStart += () => ctrl.ZoomIn(tweezers);
			tweezers.m_OnToolStart += () => ctrl.OnTweezersToolBegin(tweezers);
			tweezers.onHoverCollisionsEvt.AddListener(() => ctrl.OnTweezersToolHover(tweezers));
			tweezers.m_OnToolEnd += () => ctrl.OnTweezersToolEnd(tweezers);
			tweezers.m_OnToolEnd += () => ctrl.ZoomOut(tweezers);

			CollisionTriggerTool cream = LvTriggerTool(tools, "CreamTool", 0, 150, wrinkle.transform);
			cream.m_OnToolStart += () => ctrl.ZoomIn(cream);
			cream.onHoverCollisionsEvt.AddListener(() => ctrl.OnCreamToolHover(cream));
			cream.m_OnToolEnd += () => ctrl.ZoomOut(cream);
			ui.creamTool = cream;

			CollisionTriggerTool needle = LvTriggerTool(tools, "NeedleTool", 0, 50, holes.transform);
			needle.m_OnToolStart += () => ctrl.ZoomIn(needle);
			needle.onHoverCollisionsEvt.AddListener(() => ctrl.OnNeedleToolHover(needle));
			needle.m_OnToolEnd += () => ctrl.ZoomOut(needle);

			CollisionTriggerTool emptyCup = LvTriggerTool(tools, "EmptyCupTool", 0, -50, spring.transform);
			emptyCup.onHoverCollisionsEvt.AddListener(() => ctrl.OnEmptyCupToolHover(emptyCup));
			ui.emptyCupTool = emptyCup;
			// The filled cup takes the empty one's place once the water is collected (WaterCollectPopup).
			CollisionTriggerTool cup = LvTriggerTool(tools, "CupTool", 0, -50, mouth.transform);
			cup.onHoverCollisionsEvt.AddListener(() => ctrl.OnFilledCupToolHover(cup));
			cup.gameObject.SetActive(false);
			ui.cupTool = cup;

			// Broken (grey) until its pieces are joined in MagicStickJointPopup.
			CollisionTriggerTool magic = LvTriggerTool(tools, "MagicTool", 0, -150, body.transform);
			magic.transform.Find("Image").GetComponent<Image>().color = Color.grey;
			magic.onHoverCollisionsEvt.AddListener(() => ctrl.OnMagicStickToolHover(magic));
			ui.magicTool = magic;

			RenewManager manager = Build.Go("RenewManager").AddComponent<RenewManager>();
			manager.pageViewController = ctrl;
			manager.uiController = ui;
			manager.replaceMusic = Resources.Load<AudioClip>(FileUtil.pathPrex + "Music/lv3");
			manager.preloadAssets = new ResManager.Asset[]
			{
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv3_1.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets),
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv3_2.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets)
			};
		}

		/// <summary>
		/// The water popup: the cup's water (filled by eighths), the tapping hand hint and eight droplets, each a
		/// UITouchScale whose click sends it along its path (autoPlay off) into the cup (OnClickDroplet).
		/// </summary>
		public static GameObject Prefab_Popup_WaterCollectPopUp()
		{
			GameObject content;
			WaterCollectPopup popUp = PopUp<WaterCollectPopup>("WaterCollectPopUp", out content);
			Build.Ui("Cup", content, 0, -170, 200, 220);
			popUp.water = Build.Ui("Water", content, 0, -180, 180, 180).GetComponent<Image>();
			popUp.water.fillAmount = 0;
			for (int i = 0; i < 8; i++)
			{
				float x = -315 + i * 90;
				float y = i % 2 == 0 ? 170 : 80;
				GameObject droplet = Build.Ui("Droplet" + (i + 1), content, x, y, 70, 70);
				UITouchScale touch = droplet.AddComponent<UITouchScale>();
				DOTweenPath path = droplet.AddComponent<DOTweenPath>();
				path.autoPlay = false;
				path.isLocal = true;
				path.duration = 1;
				path.wps = new List<Vector3> { new Vector3(x * 0.5f, 0, 0), new Vector3(0, -180, 0) };
				Transform dropletTransform = droplet.transform;
				touch.onTouchClick.AddListener(() => popUp.OnClickDroplet(dropletTransform));
			}
			GameObject hand = Build.Ui("Hand", content, -280, 120, 100, 100);
			hand.SetActive(false);
			popUp.hand = hand.transform;
			return popUp.gameObject;
		}

		/// <summary>
		/// The magic stick popup: five pieces (TopTools, each a tool that fits its own slot) scatter to their
		/// places below (BottomTools, same names) and are dragged back onto their slots along the stick's guide line.
		/// </summary>
		public static GameObject Prefab_Popup_MagicStickJointPopup()
		{
			GameObject content;
			MagicStickJointPopup popUp = PopUp<MagicStickJointPopup>("MagicStickJointPopup", out content);
			popUp.line = Build.Ui("Line", content, 0, 150, 560, 20).GetComponent<Image>();
			popUp.line.color = new Color(1, 1, 1, 0);
			GameObject slots = Build.Rect("Slots", content, 0, 150, 600, 120);
			// The scatter moves each piece to its spot's localPosition inside TopTools, so BottomTools shares
			// TopTools' place and its spots lie below the slots, clear of them.
			GameObject bottom = Build.Rect("BottomTools", content, 0, 150, 800, 200);
			popUp.bottomToolsPos = bottom.GetComponent<RectTransform>();
			GameObject top = Build.Rect("TopTools", content, 0, 150, 600, 120);
			popUp.topTools = top.GetComponent<RectTransform>();
			for (int i = 0; i < 5; i++)
			{
				string name = "Piece" + (i + 1);
				float x = -220 + i * 110;
				GameObject slot = Build.Rect("Slot" + (i + 1), slots, x, 0, 100, 100);
				BoxCollider2D slotBox = Build.Box(slot, 100, 100);
				Build.Rect(name, bottom, -320 + i * 160, i % 2 == 0 ? -280 : -340, 100, 100);
				GameObject piece = Build.Ui(name, top, x, 0, 100, 100);
				piece.AddComponent<UGUIDrag>();
				CollisionTriggerTool tool = piece.AddComponent<CollisionTriggerTool>();
				tool.colliders = new Collider2D[] { slotBox };
				tool.m_OnToolStart += () => popUp.OnToolBegin(tool);
				tool.onHoverCollisionsEvt.AddListener(() => popUp.OnToolHover(tool));
				tool.m_OnToolEnd += () => popUp.OnToolEnd(tool);
			}
			return popUp.gameObject;
		}
	}
}
