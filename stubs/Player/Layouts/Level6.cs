// Stand-in for the editor's Level6 scene file (the makeup level): Harley's talking skeleton (View1) and her
// made-up figure (View2: hair sprites, the eyeshadow, eyelash and mouth painters with their checkers, the
// hair and body targets, the skeleton slots the outfit switches), the canvas with the tool bar (comb,
// eyeshadow, eyelash, lipstick, clothes), the second bar with the four icon bars and its Done button, the
// Map, Home and Store buttons, the dialogue box and the indicators, the MakeupManager with its preloaded
// background, and the GameData that carries the chosen makeup on to level 7.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Bones2D;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_Level6()
		{
			Camera camera = Build.Camera();
			Build.Go("GameData").AddComponent<GameData>();

			MakeupController view = Build.Go("MakeupController").AddComponent<MakeupController>();
			view.bg = Build.Sprite("bg", view.gameObject, 0, 0);

			GameObject view1 = Build.Go("View1", view.gameObject);
			view.harleyTalk = Build.Go("HarleyTalk", view1, 0, -1).AddComponent<SkeletonAnimation>();

			// View2 comes in after the story; Harley's holder slides in from the right and is zoomed on her face
			// (scale 1.8, her feet at the origin, her face 5 units up).
			GameObject view2 = Build.Go("View2", view.gameObject);
			view2.SetActive(false);
			GameObject holder = Build.Go("HarleyHolder", view2, 10, -9);
			holder.transform.localScale = Vector3.one * 1.8f;
			GameObject harley = Build.Go("Harley", holder);
			view.harley = harley.transform;
			GameObject slots = Build.Go("slots", harley);
			Build.Go("hair_down", slots, 0, 5.2f).AddComponent<MeshRenderer>();
			Build.Go("hair_up", slots, 0, 5.6f).AddComponent<MeshRenderer>();
			// Outfit slots: display 0 is the first outfit, 2 the new one.
			foreach (string name in new[] { "leg1", "clothing1", "left_arm1", "right_arm1", "boot" })
			{
				GameObject slot = Build.Go(name, slots, 0, name == "clothing1" ? 4.2f : 2f);
				for (int i = 0; i < 3; i++)
				{
					Build.Go("display" + i, slot);
				}
				slot.AddComponent<Slot>().displayIndex = name == "boot" ? 1 : 0;
			}
			Build.Go("bowknot", Build.Go("bowknot", slots, 0, 4.4f)).AddComponent<MeshRenderer>();

			view.hairBack = Build.Sprite("HairBack", harley, 0, 5.3f);
			view.hairFront = Build.Sprite("HairFront", harley, 0, 5.5f);
			view.eyeshadow = Build.Sprite("Eyeshadow", harley, 0, 5.2f);
			view.eyelash = Build.Sprite("Eyelash", harley, 0, 5.15f);
			view.lipstick = Build.Sprite("Lipstick", harley, 0, 4.7f);
			view.eyeshadowCanvas = Lv67Painter("EyeshadowCanvas", harley, 0, 5.2f, 1.2f);
			view.eyelashCanvas = Lv67Painter("EyelashCanvas", harley, 0, 5.1f, 1.2f);
			view.mouthCanvas = Lv67Painter("MouthCanvas", harley, 0, 4.7f, 0.6f);
			BoxCollider2D hairArea = Build.Box(Build.Go("HairArea", harley, 0, 5.7f), 1.6f, 0.8f);
			BoxCollider2D body = Build.Box(Build.Go("Body", harley, 0, 2.5f), 1.4f, 4.4f);

			view.hairReplaceParticle = Lv67Particle("HairReplaceParticle", harley, 0, 5.5f);
			view.eyelashReplaceParticle = Lv67Particle("EyelashReplaceParticle", harley, 0, 5.2f);
			view.lipstickReplaceParticle = Lv67Particle("LipstickReplaceParticle", harley, 0, 4.7f);

			GameObject canvas = Build.Canvas("Canvas", camera);
			MakeupUiController ui = Build.Rect("MakeupUiController", canvas, 0, 0, 1280, 720).AddComponent<MakeupUiController>();
			GameObject tools = Lv67LevelUi(ui, canvas, 5, true);
			ui.talkUI = LvTalkUI(canvas);

			// The comb's hover changes the hair and brings the hair styles in.
			ui.hairIconsBar = Lv67IconBar(ui, "HairIconsBar", "hair", view.ChageHairStyle);
			CollisionTriggerTool comb = Lv67Tool<CollisionTriggerTool>("CombTool", tools, 240);
			comb.colliders = new Collider2D[] { hairArea };
			comb.sendHoverEvtOnce = true;
			comb.onHoverCollisionsEvt.AddListener(() => view.OnCombToolHover(comb));
			comb.onHoverCollisionsEvt.AddListener(() => ui.ShowSecondBar(ui.hairIconsBar));
			ui.combTool = comb;

			// The painting tools: painted to complete, the tool's way home brings their icon bar in.
			ui.eyeshadowIconsBar = Lv67IconBar(ui, "EyeshadowIconsBar", "eyeshadow", view.ChangeEyeshadow);
			MultiScribbleTool eyeshadow = Lv67Brush("EyeshadowTool", tools, 120, view.eyeshadowCanvas);
			eyeshadow.OnCheckComplete.AddListener(() => view.EyeshadowPaintComplete(eyeshadow));
			ui.eyeshadowTool = eyeshadow;

			ui.eyelashIconsBar = Lv67IconBar(ui, "EyelashIconsBar", "eyelash", view.ChangeEyelash);
			MultiScribbleTool eyelash = Lv67Brush("EyelashTool", tools, 0, view.eyelashCanvas);
			eyelash.OnCheckComplete.AddListener(() => view.EyelashPaintComplete(eyelash));
			ui.eyelashTool = eyelash;

			ui.lipstickIconsBar = Lv67IconBar(ui, "LipstickIconsBar", "lipstick", view.ChangeLipstick);
			MultiScribbleTool lipstick = Lv67Brush("LipstickTool", tools, -120, view.mouthCanvas);
			lipstick.OnCheckComplete.AddListener(() => view.LipstickPaintComplete(lipstick));
			ui.lipstickTool = lipstick;

			foreach (BaseTool makeup in new BaseTool[] { comb, eyeshadow, eyelash, lipstick })
			{
				makeup.onToolFinish.AddListener(ui.ClothesToolEnable);
			}

			// The clothes wait greyed (no raycast) until the four makeup tools are done.
			CollisionTriggerTool clothes = Lv67Tool<CollisionTriggerTool>("ClothesTool", tools, -240);
			clothes.colliders = new Collider2D[] { body };
			clothes.sendHoverEvtOnce = true;
			LvGrey(clothes);
			clothes.m_OnToolStart += () => view.OnClothesToolBegin(clothes);
			clothes.m_OnToolEnd += () => view.OnClothesToolEnd(clothes);
			clothes.onHoverCollisionsEvt.AddListener(() => view.OnClothesToolHover(clothes));

			MakeupManager manager = Build.Go("MakeupManager").AddComponent<MakeupManager>();
			manager.pageViewController = view;
			manager.uiController = ui;
			manager.preloadAssets = new ResManager.Asset[]
			{
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv2.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets)
			};
		}

		/// <summary>
		/// A level's canvas part: the left anchor with the first bar (the tool circles under "Circle", the
		/// tools under "Tools", off screen until ShowUI) and the second bar ("ScrollBar/Viewport/Content" and the
		/// Done button), the top right Map and Store buttons and the Home button under them (up off screen until
		/// ShowUI), and the indicators; with lastGreyed the last circle waits grey. Returns the tools' container.
		/// </summary>
		static GameObject Lv67LevelUi(LevelUIController ui, GameObject canvas, int toolCount, bool lastGreyed)
		{
			GameObject left = Build.Rect("Left_Anchor", canvas, -640, 0, 0, 720);
			GameObject firstBar = Build.Rect("FirstBar", left, -110, 0, 160, 720);
			firstBar.SetActive(false);
			ui.firstBar = firstBar.GetComponent<RectTransform>();
			GameObject circle = Build.Rect("Circle", firstBar, 0, 0, 160, 720);
			for (int i = 0; i < toolCount; i++)
			{
				Build.Ui("Circle" + (i + 1), circle, 0, 240 - i * 120, 130, 130).GetComponent<Image>().color = lastGreyed && i == toolCount - 1 ? Color.gray : Color.white;
			}
			GameObject tools = Build.Rect("Tools", firstBar, 0, 0, 160, 720);
			ui.toolsBar = tools.transform;

			GameObject secondBar = Build.Ui("SecondBar", left, -120, 0, 180, 720);
			ui.secondBar = secondBar.GetComponent<RectTransform>();
			Build.Rect("Content", Build.Rect("Viewport", Build.Rect("ScrollBar", secondBar, 0, 40, 160, 560), 0, 0, 160, 560), 0, 0, 160, 560);
			Build.Button("DoneBtn", secondBar, 0, -300, 120, 100, ui.HideSecondeBar);

			GameObject top = Build.Rect("Right_Top_Anchor", canvas, 640, 360, 0, 0);
			ui.btnMap = Build.Ui("MapBtn", top, -220, 100, 120, 120).GetComponent<RectTransform>();
			ui.btnStore = Build.Ui("StoreBtn", top, -80, 100, 120, 120).GetComponent<RectTransform>();
			Button home = Build.Button("HomeBtn", top, -220, 50, 120, 120, null);
			home.onClick.AddListener(home.gameObject.AddComponent<CommButtonController>().OnClickHomeBtn);
			ui.btnMoreGame = home.GetComponent<RectTransform>();

			Build.Rect("Indicators", canvas, 0, 0, 1280, 720).AddComponent<Indicators>();
			return tools;
		}

		/// <summary>
		/// An icon bar (parked under the UI controller, off and away, until ShowSecondBar): four toggles in a
		/// group, each choosing its index; the fourth is locked until a video or the content pack.
		/// </summary>
		static RectTransform Lv67IconBar(LevelUIController ui, string name, string idPrefix, System.Action<int> choose)
		{
			GameObject bar = Build.Rect(name, ui.gameObject, 2000, 2000, 160, 560);
			ToggleGroup group = bar.AddComponent<ToggleGroup>();
			for (int i = 1; i <= 4; i++)
			{
				int index = i;
				GameObject icon = Build.Ui("Icon" + i, bar, 0, 210 - (i - 1) * 140, 130, 130);
				Toggle toggle = icon.AddComponent<Toggle>();
				toggle.group = group;
				ToolIconButton button = icon.AddComponent<ToolIconButton>();
				button.onClick.AddListener(() => choose(index));
				if (i == 4)
				{
					button.lockType = ToolIconButton.LockType.Video;
					button.id = idPrefix + "_icon" + i;
					Build.Ui("Lock", icon, 40, -40, 50, 50);
				}
			}
			bar.SetActive(false);
			return bar.GetComponent<RectTransform>();
		}

		/// <summary>A tool in the first bar: its picture ("Image"), the done tick ("Done", popped in by FinishTool)
		/// and, when dragged, the drag with its tip ("Trigger", up left of the centre).</summary>
		static T Lv67Tool<T>(string name, GameObject tools, float y, bool dragged = true) where T : BaseTool
		{
			GameObject go = Build.Ui(name, tools, 0, y, 120, 120);
			Build.Ui("Image", go, 0, 0, 110, 110).GetComponent<Image>().raycastTarget = false;
			GameObject done = Build.Ui("Done", go, 40, -40, 50, 50);
			done.GetComponent<Image>().raycastTarget = false;
			done.transform.localScale = Vector3.zero;
			done.SetActive(false);
			if (dragged)
			{
				UGUIDrag drag = go.AddComponent<UGUIDrag>();
				drag.triggerPos = Build.Rect("Trigger", go, -40, 40, 10, 10).transform;
			}
			return go.AddComponent<T>();
		}

		/// <summary>A painting tool (the dragged tool paints) on the painter.</summary>
		static MultiScribbleTool Lv67Brush(string name, GameObject tools, float y, RenderTexturePainter painter)
		{
			MultiScribbleTool brush = Lv67Tool<MultiScribbleTool>(name, tools, y);
			brush.scribbleMode = MultiScribbleTool.ScribbleMode.DragPen;
			brush.painterCanvas = new RenderTexturePainter[] { painter };
			return brush;
		}

		/// <summary>A painter (its picture loaded by the level, width units wide) with a checker that checks every
		/// second pixel, and its ends ("Left", "Right") for a rub across it.</summary>
		static RenderTexturePainter Lv67Painter(string name, GameObject parent, float x, float y, float width)
		{
			GameObject go = Build.Go(name, parent, x, y);
			Build.Go("Left", go, -width / 2, 0);
			Build.Go("Right", go, width / 2, 0);
			RenderTexturePainter painter = go.AddComponent<RenderTexturePainter>();
			PaintCompleteChecker checker = go.AddComponent<PaintCompleteChecker>();
			checker.painter = painter;
			checker.gridSize = 2;
			return painter;
		}

		static ParticleSystem Lv67Particle(string name, GameObject parent, float x, float y)
		{
			ParticleSystem particle = Build.Go(name, parent, x, y).AddComponent<ParticleSystem>();
			var main = particle.main;
			main.playOnAwake = false;
			return particle;
		}
	}
}
