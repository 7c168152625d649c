// Stand-in for the editor's Launch scene file: the launch screen (a canvas named "Canvas" holding the
// LaunchPageController, kept across the load of HomeScene and removed by it) and the main camera.
using UnityEngine;
using NORTATRA;

namespace Player
{
	public static partial class Layouts
	{
		public static void Scene_Launch()
		{
			Camera camera = Build.Camera();
			// Not tagged "Canvas": pop-ups go to the home screen's canvas while this one is still up.
			GameObject canvas = Build.Canvas("Canvas", camera, null);
			canvas.AddComponent<LaunchPageController>();
			Build.Ui("Bg", canvas, 0, 0, 1280, 720);
			Build.Ui("Logo", canvas, 0, 0, 400, 400);
		}
	}
}
