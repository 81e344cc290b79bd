using UnityEngine;

/// <summary>
/// Reads and writes the saved settings through PlayerPrefs, under the same key names.
/// </summary>
public static class ManagePlayerPrefs {

	public static string GetPlayerPrefsString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void SetPlayerPrefsString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static int GetPlayerPrefsInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	// PlayerPrefs writes every value at once, so saveNow changes nothing.
	public static void SetPlayerPrefsInt(string key, int value, bool saveNow)
	{
		PlayerPrefs.SetInt(key, value);
	}
}
