// Stand-in for the editor's StoryScene file: the canvas with the two cross-fading story pictures, the
// narration text and the Next button (hidden until a page is told), and the StoryPageManager with its references.
using UnityEngine;
using UnityEngine.UI;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_StoryScene()
		{
			Camera camera = Build.Camera();
			GameObject canvas = Build.Canvas("Canvas", camera);

			StoryPageManager manager = Build.Go("StoryPageManager").AddComponent<StoryPageManager>();
			manager.story1 = Build.Ui("Story1", canvas, 0, 0, 1280, 720).GetComponent<Image>();
			manager.story2 = Build.Ui("Story2", canvas, 0, 0, 1280, 720).GetComponent<Image>();
			manager.text = Build.Text("Text", canvas, 0, -290, 1100, 120, "", 32);
			manager.text.color = new Color(1, 1, 1, 0);
			Button next = Build.Button("NextBtn", canvas, 540, -280, 160, 120, manager.OnClickNext);
			manager.btnNext = next.GetComponent<RectTransform>();
			next.gameObject.SetActive(false);
		}
	}
}
