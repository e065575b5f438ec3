// Replacement for the encrypted preferences: values live in a file outside the repo, each beside a
// hash made with `keys`; a value whose hash no longer matches reads as missing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public static class EncryptedPlayerPrefs {
	public static string[] keys;
	public static string path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "unity-game-prefs.txt");

	static string Hash (string name, string value) {
		return Convert.ToHexString (SHA256.HashData (Encoding.UTF8.GetBytes (string.Join ("|", keys) + name + "=" + value)));
	}

	static Dictionary<string, string> Read () {
		var values = new Dictionary<string, string> ();
		if (File.Exists (path))
			foreach (var f in File.ReadAllLines (path).Select (l => l.Split ('\t')))
				if (f.Length == 3 && Hash (f [0], f [1]) == f [2]) values [f [0]] = f [1];
		return values;
	}

	/// <summary>
	/// Each Set reads and rewrites the whole file at once, whereas EncryptedPlayerPrefs writes
	/// through Unity's PlayerPrefs, which keeps values in memory until saved or the application
	/// quits.
	/// </summary>
	static void Set (string name, string value) {
		var values = Read ();
		values [name] = value;
		Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (path)));
		File.WriteAllLines (path, values.Select (v => v.Key + "\t" + v.Value + "\t" + Hash (v.Key, v.Value)));
	}

	public static bool HasKey (string name) { return Read ().ContainsKey (name); }
	public static int GetInt (string name) { return Read ().TryGetValue (name, out var v) ? int.Parse (v) : 0; }
	public static float GetFloat (string name) { return Read ().TryGetValue (name, out var v) ? float.Parse (v) : 0; }
	public static void SetInt (string name, int value) { Set (name, value.ToString ()); }
	public static void SetFloat (string name, float value) { Set (name, value.ToString ()); }
}
