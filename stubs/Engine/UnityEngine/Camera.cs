// Stand-in for Unity's Camera: an orthographic view of the world over the 1280x720 screen,
// with Unity's screen/viewport/world point conversions; Render draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Camera, there is no perspective projection and no viewport rect: every
	/// conversion treats the view as orthographic over the whole target, with orthographicSize as
	/// half its height in world units.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		// The first enabled camera on an active object tagged "MainCamera" (scene and DontDestroyOnLoad objects).
		public static Camera main
		{
			get
			{
				foreach (Camera camera in allCameras)
				{
					if (camera.gameObject.tag == "MainCamera")
					{
						return camera;
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> result = new List<Camera>();
				foreach (GameObject root in Engine.AllRoots())
				{
					if ((object)root == null || !root.activeInHierarchy)
					{
						continue;
					}
					foreach (Camera camera in root.GetComponentsInChildren<Camera>())
					{
						if (camera.enabled)
						{
							result.Add(camera);
						}
					}
				}
				return result.ToArray();
			}
		}

		public int pixelWidth { get { return (object)targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return (object)targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = orthographicSize;
			float halfW = halfH * aspect;
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = orthographicSize;
			float halfW = halfH * aspect;
			float vx = halfW != 0f ? local.x / halfW * 0.5f + 0.5f : 0.5f;
			float vy = halfH != 0f ? local.y / halfH * 0.5f + 0.5f : 0.5f;
			return new Vector3(vx, vy, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		}

		// The stand-in renders nothing: the target keeps what it held.
		public void Render()
		{
		}
	}
}
