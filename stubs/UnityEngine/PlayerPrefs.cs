// Stand-in for Unity's PlayerPrefs: kept in the file named by PlayerPrefs.file, so they last from
// one start to the next; in memory while no file is set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, string> prefs = new Dictionary<string, string>();
		static string path;

		public static string file {
			get { return path; }
			set {
				path = value;
				prefs = value != null && File.Exists(value) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(value)) : new Dictionary<string, string>();
			}
		}

		static void set(string key, string value) {
			prefs[key] = value;
			save();
		}

		static void save() {
			if (path != null) {
				File.WriteAllText(path, JsonSerializer.Serialize(prefs));
			}
		}

		// The stored text of a key of the given kind (i, f or s), or null.
		static string get(string key, char kind) {
			return prefs.TryGetValue(key, out string v) && v[0] == kind ? v.Substring(1) : null;
		}

		public static void SetInt(string key, int value) {
			set(key, "i" + value);
		}

		public static int GetInt(string key, int defaultValue = 0) {
			string v = get(key, 'i');
			return v == null ? defaultValue : int.Parse(v);
		}

		public static void SetFloat(string key, float value) {
			set(key, "f" + value.ToString(CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue = 0f) {
			string v = get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetString(string key, string value) {
			set(key, "s" + value);
		}

		public static string GetString(string key, string defaultValue = "") {
			return get(key, 's') ?? defaultValue;
		}

		public static bool HasKey(string key) {
			return prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			prefs.Remove(key);
			save();
		}

		public static void DeleteAll() {
			prefs.Clear();
			save();
		}
	}
}
