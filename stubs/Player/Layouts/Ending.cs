// Stand-in for the editor's EndingStoryScene file: the canvas holding the EndingStoryController, the story
// picture "Story1" with the telephone, its click zone and the pointing hand, the black cover "Black" and the typed
// text, with the preloaded background.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_EndingStoryScene()
		{
			Camera camera = Build.Camera();
			GameObject canvas = Build.Canvas("Canvas", camera);
			// The controller finds "Story1/TelephoneClickZone" and "Black" under its own object.
			EndingStoryController ctrl = canvas.AddComponent<EndingStoryController>();
			GameObject story1 = Build.Ui("Story1", canvas, 0, 0, 1280, 720);
			ctrl.story1 = story1.GetComponent<Image>();
			ctrl.telephone = Build.Rect("Telephone", story1, 200, -60, 300, 400).AddComponent<SkeletonGraphic>();
			Build.Ui("TelephoneClickZone", story1, 200, -60, 300, 400).GetComponent<Image>().color = new Color(1, 1, 1, 0);
			ctrl.hand = Build.Ui("Hand", story1, 300, -160, 120, 120).transform;
			ctrl.hand.gameObject.SetActive(false);
			Image black = Build.Ui("Black", canvas, 0, 0, 1280, 720).GetComponent<Image>();
			// A fade cover: touches go through it.
			black.color = new Color(0, 0, 0, 0);
			black.raycastTarget = false;
			ctrl.text = Build.Text("Text", canvas, 0, -250, 1100, 160, "", 36);
			ctrl.text.gameObject.AddComponent<TypewriterEffect>();
			ctrl.text.gameObject.SetActive(false);
			ctrl.preloadAssets = new ResManager.Asset[]
			{
				new ResManager.Asset(FileUtil.pathPrex + "BackGround/lv2.png", ResManager.AssetType.Sprite, ResManager.AssetPath.StreamingAssets)
			};
		}
	}
}
