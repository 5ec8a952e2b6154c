using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A class that converts special KeyCodes into unicode equivalents.
/// It is not guaranteed this class contains all key-code entries because of the wide variation of keyboard maps.
/// </summary>
public static class KeyCodeToUnicodeConverter
{
	private static Dictionary<KeyCode, string> m_keyToCharLUT;

	/// <summary>
	/// Holds only the three keys added here; any other key converts to an empty string.
	/// </summary>
	static KeyCodeToUnicodeConverter()
	{
		m_keyToCharLUT = new Dictionary<KeyCode, string>();
		m_keyToCharLUT.Add(KeyCode.BackQuote, "`");
		m_keyToCharLUT.Add(KeyCode.UpArrow, "↑");
		m_keyToCharLUT.Add(KeyCode.DownArrow, "↓");
	}

	/// <summary>
	/// Returns an empty string, never null, for keys missing from the table, so callers can append
	/// the result directly.
	/// </summary>
	public static string Convert(KeyCode value)
	{
		string resultantChar = null;
		if (m_keyToCharLUT.TryGetValue(value, out resultantChar))
			return resultantChar;

		return string.Empty;
	}
}
