// Stand-in for the editor's HomeScene file: the background sprite, the canvas with the logo, its click
// zone and the five buttons, and the HomePageManager with its references and preloaded background.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_HomeScene()
		{
			Camera camera = Build.Camera();
			SpriteRenderer bg = Build.Sprite("bg", null, 0, 0);
			GameObject canvas = Build.Canvas("Canvas", camera);

			// The logo's parent must also hold "LogoClickZone" (HomePageManager.InitBtns).
			GameObject logoGo = Build.Rect("Logo", canvas, 0, 150, 600, 400);
			SkeletonGraphic logo = logoGo.AddComponent<SkeletonGraphic>();
			logo.startingAnimation = "appear";
			logo.startingLoop = false;
			Build.Ui("LogoClickZone", canvas, 0, 150, 600, 400).GetComponent<Image>().color = new Color(1, 1, 1, 0);

			// Below the screen; ShowUI moves it up to y -120 and pulses it.
			GameObject play = Build.Ui("PlayBtn", canvas, 0, -500, 300, 150);
			Build.Rect("Particle", play, 0, 0, 300, 150).AddComponent<Particle2DUGUI>();

			HomePageManager manager = Build.Go("HomePageManager").AddComponent<HomePageManager>();
			manager.btnPlay = play.transform;
			manager.btnPlayScale = play.transform;
			manager.btnRateUs = EffectButton("RateUsBtn", canvas, -540, 280, UIEffect.AppearDirection.Left);
			manager.btnStore = EffectButton("StoreBtn", canvas, 540, 280, UIEffect.AppearDirection.Right);
			manager.btnReset = EffectButton("ResetBtn", canvas, -540, -280, UIEffect.AppearDirection.Left);
			manager.btnPrivacy = EffectButton("PrivacyBtn", canvas, 540, -280, UIEffect.AppearDirection.Right);
			manager.bg = bg;
			manager.logo = logo;
			manager.bgMusic = Resources.Load<AudioClip>(FileUtil.pathPrex + "Music/home");
			manager.preloadAssets = new ResManager.Asset[]
			{
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/home.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets)
			};
		}

		/// <summary>A button that waits off screen until its UIEffect is shown (HomePageManager.ShowUI).</summary>
		static Transform EffectButton(string name, GameObject canvas, float x, float y, UIEffect.AppearDirection from)
		{
			GameObject go = Build.Ui(name, canvas, x, y, 160, 160);
			UIEffect effect = go.AddComponent<UIEffect>();
			effect.autoShow = false;
			effect.appearDirection = from;
			effect.appearOffset = 3;
			effect.easeShow = DG.Tweening.Ease.OutBack;
			// Leaving the home screen slides the button out; its parent (the canvas) stays.
			effect.disAppearAffterEffect = false;
			return go.transform;
		}
	}
}
