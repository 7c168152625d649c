// Stand-in for Unity's Mathf, Random (a seeded System.Random) and LayerMask (the project's layer names).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp01(float value)
		{
			if (value < 0f)
			{
				return 0f;
			}
			return value > 1f ? 1f : value;
		}
	}

	public static class Random
	{
		// A fixed seed, renewed on Engine.Reset, so runs repeat exactly.
		static System.Random s_Random = new System.Random(0);

		static Random()
		{
			Engine.OnReset += () => s_Random = new System.Random(0);
		}

		// Unity: the float version includes max.
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers; any other name is one of the project's user layers, numbered from 8 as first asked for.
		static readonly List<string> s_Names = new List<string>
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
		};

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			lock (s_Names)
			{
				int index = s_Names.IndexOf(layerName);
				if (index < 0 && s_Names.Count < 32)
				{
					s_Names.Add(layerName);
					index = s_Names.Count - 1;
				}
				return index;
			}
		}
	}
}
