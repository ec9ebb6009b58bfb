using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DalraRel
{
	/// <summary>
	/// The game's texts, by sheet and key, read from the strings file (Language.xml) beside the game:
	/// <c>&lt;strings language="..."&gt;&lt;sheet name="..."&gt;&lt;entry key="..."&gt;text&lt;/entry&gt;</c>.
	/// </summary>
	public static class Language
	{
		public const string StringsFileName = "Language.xml";

		private static string language;
		private static Dictionary<string, Dictionary<string, string>> sheets;

		/// <summary>
		/// The text of the key in the sheet; the key itself when the strings have no such text.
		/// </summary>
		public static string Get(string key, string sheet)
		{
			Load();
			Dictionary<string, string> entries;
			string text;
			if (sheets.TryGetValue(sheet, out entries) && entries.TryGetValue(key, out text))
			{
				return text;
			}
			return key;
		}

		/// <summary>
		/// The name of the language of the strings.
		/// </summary>
		public static string CurrentLanguage()
		{
			Load();
			return language;
		}

		private static void Load()
		{
			if (sheets != null)
			{
				return;
			}
			var document = new XmlDocument();
			document.Load(Path.Combine(AppContext.BaseDirectory, StringsFileName));
			var read = new Dictionary<string, Dictionary<string, string>>();
			foreach (XmlElement sheet in document.DocumentElement.GetElementsByTagName("sheet"))
			{
				var entries = new Dictionary<string, string>();
				foreach (XmlElement entry in sheet.GetElementsByTagName("entry"))
				{
					entries[entry.GetAttribute("key")] = entry.InnerText;
				}
				read[sheet.GetAttribute("name")] = entries;
			}
			language = document.DocumentElement.GetAttribute("language");
			sheets = read;
		}
	}
}
