using UnityEngine;

/// <summary>
/// The store behind Controller. Keys and values go to PlayerPrefs as they are.
/// </summary>
public static class KTPlayerPrefs 
{
	/// <summary>
	/// Gets the int; 0 for a key never written.
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="key">Key.</param>
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}
	/// <summary>
	/// Sets the int.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="val">Value.</param>
	public static void SetInt(string key, int val)
	{
		PlayerPrefs.SetInt(key,val);
	}
	/// <summary>
	/// Gets the string; empty for a key never written.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="key">Key.</param>
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}
	/// <summary>
	/// Sets the string.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="val">Value.</param>
	public static void SetString(string key, string val)
	{
		PlayerPrefs.SetString(key,val);
	}
}
