// Stand-in for Unity's PlayerPrefs: ints and strings kept in prefs.json under
// Application.persistentDataPath, saved on every Set and Delete.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_Store;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "prefs.json"); }
		}

		static Store Data
		{
			get
			{
				if (s_Store == null)
				{
					s_Store = Load();
				}
				return s_Store;
			}
		}

		static Store Load()
		{
			try
			{
				string path = FilePath;
				if (File.Exists(path))
				{
					Store store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path));
					if (store != null)
					{
						store.ints = store.ints ?? new Dictionary<string, int>();
						store.strings = store.strings ?? new Dictionary<string, string>();
						return store;
					}
				}
			}
			catch (Exception e)
			{
				Console.Out.WriteLine("Warning: PlayerPrefs could not read prefs.json: " + e.Message);
			}
			return new Store();
		}

		static void Write()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void RemoveKey(string key)
		{
			Data.ints.Remove(key);
			Data.strings.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			RemoveKey(key);
			Data.ints[key] = value;
			// Each Set writes prefs.json at once in this stub, whereas Unity keeps changes in
			// memory until Save or application quit.
			Write();
		}

		public static void SetString(string key, string value)
		{
			RemoveKey(key);
			Data.strings[key] = value ?? "";
			Write();
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
		}

		/// <summary>Already saved on every change.</summary>
		public static void Save()
		{
		}

		/// <summary>Every key, sorted, one "key = value" line each (for the player's prefs command).</summary>
		public static string Dump()
		{
			SortedDictionary<string, string> all = new SortedDictionary<string, string>(StringComparer.Ordinal);
			foreach (KeyValuePair<string, int> p in Data.ints)
			{
				all[p.Key] = p.Value.ToString(CultureInfo.InvariantCulture);
			}
			foreach (KeyValuePair<string, string> p in Data.strings)
			{
				all[p.Key] = p.Value;
			}
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> p in all)
			{
				sb.Append(p.Key).Append(" = ").Append(p.Value).Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>Forgets the cache; the next access reads prefs.json again.</summary>
		internal static void ResetCache()
		{
			s_Store = null;
		}
	}
}
