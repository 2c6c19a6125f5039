using System.Collections.Generic;
using UnityEngine;

public static class tk2dLocalization
{
	private static Dictionary<string, string> _texts;

	/// <summary>
	/// Looks the key up in Resources/Localization.txt, read once; an unknown key is returned as it is.
	/// </summary>
	public static string Localize(string key)
	{
		if (_texts == null)
			_texts = new ByteReader((TextAsset)Resources.Load("Localization")).ReadDictionary();

		string val;
		return _texts.TryGetValue(key, out val) ? val : key;
	}
}
