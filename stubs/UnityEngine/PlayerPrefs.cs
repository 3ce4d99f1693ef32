// Stand-in for Unity's PlayerPrefs: ints, floats and strings kept in a JSON file, written on every
// change. The file is named by the environment variable PLAYERPREFS_FILE (default playerprefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

		static Dictionary<string, object> Values {
			get {
				if (values == null)
				{
					values = new Dictionary<string, object>();
					// A float with a whole value, such as 2f, is written as 2 and comes back as an
					// int after a reload, whereas Unity keeps the type it was set with.
					if (File.Exists(FilePath))
						foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
							values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
								: p.Value.TryGetInt32(out int i) ? i : (object)(float)p.Value.GetDouble();
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out object v) && !(v is string) ? Convert.ToInt32(v) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out object v) && !(v is string) ? Convert.ToSingle(v) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}
}
