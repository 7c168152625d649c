// Stand-in for the editor's Level4 scene file (the potion): the story view (background, William and Harley talking),
// the ice that creeps in, the brewing view (background, Harley, the pot with its liquid, smoke, bubbles, grass,
// feathers and its collider, the feather pile, the stirring stick worked in the pot, the bottle being filled and the
// stirring hint), the canvas with the talk box, the first bar (its dots and six tools: glass, tweezers, grass, doll,
// stick and, in the stick's place, the bottle), the stirring slider, the Map, Store and MoreGame buttons, the arrows'
// holder, and the MakeAntidoteManager with its references, preloaded pictures and the tools' bindings.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_Level4()
		{
			Camera camera = Build.Camera();
			Build.Go("Indicators").AddComponent<Indicators>();

			GameObject view = Build.Go("MakeAntidoteController");
			MakeAntidoteController ctrl = view.AddComponent<MakeAntidoteController>();

			// The story: View1 is hidden while brewing and shown again for the closing lines.
			GameObject view1 = Build.Go("View1", view);
			ctrl.bg1 = Build.Sprite("bg1", view1, 0, 0);
			ctrl.willianTalk = Build.Go("WilliamTalk", view1, -1.44f, -1).AddComponent<SkeletonAnimation>();
			ctrl.harleyTalk = Build.Go("HarleyTalk", view1, 1.49f, -1).AddComponent<SkeletonAnimation>();
			// William's frost creeps over the picture while he speaks.
			ctrl.ice = Build.Sprite("Ice", view1, 0, 0);
			ctrl.ice.color = new Color(1, 1, 1, 0);

			// The brewing, shown after the story ("View2", found by name).
			GameObject view2 = Build.Go("View2", view);
			view2.SetActive(false);
			ctrl.bg2 = Build.Sprite("bg2", view2, 0, 0);
			ctrl.harley = Build.Go("Harley", view2, 5, -1).AddComponent<SkeletonAnimation>();

			// The pot: the liquid (its parent holds the bubbles), what dissolves in it and the collider the tools work on.
			GameObject pot = Build.Sprite("Pot", view2, 0, -1.5f).gameObject;
			SpriteRenderer liquid = Build.Sprite("Liquid", pot, 0, 0.2f);
			ctrl.liquid = liquid.transform;
			Build.Go("Smoke", liquid.gameObject, 0, 1).AddComponent<ParticleSystem>();
			Build.Go("BoilingParticle", pot, 0, 0.8f).AddComponent<ParticleSystem>();
			Build.Go("CircleParticle", pot, 0, 1).AddComponent<ParticleSystem>();
			Material ordor = new Material(Shader.Find("Sprites/Default"));
			ordor.name = "ordor";
			ctrl.ordorMat = ordor;
			GameObject grass = Build.Go("Grass", pot, 0, 0.8f);
			for (int i = 0; i < 3; i++)
			{
				Build.Sprite("Grass" + (i + 1), grass, -0.5f + i * 0.5f, 0);
			}
			grass.SetActive(false);
			ctrl.grass = grass.transform;
			GameObject feather = Build.Go("Feather", pot, 0, 0.8f);
			for (int i = 0; i < 3; i++)
			{
				Build.Sprite("Feather" + (i + 1), feather, -0.5f + i * 0.5f, 0.1f).gameObject.SetActive(false);
			}
			ctrl.feather = feather.transform;
			GameObject potCol = Build.Go("PotCol", pot, 0, 0.5f);
			BoxCollider2D potBox = Build.Box(potCol, 3, 2);
			ctrl.placeCol = potCol.transform;
			GameObject hand = Build.Sprite("Hand", pot, 0, 0).gameObject;
			hand.SetActive(false);
			ctrl.hand = hand.transform;

			// The feather pile the tweezers pick from.
			GameObject featherCol = Build.Sprite("FeatherCol", view2, -3.5f, -2.5f).gameObject;
			Build.Box(featherCol, 1.2f, 1);
			ctrl.featherCol = featherCol.transform;
			ctrl.moveingSprite = Build.BlankSprite("tweezers_feather", 1);
			ctrl.emptyGlass = Build.BlankSprite("glass_empty", 1);
			ctrl.filledBottle = Build.BlankSprite("bottle_filled", 1);

			// The stick as the player stirs it in the pot (shown in place of the stick tool).
			GameObject stirGo = Build.Sprite("StickDrag", view2, 0, -0.5f).gameObject;
			Build.Box(stirGo, 0.6f, 3);
			SpriteDragTool stir = stirGo.AddComponent<SpriteDragTool>();
			stirGo.SetActive(false);
			ctrl.stickSpriteDragTool = stirGo.transform;

			// The bottle being filled: cap, potion (fades in) and sparkle.
			GameObject bottleView = Build.Go("BottleView", view2, 3, -1.5f);
			GameObject bottle = Build.Sprite("Bottle", bottleView, 0, 0).gameObject;
			Build.Sprite("Cap", bottle, 0, 0.87f);
			Build.Sprite("Liquid", bottle, 0, -0.2f).color = new Color(1, 1, 1, 0);
			bottle.SetActive(false);
			Build.Go("ProductParticleSystem", bottleView, 0, 0.5f).AddComponent<ParticleSystem>();
			ctrl.bottle = bottleView.transform;

			// ---- UI ----
			GameObject canvas = Build.Canvas("Canvas", camera);
			MakeAntidoteUiController ui = canvas.AddComponent<MakeAntidoteUiController>();
			// All six tools done leads to the closing story (ShowOtherContentAction), which ends the level.
			ui.isFinishedShowOtherContent = true;
			ui.talkUI = LvTalkUI(canvas);
			GameObject tools;
			LvBars(canvas, ui, 5, false, out tools);
			// Only the glass's place is lit at first (CupToolFinished and BottleToolEnable light the others).
			Transform circle = ui.firstBar.Find("Circle");
			for (int i = 1; i < circle.childCount; i++)
			{
				circle.GetChild(i).GetComponent<Image>().color = Color.grey;
			}

			// The glass pours, playing its animation (toolSkeleton) once.
			CollisionTriggerTool glass = LvTriggerTool(tools, "GlassTool", 0, 250, null);
			glass.colliders = new Collider2D[] { potBox };
			glass.toolSkeleton = Level4Skeleton(glass.gameObject);
			glass.onHoverCollisionsEvt.AddListener(() => ctrl.OnGlassFilledToolHover(glass));

			CollisionTriggerTool tweezers = LvTriggerTool(tools, "TweezersTool", 0, 150, featherCol.transform);
			tweezers.m_OnToolStart += () => ctrl.OnTweezersToolBegin(tweezers);
			tweezers.onHoverCollisionsEvt.AddListener(() => ctrl.OnTweezersToolHover(tweezers));

			CollisionTriggerTool grassTool = LvTriggerTool(tools, "GrassTool", 0, 50, null);
			grassTool.colliders = new Collider2D[] { potBox };
			grassTool.onHoverCollisionsEvt.AddListener(() => ctrl.OnGrassToolHover(grassTool));

			CollisionTriggerTool doll = LvTriggerTool(tools, "DollTool", 0, -50, null);
			doll.colliders = new Collider2D[] { potBox };
			doll.toolSkeleton = Level4Skeleton(doll.gameObject);
			Build.Rect("Particle", doll.gameObject, 0, 0, 10, 10).AddComponent<ParticleSystem>();
			doll.onHoverCollisionsEvt.AddListener(() => ctrl.OnDollToolHover(doll));

			CollisionTriggerTool stick = LvTriggerTool(tools, "StickTool", 0, -150, null);
			stick.colliders = new Collider2D[] { potBox };
			stick.onHoverCollisionsEvt.AddListener(() => ctrl.OnStickToolHover(stick));
			stir.onDragEvt.AddListener(() => ctrl.OnStickSpriteDrag(stir));

			// The empty bottle takes the stick's place once the stirring is done (OnStickToolBack).
			CollisionTriggerTool bottleTool = LvTriggerTool(tools, "BottleTool", 0, -150, null);
			bottleTool.colliders = new Collider2D[] { potBox };
			bottleTool.onHoverCollisionsEvt.AddListener(() => ctrl.OnBottleToolHover(bottleTool));
			bottleTool.gameObject.SetActive(false);
			ui.bottleTool = bottleTool;

			// Greyed and not draggable until the glass is poured (CupToolFinished) or four tools are done
			// (BottleToolEnable, for the stick).
			foreach (BaseTool t in new BaseTool[] { tweezers, grassTool, doll, stick })
			{
				LvGrey(t);
			}
			foreach (BaseTool t in new BaseTool[] { glass, tweezers, grassTool, doll })
			{
				t.onToolFinish.AddListener(ui.BottleToolEnable);
			}

			// The stirring progress, shown (scaled in) while the stick is worked.
			GameObject sliderGo = Build.Rect("Slider", canvas, 0, 250, 500, 40);
			sliderGo.transform.localScale = Vector3.zero;
			Slider slider = sliderGo.AddComponent<Slider>();
			slider.fillRect = Build.Ui("Fill", sliderGo, 0, 0, 500, 40).GetComponent<RectTransform>();
			slider.value = 0;
			ctrl.slider = slider;

			MakeAntidoteManager manager = Build.Go("MakeAntidoteManager").AddComponent<MakeAntidoteManager>();
			manager.pageViewController = ctrl;
			manager.uiController = ui;
			manager.preloadAssets = new ResManager.Asset[]
			{
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv3_1.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets),
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv4.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets),
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/ice.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets)
			};
		}

		/// <summary>A tool's animated form ("Skeleton", hidden at scale 0) with the Animator changeToolAnim runs.</summary>
		static Transform Level4Skeleton(GameObject tool)
		{
			GameObject skeleton = Build.Rect("Skeleton", tool, 0, 0, 110, 90);
			skeleton.AddComponent<Animator>();
			skeleton.transform.localScale = Vector3.zero;
			return skeleton.transform;
		}
	}
}
