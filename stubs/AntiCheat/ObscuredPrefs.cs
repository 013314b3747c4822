// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: the same calls over UnityEngine.PlayerPrefs, values kept plain
// under the given keys. Beside each value PlayerPrefs keeps "<key>.hash", the lowercase hex SHA-256 of the value's
// text (UTF-8; an int as its decimal text); reading a value whose hash is missing or does not match calls
// onAlterationDetected, as the toolkit reports a saved value changed outside the game.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static Action onAlterationDetected;

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.SetString(key + ".hash", Hash(value.ToString(CultureInfo.InvariantCulture)));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value = PlayerPrefs.GetInt(key, defaultValue);
			if (PlayerPrefs.HasKey(key))
				Check(key, value.ToString(CultureInfo.InvariantCulture));
			return value;
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.SetString(key + ".hash", Hash(PlayerPrefs.GetString(key)));
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value = PlayerPrefs.GetString(key, defaultValue);
			if (PlayerPrefs.HasKey(key))
				Check(key, value);
			return value;
		}

		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		public static void DeleteKey(string key)
		{
			PlayerPrefs.DeleteKey(key);
			PlayerPrefs.DeleteKey(key + ".hash");
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}

		static void Check(string key, string text)
		{
			if (PlayerPrefs.GetString(key + ".hash", null) != Hash(text) && onAlterationDetected != null)
				onAlterationDetected();
		}

		static string Hash(string text)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}
	}
}
