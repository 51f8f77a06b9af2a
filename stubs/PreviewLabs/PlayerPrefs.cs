// Replacement for the PreviewLabs PlayerPrefs library: typed values under string keys, kept in
// memory and written to one file by Flush; the first use in a process reads that file back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		// Where Flush writes; the host may point it elsewhere before the first use.
		public static string filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FlightGame", "PlayerPrefs.txt");

		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(filePath))
					foreach (string line in File.ReadAllLines(filePath))
					{
						string[] part = line.Split('\t');
						if (part.Length != 3) continue;
						if (part[1] == "bool") values[part[0]] = part[2] == "True";
						else if (part[1] == "int") values[part[0]] = int.Parse(part[2], CultureInfo.InvariantCulture);
						else values[part[0]] = float.Parse(part[2], CultureInfo.InvariantCulture);
					}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static bool GetBool(string key) { return Get(key, false); }
		public static bool GetBool(string key, bool defaultValue) { return Get(key, defaultValue); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetBool(string key, bool value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }

		public static void Flush()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
			List<string> lines = new List<string>();
			foreach (var kv in Values)
			{
				string type = kv.Value is bool ? "bool" : kv.Value is int ? "int" : "float";
				lines.Add(kv.Key + "\t" + type + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(filePath, lines);
		}
	}
}
