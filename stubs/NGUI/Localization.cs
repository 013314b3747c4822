// Stand-in for NGUI's Localization: reads the CSV TextAsset "Localization" (KEY, then one column per language) and looks keys up.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static bool mLoaded = false;
	static string[] mLanguages = new string[0];
	static Dictionary<string, string[]> mTexts = new Dictionary<string, string[]>();
	static string mLanguage;
	static int mColumn = 0;

	// The languages named in the table's first row.
	public static string[] knownLanguages
	{
		get
		{
			Load();
			return mLanguages;
		}
	}

	// Setting it switches the column read by Get and relocalizes every UILocalize.
	public static string language
	{
		set
		{
			Load();
			mLanguage = value;
			mColumn = System.Array.IndexOf(mLanguages, value);
			foreach (UILocalize loc in Object.FindObjectsOfType<UILocalize>())
			{
				loc.OnLocalize();
			}
		}
	}

	// The text in the current language; the first language's when that one is empty; the key itself when missing.
	public static string Get(string key)
	{
		Load();
		string[] values;
		if (key == null || !mTexts.TryGetValue(key, out values))
		{
			return key;
		}
		if (mColumn >= 0 && mColumn < values.Length && !string.IsNullOrEmpty(values[mColumn]))
		{
			return values[mColumn];
		}
		return values.Length > 0 ? values[0] : key;
	}

	public static bool Exists(string key)
	{
		Load();
		return key != null && mTexts.ContainsKey(key);
	}

	static void Load()
	{
		if (mLoaded)
		{
			return;
		}
		mLoaded = true;

		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
		{
			Debug.LogWarning("Localization: no Localization table in Resources");
			return;
		}
		List<List<string>> rows = ReadCSV(asset.text);
		if (rows.Count == 0)
		{
			return;
		}
		List<string> header = rows[0];
		mLanguages = header.GetRange(1, header.Count - 1).ToArray();
		for (int i = 1; i < rows.Count; i++)
		{
			List<string> row = rows[i];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
			{
				continue;
			}
			string[] values = new string[mLanguages.Length];
			for (int c = 0; c < values.Length; c++)
			{
				values[c] = c + 1 < row.Count ? row[c + 1] : "";
			}
			mTexts[row[0]] = values;
		}
		if (mLanguage == null && mLanguages.Length > 0)
		{
			mLanguage = mLanguages[0];
		}
		mColumn = System.Array.IndexOf(mLanguages, mLanguage);
	}

	// Splits CSV text into rows of fields; a quoted field may hold commas, newlines and "" for a quote.
	static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		int i = (text.Length > 0 && text[0] == '\uFEFF') ? 1 : 0;

		for (; i < text.Length; i++)
		{
			char ch = text[i];
			if (quoted)
			{
				if (ch == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else
				{
					field.Append(ch);
				}
			}
			else if (ch == '"')
			{
				quoted = true;
			}
			else if (ch == ',')
			{
				row.Add(field.ToString());
				field.Length = 0;
			}
			else if (ch == '\n' || ch == '\r')
			{
				if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					i++;
				}
				row.Add(field.ToString());
				field.Length = 0;
				rows.Add(row);
				row = new List<string>();
			}
			else
			{
				field.Append(ch);
			}
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
