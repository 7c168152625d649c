// Stand-in for the editor's MapScene file: the map container (background, the road with its seven stops
// "lv1".."lv7", greyed with their colliders off until MapPageViewController opens the unlocked ones, the sign
// and the travel particle), the tap input bound to the view's OnClick, the canvas with the More Games, Home and
// Store buttons, and the MapPageManager with its references and preloaded background.
using UnityEngine;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_MapScene()
		{
			Camera camera = Build.Camera();
			GameObject container = Build.Go("Container");
			SpriteRenderer bg = Build.Sprite("bg", container, 0, 0);

			// The road winds from the lower left to the upper right.
			GameObject road = Build.Go("RoadLvs", container);
			float[,] stops = { { -6.2f, -2.6f }, { -4.3f, -1.2f }, { -2f, -2.8f }, { 0.2f, -0.8f }, { 2.4f, -2.4f }, { 4.5f, 0f }, { 6.4f, 2f } };
			for (int i = 0; i < MyScenesConfigs.LevelScenes.Length; i++)
			{
				SpriteRenderer stop = Build.Sprite("lv" + (i + 1), road, stops[i, 0], stops[i, 1]);
				stop.color = Color.gray;
				Build.Box(stop.gameObject, 1f, 1f).enabled = false;
			}
			SpriteRenderer sign = Build.Sprite("Sign", container, 0, 0);
			ParticleSystem particle = Build.Go("TogetherParticle", container).AddComponent<ParticleSystem>();
			var main = particle.main;
			main.playOnAwake = false;

			MapPageViewController view = Build.Go("MapPageViewController").AddComponent<MapPageViewController>();
			view.bg = bg;
			view.container = container.transform;
			view.roadLvs = road.transform;
			view.sign = sign.transform;
			view.togetherParticle = particle;

			SpriteLayerInputManager input = Build.Go("SpriteLayerInputManager").AddComponent<SpriteLayerInputManager>();
			input.onClick.AddListener(view.OnClick);

			GameObject canvas = Build.Canvas("Canvas", camera);
			MapUIController ui = Build.Go("MapUIController", canvas).AddComponent<MapUIController>();
			ui.btnMoreGame = EffectButton("MoreGameBtn", canvas, -540, 280, UIEffect.AppearDirection.Left).GetComponent<UIEffect>();
			ui.btnHome = EffectButton("HomeBtn", canvas, -540, -280, UIEffect.AppearDirection.Left).GetComponent<UIEffect>();
			ui.btnStore = EffectButton("StoreBtn", canvas, 540, 280, UIEffect.AppearDirection.Right).GetComponent<UIEffect>();

			MapPageManager manager = Build.Go("MapPageManager").AddComponent<MapPageManager>();
			manager.viewController = view;
			manager.uiController = ui;
			manager.preloadAssets = new ResManager.Asset[]
			{
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/map.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets)
			};
		}
	}
}
