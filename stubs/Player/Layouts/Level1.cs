// Stand-in for the editor's Level1 scene file (the necklace): the background and Haley's story view, the
// necklace view (chain, shape, gem, three dirt spots, four water drops under "Water", the necklace's
// collider), the canvas with the talk box, the first bar (circles and seven tools: sandpaper, cleaning,
// towel, chain, shape, gem and the last tool), the second bar with the chain, shape and gem icon bars,
// the Map, Store and MoreGame buttons, the arrows' holder, and the NecklaceManager with its references
// and the tools' and icons' bindings.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_Level1()
		{
			Camera camera = Build.Camera();
			Build.Go("Indicators").AddComponent<Indicators>();

			// The view: View1 holds Haley for the story (destroyed after it), View2 the necklace.
			GameObject view = Build.Go("NecklaceView");
			NecklaceController ctrl = view.AddComponent<NecklaceController>();
			ctrl.bg = Build.Sprite("bg", view, 0, 0);
			GameObject view1 = Build.Go("View1", view);
			ctrl.haley = Build.Go("Haley", view1, 0, -1).AddComponent<SkeletonAnimation>();
			GameObject view2 = Build.Go("View2", view);
			view2.SetActive(false);
			GameObject necklace = Build.Go("Necklace", view2, 2, 0);
			BoxCollider2D necklaceBox = Build.Box(necklace, 4, 4);
			ctrl.chain = Build.Sprite("Chain", necklace, 0, 0.5f);
			ctrl.shape = Build.Sprite("Shape", necklace, 0, -0.6f);
			ctrl.gem = Build.Sprite("Gem", necklace, 0, -0.6f);
			// Dull until the towel has dried it.
			ctrl.gem.color = new Color(0.6f, 0.6f, 0.6f, 1);
			ctrl.chainReplaceParticle = Build.Go("ChainParticle", necklace).AddComponent<ParticleSystem>();
			ctrl.shapeParticle = Build.Go("ShapeParticle", necklace).AddComponent<ParticleSystem>();
			ctrl.gemReplaceParticle = Build.Go("GemParticle", necklace).AddComponent<ParticleSystem>();
			GameObject dirt = Build.Go("Dirt", necklace);
			LvSpot(dirt, "Dirt1", -1.2f, 0.9f, 1);
			LvSpot(dirt, "Dirt2", 1.2f, 0.9f, 1);
			LvSpot(dirt, "Dirt3", 0, -1.3f, 1);
			// The drops fade in when the cleaning is over (OnCleanToolHover).
			GameObject water = Build.Go("Water", necklace);
			water.SetActive(false);
			ctrl.water = water.transform;
			LvSpot(water, "Drop1", -1.3f, -0.3f, 0);
			LvSpot(water, "Drop2", 1.3f, -0.3f, 0);
			LvSpot(water, "Drop3", -0.6f, 1.5f, 0);
			LvSpot(water, "Drop4", 0.6f, 1.5f, 0);

			GameObject canvas = Build.Canvas("Canvas", camera);
			GameObject uiGo = Build.Rect("LevelUI", canvas, 0, 0, 1280, 720);
			NecklaceUiController ui = uiGo.AddComponent<NecklaceUiController>();
			ui.talkUI = LvTalkUI(canvas);
			GameObject tools;
			LvBars(canvas, ui, 6, true, out tools);
			// The sixth dot waits grey until ClothesToolEnable lights it.
			Build.Find(canvas, "Left_Anchor/FirstBar/Circle/Dot6").GetComponent<Image>().color = Color.grey;

			CollisionTriggerTool sandpaper = LvTool<CollisionTriggerTool>(tools, "SandpaperTool", 0, 240);
			sandpaper.collidersContainer = dirt.transform;
			sandpaper.onHoverCollisionsEvt.AddListener(() => ctrl.OnSandpaperToolHover(sandpaper));
			CollisionTriggerTool clean = LvTool<CollisionTriggerTool>(tools, "CleanTool", 0, 150);
			clean.colliders = new Collider2D[] { necklaceBox };
			Build.Go("water", clean.gameObject).AddComponent<ParticleSystem>();
			clean.onHoverCollisionsEvt.AddListener(() => ctrl.OnCleanToolHover(clean));
			// Shown in the cleaning tool's place once it is back (NecklaceController.OnToolBack).
			CollisionTriggerTool towel = LvTool<CollisionTriggerTool>(tools, "TowelTool", 0, 150);
			towel.collidersContainer = water.transform;
			towel.onHoverCollisionsEvt.AddListener(() => ctrl.OnTowelToolHover(towel));
			towel.gameObject.SetActive(false);
			ui.towelTool = towel;
			CollisionTriggerTool chain = LvTool<CollisionTriggerTool>(tools, "ChainTool", 0, 60);
			CollisionTriggerTool shape = LvTool<CollisionTriggerTool>(tools, "ShapeTool", 0, -30);
			CollisionTriggerTool gem = LvTool<CollisionTriggerTool>(tools, "GemTool", 0, -120);
			ui.chainTool = chain;
			ui.shapeTool = shape;
			ui.gemTool = gem;
			// The chain, shape and gem try their first choice on the necklace; once back home their
			// icon bar comes in (its Done finishes the tool: NecklaceUiController.FinishTool).
			ui.chainIconsBar = LvIconBar(uiGo, "ChainIconsBar", "chain", 4, i => ctrl.ChageChain(i));
			ui.shapeIconsBar = LvIconBar(uiGo, "ShapeIconsBar", "shape", 4, i => ctrl.ChangeShape(i));
			ui.gemIconsBar = LvIconBar(uiGo, "GemIconsBar", "gem", 4, i => ctrl.ChangeGem(i));
			chain.colliders = new Collider2D[] { necklaceBox };
			chain.onHoverCollisionsEvt.AddListener(() => ctrl.OnChainToolHover(chain));
			LvShowBarOnReturn(chain, ui, ui.chainIconsBar);
			shape.colliders = new Collider2D[] { necklaceBox };
			shape.onHoverCollisionsEvt.AddListener(() => ctrl.OnShapeToolHover(shape));
			LvShowBarOnReturn(shape, ui, ui.shapeIconsBar);
			gem.colliders = new Collider2D[] { necklaceBox };
			gem.onHoverCollisionsEvt.AddListener(() => ctrl.OnGemToolHover(gem));
			LvShowBarOnReturn(gem, ui, ui.gemIconsBar);
			// The last tool waits greyed until ClothesToolEnable opens it; a touch on the necklace
			// ends it.
			CollisionTriggerTool clothes = LvTool<CollisionTriggerTool>(tools, "ClothesTool", 0, -240);
			clothes.colliders = new Collider2D[] { necklaceBox };
			clothes.sendHoverEvtOnce = true;
			clothes.onHoverCollisionsEvt.AddListener(clothes.GetComponent<UGUIDrag>().BackPosition);
			clothes.onHoverCollisionsEvt.AddListener(() => clothes.FinishTool(true));
			LvGrey(clothes);
			foreach (BaseTool t in new BaseTool[] { sandpaper, towel, chain, shape, gem })
			{
				t.onToolFinish.AddListener(ui.ClothesToolEnable);
			}

			NecklaceManager manager = Build.Go("NecklaceManager").AddComponent<NecklaceManager>();
			manager.pageViewController = ctrl;
			manager.uiController = ui;
			manager.preloadAssets = new ResManager.Asset[]
			{
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv1.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets)
			};
		}

		/// <summary>A world sprite with a 0.8 x 0.8 collider (a dirt spot or a drop) at alpha a.</summary>
		static SpriteRenderer LvSpot(GameObject parent, string name, float x, float y, float a)
		{
			SpriteRenderer sr = Build.Sprite(name, parent, x, y);
			sr.color = new Color(1, 1, 1, a);
			Build.Box(sr.gameObject, 0.8f, 0.8f);
			return sr;
		}

		/// <summary>The talk box, hidden until the story: portrait, line and Next button.</summary>
		static TalkUIController LvTalkUI(GameObject canvas)
		{
			GameObject box = Build.Ui("TalkUI", canvas, 0, -230, 1000, 220);
			TalkUIController talk = box.AddComponent<TalkUIController>();
			talk.icon = Build.Ui("Icon", box, -400, 0, 180, 180).GetComponent<Image>();
			talk.text = Build.Text("Text", box, 60, 0, 700, 180, "", 30);
			talk.btnNext = Build.Ui("NextBtn", box, 420, -60, 140, 90).transform;
			talk.btnNext.gameObject.SetActive(false);
			box.SetActive(false);
			return talk;
		}

		/// <summary>
		/// Left_Anchor with the first bar (Circle with one dot per tool place, "Tools" = toolsBar) and the
		/// second bar when the level has icon bars (ScrollBar/Viewport/Content and its Done button), Top_Anchor with the Map, Store and
		/// MoreGame buttons (above the screen until ShowUI).
		/// </summary>
		static void LvBars(GameObject canvas, LevelUIController ui, int places, bool iconBars, out GameObject tools)
		{
			GameObject left = Build.Rect("Left_Anchor", canvas, -640, 0, 0, 720);
			GameObject first = Build.Rect("FirstBar", left, -110, 0, 170, 720);
			first.SetActive(false);
			ui.firstBar = first.GetComponent<RectTransform>();
			GameObject circle = Build.Rect("Circle", first, -60, 0, 30, 600);
			for (int i = 0; i < places; i++)
			{
				Build.Ui("Dot" + (i + 1), circle, 0, 240 - i * 480f / Mathf.Max(1, places - 1), 24, 24);
			}
			tools = Build.Rect("Tools", first, 10, 0, 150, 720);
			ui.toolsBar = tools.transform;

			if (iconBars)
			{
				GameObject second = Build.Ui("SecondBar", left, -120, 0, 170, 720);
				ui.secondBar = second.GetComponent<RectTransform>();
				GameObject content = Build.Rect("Content", Build.Rect("Viewport", Build.Rect("ScrollBar", second, 0, 40, 150, 600), 0, 0, 150, 600), 0, 0, 150, 600);
				content.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 600);
				Build.Button("DoneBtn", second, 0, -310, 120, 80, ui.HideSecondeBar);
			}

			GameObject top = Build.Rect("Top_Anchor", canvas, 0, 360, 1280, 0);
			ui.btnMap = Build.Ui("MapBtn", top, -560, 100, 110, 110).GetComponent<RectTransform>();
			ui.btnStore = Build.Ui("StoreBtn", top, 560, 100, 110, 110).GetComponent<RectTransform>();
			ui.btnMoreGame = Build.Ui("MoreGameBtn", top, 560, 50, 110, 110).GetComponent<RectTransform>();
		}

		/// <summary>A tool in the first bar: image (raycast target), UGUIDrag, the tool, "Image" and "Done".</summary>
		static T LvTool<T>(GameObject tools, string name, float x, float y) where T : BaseTool
		{
			GameObject go = Build.Ui(name, tools, x, y, 110, 90);
			go.GetComponent<Image>().color = new Color(1, 1, 1, 0);
			Build.Ui("Image", go, 0, 0, 110, 90).GetComponent<Image>().raycastTarget = false;
			GameObject done = Build.Ui("Done", go, 40, -30, 40, 40);
			done.GetComponent<Image>().raycastTarget = false;
			done.transform.localScale = Vector3.zero;
			done.SetActive(false);
			go.AddComponent<UGUIDrag>();
			return go.AddComponent<T>();
		}

		/// <summary>A tool dragged over the colliders under container, its working point ("TriggerPos") at its tip.</summary>
		static CollisionTriggerTool LvTriggerTool(GameObject tools, string name, float x, float y, Transform container)
		{
			CollisionTriggerTool tool = LvTool<CollisionTriggerTool>(tools, name, x, y);
			tool.GetComponent<UGUIDrag>().triggerPos = Build.Rect("TriggerPos", tool.gameObject, 0, 40, 10, 10).transform;
			tool.collidersContainer = container;
			return tool;
		}

		/// <summary>A tool that waits to be opened: grey picture, no raycasts.</summary>
		static void LvGrey(BaseTool tool)
		{
			tool.GetComponent<Image>().raycastTarget = false;
			tool.transform.Find("Image").GetComponent<Image>().color = Color.grey;
		}

		/// <summary>
		/// After a hover on its target has sent the tool home, its return shows bar in the second bar.
		/// </summary>
		static void LvShowBarOnReturn(CollisionTriggerTool tool, LevelUIController ui, RectTransform bar)
		{
			System.Action<UGUIDrag> show = null;
			show = drag =>
			{
				drag.OnTweenOverAction -= show;
				ui.ShowSecondBar(bar);
			};
			tool.onHoverCollisionsEvt.AddListener(() =>
			{
				UGUIDrag drag = tool.GetComponent<UGUIDrag>();
				drag.OnTweenOverAction -= show;
				drag.OnTweenOverAction += show;
			});
		}

		/// <summary>
		/// An icon bar (parked under the level UI until ShowSecondBar): count toggle icons whose click
		/// calls choose(i); the last two are locked (the third by a video, the fourth by purchase only).
		/// </summary>
		static RectTransform LvIconBar(GameObject parkedUnder, string name, string idPrefix, int count, System.Action<int> choose)
		{
			GameObject bar = Build.Rect(name, parkedUnder, 2000, 2000, 150, 600);
			for (int n = 1; n <= count; n++)
			{
				int i = n;
				GameObject iconGo = Build.Ui("Icon" + i, bar, 0, 150 - (i - 1) * 130, 120, 120);
				iconGo.AddComponent<Toggle>();
				ToolIconButton icon = iconGo.AddComponent<ToolIconButton>();
				icon.onClick.AddListener(() => choose(i));
				if (i > 2)
				{
					icon.lockType = i == 3 ? ToolIconButton.LockType.Video : ToolIconButton.LockType.IAP;
					icon.id = "lv1_" + idPrefix + i;
					Build.Ui("Lock", iconGo, 35, -35, 40, 40);
				}
			}
			bar.SetActive(false);
			return bar.GetComponent<RectTransform>();
		}
	}
}
