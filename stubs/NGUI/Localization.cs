// Stand-in for NGUI's Localization and UILocalize: the table is the text asset "Localization"
// (src/Resources), plain comma-separated lines: "KEY,<Language>,<Language>..." first, then one
// key a line; Get answers the text of the current language (the first language's text when that cell
// is empty or the language unknown, the key itself when the key is missing).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	private static string[] mLanguages;
	private static Dictionary<string, string[]> mDictionary;
	private static string mLanguage;

	public static string language
	{
		get
		{
			Load();
			return mLanguage;
		}
		set
		{
			Load();
			mLanguage = value;
			foreach(UILocalize loc in Object.FindObjectsOfType<UILocalize>())
			{
				loc.Refresh();
			}
		}
	}

	public static string Get(string key)
	{
		Load();
		string[] vals;
		if(key == null || mDictionary == null || !mDictionary.TryGetValue(key, out vals))
		{
			return key;
		}
		int index = System.Array.IndexOf(mLanguages, mLanguage);
		string s = index >= 0 && index < vals.Length ? vals[index] : "";
		return s.Length > 0 ? s : vals[0];
	}

	private static void Load()
	{
		if(mDictionary != null)
		{
			return;
		}
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if(asset == null)
		{
			// no table: keys answer themselves, the next call looks again
			return;
		}
		string[] lines = asset.text.Replace("\r", "").Split('\n');
		mLanguages = lines[0].Split(',')[1..];
		mDictionary = new Dictionary<string, string[]>();
		for(int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].Split(',');
			if(cells.Length > 1 && cells[0].Length > 0)
			{
				mDictionary[cells[0]] = cells[1..];
			}
		}
		if(mLanguage == null)
		{
			mLanguage = mLanguages[0];
		}
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	// Sets the text of the label on this object.
	public string value
	{
		set
		{
			UILabel label = GetComponent<UILabel>();
			if(label != null)
			{
				label.text = value;
			}
		}
	}

	void OnEnable()
	{
		Refresh();
	}

	// Shows the key's text of the current language; an empty key leaves the label alone.
	public void Refresh()
	{
		if(!string.IsNullOrEmpty(key))
		{
			value = Localization.Get(key);
		}
	}
}
