// Stand-in for I2 Localization's LocalizationManager and ScriptLocalization: terms read from the game's Localization/terms.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		/// <summary>The PlayerPrefs key the chosen language is kept under, as I2 keeps it.</summary>
		const string PrefsKey = "I2 Language";

		static List<string> languages;
		static Dictionary<string, string[]> terms;

		/// <summary>A language the table lacks is ignored, as in I2. Setting it re-translates every active Localize.</summary>
		public static string CurrentLanguage
		{
			get
			{
				Load();
				string saved = PlayerPrefs.GetString(PrefsKey, "");
				return languages.Contains(saved) ? saved : languages[0];
			}
			set
			{
				Load();
				if (!languages.Contains(value) || value == CurrentLanguage)
				{
					return;
				}
				PlayerPrefs.SetString(PrefsKey, value);
				foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Localize)))
				{
					((Localize)o).OnLocalize();
				}
			}
		}

		/// <summary>The term's text in the current language; null when the table lacks the term or its text.</summary>
		public static string GetTermTranslation(string Term)
		{
			Load();
			string[] row;
			if (string.IsNullOrEmpty(Term) || !terms.TryGetValue(Term, out row))
			{
				return null;
			}
			int column = languages.IndexOf(CurrentLanguage);
			return column < row.Length && row[column].Length > 0 ? row[column] : null;
		}

		static void Load()
		{
			if (terms != null)
			{
				return;
			}
			List<string[]> rows = ReadCsv(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Localization", "terms.csv")));
			languages = new List<string>(rows[0]);
			languages.RemoveAt(0);
			terms = new Dictionary<string, string[]>();
			for (int i = 1; i < rows.Count; i++)
			{
				if (rows[i][0].Length > 0)
				{
					terms[rows[i][0]] = rows[i][1..];
				}
			}
		}

		/// <summary>Comma-separated rows; quoted fields may hold commas, line breaks and doubled quotes.</summary>
		static List<string[]> ReadCsv(string pText)
		{
			List<string[]> rows = new List<string[]>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < pText.Length; i++)
			{
				char c = pText[i];
				if (quoted)
				{
					if (c != '"')
					{
						field.Append(c);
					}
					else if (i + 1 < pText.Length && pText[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Clear();
				}
				else if (c == '\n')
				{
					row.Add(field.ToString());
					field.Clear();
					rows.Add(row.ToArray());
					row.Clear();
				}
				else if (c != '\r')
				{
					field.Append(c);
				}
			}
			if (field.Length > 0 || row.Count > 0)
			{
				row.Add(field.ToString());
				rows.Add(row.ToArray());
			}
			return rows;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string Term)
		{
			return LocalizationManager.GetTermTranslation(Term);
		}
	}
}
