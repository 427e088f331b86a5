// Stand-in for NGUI's Localization and UILocalize: the table is the text asset "Localization"
// (src/Resources), a CSV whose first line is "KEY,<Language>,<Language>..." and then one key a
// line; Get answers the text of the current language (the first language's text when that cell
// is empty or the language unknown, the key itself when the key is missing).
using System.Collections.Generic;
using System.Text;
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
		string s = index >= 0 && index < vals.Length ? vals[index] : null;
		if(string.IsNullOrEmpty(s) && vals.Length > 0)
		{
			s = vals[0];
		}
		return s ?? key;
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
		List<List<string>> rows = ReadCSV(asset.text);
		mLanguages = rows.Count > 0 ? rows[0].GetRange(1, rows[0].Count - 1).ToArray() : new string[0];
		mDictionary = new Dictionary<string, string[]>();
		for(int i = 1; i < rows.Count; i++)
		{
			if(rows[i].Count > 1 && rows[i][0].Length > 0)
			{
				mDictionary[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
			}
		}
		if(mLanguage == null && mLanguages.Length > 0)
		{
			mLanguage = mLanguages[0];
		}
	}

	// Fields split by commas; a quoted field may hold commas, doubled quotes and line breaks;
	// "\n" written in a field is a line break.
	private static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for(int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if(quoted)
			{
				if(c == '"' && i + 1 < text.Length && text[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else if(c == '"')
				{
					quoted = false;
				}
				else
				{
					field.Append(c);
				}
			}
			else if(c == '"')
			{
				quoted = true;
			}
			else if(c == ',')
			{
				row.Add(field.ToString().Replace("\\n", "\n"));
				field.Clear();
			}
			else if(c == '\n' || c == '\r')
			{
				if(c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					i++;
				}
				row.Add(field.ToString().Replace("\\n", "\n"));
				field.Clear();
				rows.Add(row);
				row = new List<string>();
			}
			else
			{
				field.Append(c);
			}
		}
		if(field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString().Replace("\\n", "\n"));
			rows.Add(row);
		}
		return rows;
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
