// Stand-in for Unity's Input, driven by the player: the mouse position and buttons and key presses it
// sets become this frame's state at the start of the next Engine.Frame (Down/Up edges last that frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		F12 = 293,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public static class Input
	{
		const int Buttons = 3;
		/// <summary>"Mouse X"/"Mouse Y": screen pixels moved since the previous frame times this (the axes' default sensitivity, 0.1).</summary>
		public const float MouseAxisScale = 0.1f;

		static Vector3 s_MousePosition;
		static Vector3 s_MouseAtLastFrame;
		static Vector3 s_MouseDelta;
		static readonly bool[] s_Held = new bool[Buttons];
		static readonly bool[] s_PendingDown = new bool[Buttons];
		static readonly bool[] s_PendingUp = new bool[Buttons];
		static readonly bool[] s_Down = new bool[Buttons];
		static readonly bool[] s_Up = new bool[Buttons];
		static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

		public static bool multiTouchEnabled { get; set; } = true;

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		// ---- driven by the player ----

		public static void SetMousePosition(Vector3 screen)
		{
			s_MousePosition = screen;
		}

		public static void SetMouseButton(int button, bool down)
		{
			if (button < 0 || button >= Buttons)
			{
				return;
			}
			if (down && !s_Held[button])
			{
				s_PendingDown[button] = true;
			}
			if (!down && s_Held[button])
			{
				s_PendingUp[button] = true;
			}
			s_Held[button] = down;
		}

		/// <summary>GetKeyDown and GetKey report the key during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			s_PendingKeys.Add(key);
		}

		// ---- read by scripts ----

		public static bool GetMouseButton(int button)
		{
			return button >= 0 && button < Buttons && s_Held[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button >= 0 && button < Buttons && s_Down[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button >= 0 && button < Buttons && s_Up[button];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Keys.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X":
					return s_MouseDelta.x * MouseAxisScale;
				case "Mouse Y":
					return s_MouseDelta.y * MouseAxisScale;
				default:
					return 0f;
			}
		}

		// ---- engine ----

		/// <summary>Start of a frame: pending presses become this frame's edges, the mouse delta is taken.</summary>
		internal static void BeginFrame()
		{
			for (int i = 0; i < Buttons; i++)
			{
				s_Down[i] = s_PendingDown[i];
				s_Up[i] = s_PendingUp[i];
				s_PendingDown[i] = false;
				s_PendingUp[i] = false;
			}
			s_Keys.Clear();
			s_Keys.UnionWith(s_PendingKeys);
			s_PendingKeys.Clear();
			s_MouseDelta = s_MousePosition - s_MouseAtLastFrame;
			s_MouseAtLastFrame = s_MousePosition;
		}

		/// <summary>End of a frame: the edges are over.</summary>
		internal static void EndFrame()
		{
			for (int i = 0; i < Buttons; i++)
			{
				s_Down[i] = false;
				s_Up[i] = false;
			}
			s_Keys.Clear();
		}

		internal static void ResetState()
		{
			s_MousePosition = Vector3.zero;
			s_MouseAtLastFrame = Vector3.zero;
			s_MouseDelta = Vector3.zero;
			for (int i = 0; i < Buttons; i++)
			{
				s_Held[i] = false;
				s_PendingDown[i] = false;
				s_PendingUp[i] = false;
				s_Down[i] = false;
				s_Up[i] = false;
			}
			s_PendingKeys.Clear();
			s_Keys.Clear();
			multiTouchEnabled = true;
		}
	}
}
