// Stand-in for the editor's Level7 scene file (the cupcake level): View2, the dessert table with the cake
// ("Layer/Cake": cup back, cake, cream, decoration, cup front, spoon) and its particles; View1, off to the
// left (active) until the end story, with the café backgrounds, William's talking skeleton and Harley (an Animator,
// her hair slots and the makeup sprites that GameData fills); the canvas with the tool bar (cup, cake,
// cream, decoration, spoon: a tap brings its icon bar in), the second bar with the five icon bars and its
// Done button, the Map, Home and Store buttons, the dialogue box and the indicators; the DessertManager with
// its preloaded backgrounds, and a GameData for when the level is opened on its own.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_Level7()
		{
			Camera camera = Build.Camera();
			Build.Go("GameData").AddComponent<GameData>();

			DessertController view = Build.Go("DessertController").AddComponent<DessertController>();

			// Active though off screen: Init reaches Harley's hair slots through GetComponentInChildren.
			GameObject view1 = Build.Go("View1", view.gameObject, -17.78f, 0);
			view.bg1 = Build.Sprite("Bg1", view1, 0, 0);
			view.bgTable = Build.Sprite("BgTable", view1, 0, -3);
			view.willianTalk = Build.Go("WillianTalk", view1, 4, -1).AddComponent<SkeletonAnimation>();
			GameObject harley = Build.Go("Harley", view1, -4, -1);
			view.harley = harley.AddComponent<Animator>();
			harley.AddComponent<HarleyAnimator>();
			// As the controller and clips would: she starts in standby, and the talk clip's end sends PlayStandby.
			view.harley.Play("Lv7_standby");
			view.harley.AddEndEvent("Lv7_talk", "PlayStandby");
			GameObject slots = Build.Go("slots", harley);
			Build.Go("mesh", Build.Go("hair_down", slots, 0, 2.4f)).AddComponent<MeshRenderer>();
			Build.Go("mesh", Build.Go("hair_up", slots, 0, 2.8f)).AddComponent<MeshRenderer>();
			view.hairBack = Build.Sprite("HairBack", harley, 0, 2.5f);
			view.hairFront = Build.Sprite("HairFront", harley, 0, 2.7f);
			view.eyeshadow = Build.Sprite("Eyeshadow", harley, 0, 2.45f);
			view.eyelash = Build.Sprite("Eyelash", harley, 0, 2.4f);

			GameObject view2 = Build.Go("View2", view.gameObject);
			view.bg2 = Build.Sprite("Bg2", view2, 0, 0);
			GameObject cake = Build.Go("Cake", Build.Go("Layer", view2), 0, -1);
			view.cupBack = Build.Sprite("CupBack", cake, 0, 0);
			view.cake = Build.Sprite("CakeBody", cake, 0, 0.8f);
			view.cream = Build.Sprite("Cream", cake, 0, 1.8f);
			view.decoration = Build.Sprite("Decoration", cake, 0, 2.6f);
			view.cupFront = Build.Sprite("CupFront", cake, 0, -0.2f);
			view.spoon = Build.Sprite("Spoon", cake, 1.5f, 1.2f);
			view.cupParticle = Lv67Particle("CupParticle", view2, 0, -1);
			view.cakeParticle = Lv67Particle("CakeParticle", view2, 0, 0);
			view.creamParticle = Lv67Particle("CreamParticle", view2, 0, 1);
			view.spoonParticle = Lv67Particle("SpoonParticle", view2, 1.5f, 0);

			GameObject canvas = Build.Canvas("Canvas", camera);
			DessertUiController ui = Build.Rect("DessertUiController", canvas, 0, 0, 1280, 720).AddComponent<DessertUiController>();
			// The last choice leads to the end story rather than straight to the level's end.
			ui.isFinishedShowOtherContent = true;
			GameObject tools = Lv67LevelUi(ui, canvas, 5, false);
			ui.talkUI = LvTalkUI(canvas);

			ui.cupIconsBar = Lv67IconBar(ui, "CupIconsBar", "cup", view.ChangeCup);
			ui.cakeIconsBar = Lv67IconBar(ui, "CakeIconsBar", "cake", view.ChangeCake);
			ui.creamIconsBar = Lv67IconBar(ui, "CreamIconsBar", "cream", view.ChangeCream);
			ui.decorationIconsBar = Lv67IconBar(ui, "DecorationIconsBar", "decoration", view.ChangeDecoration);
			ui.spoonIconsBar = Lv67IconBar(ui, "SpoonIconsBar", "spoon", view.ChangeSpoon);
			ui.cupTool = Lv67ChoiceTool(ui, "CupTool", tools, 240, ui.cupIconsBar);
			ui.cakeTool = Lv67ChoiceTool(ui, "CakeTool", tools, 120, ui.cakeIconsBar);
			ui.creamTool = Lv67ChoiceTool(ui, "CreamTool", tools, 0, ui.creamIconsBar);
			ui.decorationTool = Lv67ChoiceTool(ui, "DecorationTool", tools, -120, ui.decorationIconsBar);
			ui.spoonTool = Lv67ChoiceTool(ui, "SpoonTool", tools, -240, ui.spoonIconsBar);

			DessertManager manager = Build.Go("DessertManager").AddComponent<DessertManager>();
			manager.pageViewController = view;
			manager.uiController = ui;
			manager.preloadAssets = new ResManager.Asset[]
			{
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv7_back.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets),
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv7_front.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets),
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv7_2.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets)
			};
		}

		/// <summary>A tool that a tap opens: its button brings its icon bar in.</summary>
		static BaseTool Lv67ChoiceTool(LevelUIController ui, string name, GameObject tools, float y, RectTransform bar)
		{
			BaseTool tool = Lv67Tool<BaseTool>(name, tools, y, false);
			tool.gameObject.AddComponent<Button>().onClick.AddListener(() => ui.ShowSecondBar(bar));
			return tool;
		}
	}
}
