using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class CSVReader
{
	/// <summary>
	/// Reads a CSV TextAsset from Resources. The header row names the columns; every other row is
	/// kept under the text of its first cell, its cells (strings) under the column names. Fields
	/// may be quoted ("a, b" or "say ""hi""") to hold commas, quotes or line breaks.
	/// </summary>
	public static Dictionary<string, Dictionary<string, object>> ReadForDictionary(string path)
	{
		Dictionary<string, Dictionary<string, object>> table = new Dictionary<string, Dictionary<string, object>>();

		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			Debug.LogError(string.Format("CSVReader: no table at Resources/{0}", path));
			return table;
		}

		List<List<string>> rows = Parse(asset.text);
		if (rows.Count == 0)
		{
			return table;
		}

		List<string> header = rows[0];

		for (int i = 1; i < rows.Count; i++)
		{
			List<string> row = rows[i];

			if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
			{
				continue;
			}

			Dictionary<string, object> line = new Dictionary<string, object>();
			for (int j = 0; j < header.Count; j++)
			{
				line[header[j]] = j < row.Count ? row[j] : string.Empty;
			}

			table[row[0]] = line;
		}

		return table;
	}

	static List<List<string>> Parse(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;

		if (text.Length > 0 && text[0] == '\uFEFF')
		{
			text = text.Substring(1);
		}

		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];

			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						cell.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else
				{
					cell.Append(c);
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				row.Add(cell.ToString().Trim());
				cell.Length = 0;
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					i++;
				}

				row.Add(cell.ToString().Trim());
				cell.Length = 0;
				AddRow(rows, row);
				row = new List<string>();
			}
			else
			{
				cell.Append(c);
			}
		}

		if (cell.Length > 0 || row.Count > 0)
		{
			row.Add(cell.ToString().Trim());
			AddRow(rows, row);
		}

		return rows;
	}

	static void AddRow(List<List<string>> rows, List<string> row)
	{
		// A blank line holds one empty cell.
		if (row.Count == 1 && row[0].Length == 0)
		{
			return;
		}

		rows.Add(row);
	}
}
