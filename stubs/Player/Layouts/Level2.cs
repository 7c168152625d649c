// Stand-in for the editor's Level2 scene file (getting ready for school): the background and Haley's story view,
// View2 with the character (Haley's rig with the slots the clothes swap, the happy Haley, the four brow pieces,
// five pimples, the foam zone, three water drops, four makeup canvases) and the plate, the canvas with the
// talk box, the makeup progress bar, the first bar (circles and seven tools: tweezers, needle, cleanser, shower,
// towel, makeup and clothes), the Map, Store and MoreGame buttons, the arrows' holder, and the
// MakeupForSchoolManager with its references and the tools' bindings.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_Level2()
		{
			Camera camera = Build.Camera();
			Build.Go("Indicators").AddComponent<Indicators>();

			GameObject view = Build.Go("MakeupView");
			MakeupForSchoolController ctrl = view.AddComponent<MakeupForSchoolController>();
			ctrl.bg = Build.Sprite("bg", view, 0, 0);
			GameObject view1 = Build.Go("View1", view);
			ctrl.harleyTalk = Build.Go("HaleyTalk", view1, 0, -1).AddComponent<SkeletonAnimation>();
			GameObject view2 = Build.Go("View2", view);
			view2.SetActive(false);

			// The character is shown close up (scale 1.5, face at the top); the clothes step shrinks it
			// to 0.6 and lifts it by 5 while the clothes are dragged.
			GameObject character = Build.Go("Character", view2, 0.5f, -4);
			character.transform.localScale = new Vector3(1.5f, 1.5f, 1);
			// Haley's origin is at her chest; her body's collider reaches from her feet to her head.
			GameObject harley = Build.Go("Harley", character, 0, 3.5f);
			ctrl.harley = harley.AddComponent<Animator>();
			BoxCollider2D body = Build.Box(harley, 3, 11.5f);
			body.offset = new Vector2(0, -3.75f);
			LvRig(harley);
			GameObject happy = Build.Go("HaleyHappy", character);
			ctrl.harleyHappy = happy.AddComponent<SkeletonAnimation>();
			happy.SetActive(false);

			// The brow pieces lie across the tweezers' way from the bar to the plate (world y 3.33).
			GameObject brow = Build.Go("Brow", character);
			ctrl.brow = brow.transform;
			for (int i = 0; i < 4; i++)
			{
				LvWorldSpot(brow, "Brow" + (i + 1), -0.78f + i * 0.1f, 3.333f, 1.2f, 0.5f, 1);
			}
			GameObject pimple = Build.Go("Pimple", character);
			ctrl.pimple = pimple.transform;
			float[,] pimples = { { -0.6f, 1.3f }, { 0.1f, 0.8f }, { 1.0f, 1.4f }, { 1.7f, 0.9f }, { 0.6f, 0.2f } };
			for (int i = 0; i < 5; i++)
			{
				SpriteRenderer p = LvWorldSpot(pimple, "Pimple" + (i + 1), pimples[i, 0], pimples[i, 1], 0.45f, 0.45f, 1);
				Build.Go("Dissilient", p.gameObject).transform.localScale = Vector3.zero;
			}
			// The foam zone: four points close around its centre.
			GameObject foam = Build.Go("Foam", character);
			foam.transform.position = new Vector3(0.5f, 1.2f, 0);
			GameObject water = Build.Go("Water", character);
			LvWorldSpot(water, "Drop1", -0.4f, 1.6f, 0.6f, 0.6f, 0);
			LvWorldSpot(water, "Drop2", 1.4f, 1.6f, 0.6f, 0.6f, 0);
			LvWorldSpot(water, "Drop3", 0.5f, 0.2f, 0.6f, 0.6f, 0);
			// Eyes, cheeks, lips and the whole face (index 3: drives the bar, its mesh hidden while painting), each
			// picture the size of its area (world y in hundredths, width and height in pixels, 100 a local unit);
			// the three regions have their ends ("Left", "Right") for a rub across them.
			GameObject makeup = Build.Go("Makeup", character);
			string[] canvases = { "Eyes", "Cheeks", "Lips", "Face" };
			int[,] areas = { { 260, 150, 30 }, { 160, 180, 30 }, { 70, 60, 24 }, { 190, 200, 240 } };
			RenderTexturePainter[] painters = new RenderTexturePainter[canvases.Length];
			for (int i = 0; i < canvases.Length; i++)
			{
				GameObject c = Build.Go(canvases[i], makeup);
				c.transform.position = new Vector3(0.5f, areas[i, 0] / 100f, 0);
				if (i == 3)
				{
					c.AddComponent<MeshRenderer>();
				}
				else
				{
					Build.Go("Left", c, -areas[i, 1] / 200f, 0);
					Build.Go("Right", c, areas[i, 1] / 200f, 0);
				}
				painters[i] = c.AddComponent<RenderTexturePainter>();
				Build.Set(painters[i], "m_sourceTexture", LvTexture(areas[i, 1], areas[i, 2]));
				c.AddComponent<PaintCompleteChecker>();
				c.AddComponent<PaintCheckerFromTexture>();
			}

			// The plate waits just off the right edge, level with the brow.
			GameObject plateGo = Build.Go("Plate", view2, 9.889f, 3.333f);
			SpriteRenderer plateSr = plateGo.AddComponent<SpriteRenderer>();
			plateSr.sprite = Sprite.Create(LvTexture(200, 100), new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f), 100f);
			Build.Box(plateGo, 2, 1);
			ctrl.plate = plateGo.AddComponent<Plate>();
			ctrl.plate.plateType = Plate.PlateType.Right;
			ctrl.plate.spritesLayer = Build.Sprite("Sprites", plateGo, 0, 0).transform;

			GameObject canvas = Build.Canvas("Canvas", camera);
			GameObject uiGo = Build.Rect("LevelUI", canvas, 0, 0, 1280, 720);
			MakeupForSchoolUiController ui = uiGo.AddComponent<MakeupForSchoolUiController>();
			ui.talkUI = LvTalkUI(canvas);
			GameObject slider = Build.Rect("ProgressSlider", canvas, 0, 300, 500, 40);
			ctrl.progressSlider = slider.AddComponent<Slider>();
			slider.transform.localScale = Vector3.zero;
			slider.SetActive(false);
			GameObject tools;
			LvBars(canvas, ui, 5, false, out tools);
			Image[] dots = Build.Find(canvas, "Left_Anchor/FirstBar/Circle").GetComponentsInChildren<Image>(true);
			for (int i = 2; i < dots.Length; i++)
			{
				dots[i].color = Color.grey;
			}

			CollisionTriggerTool tweezers = LvTool<CollisionTriggerTool>(tools, "TweezersTool", 0, 240);
			tweezers.collidersContainer = brow.transform;
			tweezers.m_OnToolStart += () => ctrl.OnTweezersToolBegion(tweezers);
			tweezers.onHoverCollisionsEvt.AddListener(() => ctrl.OnTweezersToolHover(tweezers));
			tweezers.m_OnToolEnd += () => ctrl.OnTweezersToolEnd(tweezers);

			CollisionTriggerTool needle = LvTool<CollisionTriggerTool>(tools, "NeedleTool", 0, 120);
			needle.collidersContainer = pimple.transform;
			needle.onHoverCollisionsEvt.AddListener(() => ctrl.OnNeedleToolHover(needle));

			FoamToolNoHand cleanser = LvTool<FoamToolNoHand>(tools, "CleanserTool", 0, 0);
			cleanser.checkData = new ScribbleCheckData();
			cleanser.checkData.checkPoints.AddRange(new Vector2[]
			{
				new Vector2(-0.05f, -0.05f), new Vector2(0.05f, -0.05f), new Vector2(-0.05f, 0.05f), new Vector2(0.05f, 0.05f)
			});
			cleanser.foamAddContainer = foam.transform;
			// The foam blob copied onto each point.
			GameObject blob = Build.Sprite("FoamBlob", view, 0, -20).gameObject;
			cleanser.foamPrefab = blob.transform;
			cleanser.onFoamToolFinish.AddListener(() => ctrl.OnCleanserToolFinish(cleanser));
			LvGrey(cleanser);
			ui.cleanserTool = cleanser;

			FoamCleanTool shower = LvTool<FoamCleanTool>(tools, "ShowerTool", 0, 0);
			shower.GetComponent<UGUIDrag>().triggerPos = Build.Rect("Trigger", shower.gameObject, 0, 0, 10, 10).transform;
			shower.showerParticle = Build.Go("ShowerParticle", shower.gameObject).AddComponent<ParticleSystem>();
			shower.m_OnToolDrag += () => ctrl.OnFoamCleanToolDrag(shower);
			shower.gameObject.SetActive(false);
			ui.showerTool = shower;
			ctrl.foamTools = new FoamToolNoHand[] { cleanser };

			CollisionTriggerTool towel = LvTool<CollisionTriggerTool>(tools, "TowelTool", 0, 0);
			towel.collidersContainer = water.transform;
			towel.onHoverCollisionsEvt.AddListener(() => ctrl.OnTowelToolHover(towel));
			towel.gameObject.SetActive(false);
			ui.towelTool = towel;

			MultiScribbleTool brush = LvTool<MultiScribbleTool>(tools, "MakeupTool", 0, -120);
			brush.scribbleMode = MultiScribbleTool.ScribbleMode.DragPen;
			brush.painterCanvas = painters;
			brush.m_OnToolStart += () => ctrl.OnMakeupToolBeginDrag(brush);
			brush.m_OnToolDrag += () => ctrl.OnMakeupToolDrag(brush);
			brush.OnCheckComplete.AddListener(() => ctrl.OnMakeupToolScribbleFinsh(brush));
			LvGrey(brush);

			CollisionTriggerTool clothes = LvTool<CollisionTriggerTool>(tools, "ClothesTool", 0, -240);
			clothes.colliders = new Collider2D[] { body };
			clothes.m_OnToolStart += () => ctrl.OnClothesToolBegin(clothes);
			clothes.onHoverCollisionsEvt.AddListener(() => ctrl.OnClothesToolHover(clothes));
			clothes.m_OnToolEnd += () => ctrl.OnClothesToolEnd(clothes);
			LvGrey(clothes);

			// Each step opens the next: both first tools done open the cleanser, the towel the makeup,
			// the makeup the clothes.
			tweezers.onToolFinish.AddListener(ui.CleanserToolEnable);
			needle.onToolFinish.AddListener(ui.CleanserToolEnable);
			towel.onToolFinish.AddListener(ui.MakeupToolEnable);
			brush.onToolFinish.AddListener(ui.ClothesToolEnable);

			MakeupForSchoolManager manager = Build.Go("MakeupForSchoolManager").AddComponent<MakeupForSchoolManager>();
			manager.pageViewController = ctrl;
			manager.uiController = ui;
			manager.preloadAssets = new ResManager.Asset[]
			{
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv2.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets)
			};
		}

		/// <summary>
		/// Haley's rig: the slots the clothes swap (first outfit shown, second hidden), the eyelash mesh
		/// and the bow's display slot.
		/// </summary>
		static void LvRig(GameObject harley)
		{
			GameObject slots = Build.Go("slots", harley);
			Build.Go("eyelash", Build.Go("close", slots)).AddComponent<MeshRenderer>();
			string[,] pairs =
			{
				{ "leg1", "leg1", "leg2" }, { "clothing1", "clothing1", "clothing2" }, { "left_hand1", "left_hand1", "left_hand2" },
				{ "left_arm1", "left_arm1", "left_arm2" }, { "right hand 2", "right_hand1", "right hand 2" },
				{ "right_arm1", "right_arm1", "right_arm2" }, { "boot", "boot", "shoes" }
			};
			for (int i = 0; i < pairs.GetLength(0); i++)
			{
				GameObject slot = Build.Go(pairs[i, 0], slots);
				Build.Sprite(pairs[i, 1], slot, 0, 0);
				Build.Sprite(pairs[i, 2], slot, 0, 0).gameObject.SetActive(false);
			}
			Build.Set(Build.Go("bowknot", slots).AddComponent<Bones2D.Slot>(), "m_DisplayIndex", 1);
		}

		/// <summary>A sprite with a w x h (world units) collider at world (x, y), at alpha a.</summary>
		static SpriteRenderer LvWorldSpot(GameObject parent, string name, float x, float y, float w, float h, float a)
		{
			SpriteRenderer sr = Build.Sprite(name, parent, 0, 0);
			sr.transform.position = new Vector3(x, y, 0);
			sr.color = new Color(1, 1, 1, a);
			Vector3 s = parent.transform.lossyScale;
			Build.Box(sr.gameObject, w / s.x, h / s.y);
			return sr;
		}

		/// <summary>An opaque white picture of w x h pixels.</summary>
		static Texture2D LvTexture(int w, int h)
		{
			Texture2D tex = new Texture2D(w, h);
			Color[] pixels = new Color[w * h];
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = Color.white;
			}
			tex.SetPixels(pixels);
			tex.Apply();
			return tex;
		}
	}
}
