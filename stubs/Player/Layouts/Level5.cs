// Stand-in for the editor's Level5 scene file (wing care): the world view (background, the story Harley, the wing
// with its six foam spots, six water drops, three wounds and two messy spots, the gem container and the hand hint,
// the healed Harley), the canvas holding the CureWingUiController (talk box, Map/Store/MoreGame buttons, the bottom
// tool bar with soap, shower, towel, swab, comb and gem tools, the second bar with its Done button and the gem icons),
// the tool-tip holder and the CureWingManager with its references, preloaded background and event bindings.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_Level5()
		{
			Camera camera = Build.Camera();

			// ---- World view ----
			GameObject viewGo = Build.Go("CureWingController");
			CureWingController ctrl = viewGo.AddComponent<CureWingController>();
			ctrl.bg = Build.Sprite("bg", viewGo, 0, 0);

			// The story holder: destroyed with Harley once she has walked out (CureWingManager.ShowStartStory).
			GameObject view1 = Build.Go("View1", viewGo);
			ctrl.view1 = view1.transform;
			ctrl.harleyTalk = Level5Skeleton("HarleyTalk", view1, 0, -0.5f, "talk");

			// The wing care, shown after the story ("View2", found by name).
			GameObject view2 = Build.Go("View2", viewGo);
			ctrl.view2 = view2.transform;
			SpriteRenderer wing = Build.Sprite("Wing", view2, 1, 1.2f);
			// Default layer: gems dropped over it stay (AddAccessory's OnEndDragAction).
			BoxCollider2D wingCol = Build.Box(wing.gameObject, 8, 5);

			float[,] spots = { { -1.5f, 2.8f }, { 1, 3 }, { 3.5f, 2.8f }, { -1.5f, 0.6f }, { 1, 0.4f }, { 3.5f, 0.6f } };
			GameObject foams = Build.Go("Foams", view2);
			GameObject water = Build.Go("Water", view2);
			ctrl.water = water.transform;
			for (int i = 0; i < 6; i++)
			{
				// The water drop left where the shower washes a foam spot away; its collider waits off (ColliderEnable).
				SpriteRenderer drop = Level5Clear(Build.Sprite("Drop" + (i + 1), water, spots[i, 0], spots[i, 1]));
				BoxCollider2D dropCol = Build.Box(drop.gameObject, 1, 1);
				// The foam the soap builds up (alpha 0 to 1) and the shower washes off.
				SpriteRenderer foam = Level5Clear(Build.Sprite("Foam" + (i + 1), foams, spots[i, 0], spots[i, 1]));
				Build.Box(foam.gameObject, 1.2f, 1.2f);
				foam.gameObject.AddComponent<ColliderEnable>().collider = dropCol;
			}
			GameObject wounds = Build.Go("Wounds", view2);
			float[] woundX = { -0.2f, 2.2f, 4.4f };
			for (int i = 0; i < 3; i++)
			{
				Build.Box(Build.Sprite("Wound" + (i + 1), wounds, woundX[i], 1.7f).gameObject, 0.8f, 0.8f);
			}
			GameObject messy = Build.Go("Messy", view2);
			Build.Box(Build.Sprite("Messy1", messy, -2.3f, 1.7f).gameObject, 0.8f, 0.8f);
			Build.Box(Build.Sprite("Messy2", messy, 1, -0.9f).gameObject, 0.8f, 0.8f);
			// Added gems appear here, left of the wing and above the gem bar, and are dragged onto it.
			ctrl.accessoryContainer = Build.Go("Accessories", view2, -4.5f, 0.8f).transform;
			GameObject hand = Build.Sprite("Hand", view2, 0, 0).gameObject;
			hand.SetActive(false);
			ctrl.hand = hand.transform;
			view2.SetActive(false);

			GameObject finish = Level5Skeleton("HarleyFinish", viewGo, 0, -0.5f, "idle").gameObject;
			ctrl.harleyFinish = finish.GetComponent<SkeletonAnimation>();
			finish.SetActive(false);

			// Tool tips are looked up through Indicators.Instance by every CollisionTriggerTool.
			Build.Go("Indicators").AddComponent<Indicators>();

			// ---- UI ----
			GameObject canvas = Build.Canvas("Canvas", camera);
			CureWingUiController ui = canvas.AddComponent<CureWingUiController>();
			ui.isFinishedShowOtherContent = true;

			GameObject talk = Build.Rect("TalkUI", canvas, 0, -200, 1000, 260);
			TalkUIController talkUI = talk.AddComponent<TalkUIController>();
			talkUI.icon = Build.Ui("Icon", talk, -380, 0, 200, 200).GetComponent<Image>();
			talkUI.text = Build.Text("Text", talk, 80, 0, 680, 220, "", 32);
			talkUI.btnNext = Build.Ui("NextBtn", talk, 440, -80, 140, 100).transform;
			talk.SetActive(false);
			ui.talkUI = talkUI;

			// Top buttons wait above the screen until ShowUI drops them in.
			GameObject top = Build.Rect("Top", canvas, 0, 360, 1280, 0);
			ui.btnMap = Build.Ui("MapBtn", top, -560, 100, 120, 120).GetComponent<RectTransform>();
			ui.btnStore = Build.Ui("StoreBtn", top, 560, 100, 120, 120).GetComponent<RectTransform>();
			ui.btnMoreGame = Build.Ui("MoreGameBtn", top, 560, 50, 120, 120).GetComponent<RectTransform>();

			// Bottom bars wait below the screen (y -110 / -120) until shown at y 250.
			GameObject bottom = Build.Rect("Bottom", canvas, 0, -360, 1280, 0);
			GameObject firstBar = Build.Ui("FirstBar", bottom, 0, -110, 1100, 200);
			ui.firstBar = firstBar.GetComponent<RectTransform>();
			ui.toolsBar = firstBar.transform;
			CollisionTriggerTool soap = LvTriggerTool(firstBar, "SoapTool", -400, 0, foams.transform);
			CollisionTriggerTool shower = LvTriggerTool(firstBar, "ShowerTool", -400, 0, foams.transform);
			shower.gameObject.SetActive(false);
			CollisionTriggerTool towel = LvTriggerTool(firstBar, "TowelTool", -240, 0, water.transform);
			CollisionTriggerTool swab = LvTriggerTool(firstBar, "SwabTool", -80, 0, wounds.transform);
			CollisionTriggerTool comb = LvTriggerTool(firstBar, "CombTool", 80, 0, messy.transform);
			CollisionTriggerTool diamond = LvTriggerTool(firstBar, "DiamondTool", 240, 0, null);
			diamond.colliders = new Collider2D[] { wingCol };
			diamond.sendHoverEvtOnce = true;
			// Greyed and not draggable until the five care tools are done (DiamondToolEnable).
			LvGrey(diamond);
			ui.showerTool = shower;
			ui.gemTool = diamond;

			GameObject secondBar = Build.Ui("SecondBar", bottom, 0, -120, 1100, 200);
			ui.secondBar = secondBar.GetComponent<RectTransform>();
			GameObject scroll = Build.Rect("ScrollBar", secondBar, -80, 0, 900, 180);
			scroll.AddComponent<ScrollRect>();
			GameObject viewport = Build.Rect("Viewport", scroll, 0, 0, 900, 180);
			Build.Rect("Content", viewport, 0, 0, 900, 180);
			Build.Button("DoneBtn", secondBar, 470, 0, 120, 120, ui.HideBottomSecondBar);

			// The gem icons: a direct child of the canvas (OnDiamondToolHover finds "DiamondIcons/Item_1" from the
			// tool's root), moved into the second bar while shown and parked back here after.
			GameObject icons = Build.Rect("DiamondIcons", canvas, 2000, 2000, 900, 180);
			for (int i = 1; i <= 8; i++)
			{
				GameObject item = Build.Ui("Item_" + i, icons, -420 + (i - 1) * 120, 0, 110, 110);
				ToolIconButton button = item.AddComponent<ToolIconButton>();
				if (i > 6)
				{
					button.lockType = ToolIconButton.LockType.Video;
					button.id = "lv5_gem" + i;
					Build.Ui("Lock", item, 30, -30, 50, 50);
				}
				Build.Ui("Icon", item, 0, 0, 90, 90).GetComponent<Image>().sprite = Build.BlankSprite("gem" + i, 0.04f);
				button.onClick.AddListener(() => ctrl.AddAccessory(item));
			}
			icons.SetActive(false);
			ui.gemIconsBar = icons.GetComponent<RectTransform>();

			// Event bindings, as the scene held them.
			soap.onHoverCollisionsEvt.AddListener(() => ctrl.OnSoapToolHover(soap));
			shower.m_OnToolStart += () => ctrl.OnShowerToolBegin(shower);
			shower.onHoverCollisionsEvt.AddListener(() => ctrl.OnShowerToolHover(shower));
			shower.m_OnToolEnd += () => ctrl.OnShowerToolEnd(shower);
			towel.onHoverCollisionsEvt.AddListener(() => ctrl.OnTowelToolHover(towel));
			swab.onHoverCollisionsEvt.AddListener(() => ctrl.OnSwabToolHover(swab));
			comb.onHoverCollisionsEvt.AddListener(() => ctrl.OnCombToolHover(comb));
			diamond.onHoverCollisionsEvt.AddListener(() => ctrl.OnDiamondToolHover(diamond));
			foreach (CollisionTriggerTool careTool in new[] { soap, shower, towel, swab, comb })
			{
				careTool.onToolFinish.AddListener(ui.DiamondToolEnable);
			}

			CureWingManager manager = Build.Go("CureWingManager").AddComponent<CureWingManager>();
			manager.pageViewController = ctrl;
			manager.uiController = ui;
			manager.preloadAssets = new ResManager.Asset[]
			{
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv2.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets)
			};
		}

		/// <summary>A world sprite starting fully transparent (foam and water build up or fade in).</summary>
		static SpriteRenderer Level5Clear(SpriteRenderer sr)
		{
			sr.color = new Color(1, 1, 1, 0);
			return sr;
		}

		/// <summary>A world Spine skeleton playing animation in a loop.</summary>
		static SkeletonAnimation Level5Skeleton(string name, GameObject parent, float x, float y, string animation)
		{
			SkeletonAnimation skeleton = Build.Go(name, parent, x, y).AddComponent<SkeletonAnimation>();
			skeleton.loop = true;
			skeleton.AnimationName = animation;
			return skeleton;
		}

	}
}
