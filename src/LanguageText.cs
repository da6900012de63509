using System;
using System.Collections.Generic;
using System.IO;

namespace Startron
{
    /// <summary>
    /// The texts of one language, read from res/lang/&lt;code&gt;.txt: one key=value line per text,
    /// lines starting with # are comments. A value in double quotes keeps its outer spaces. Tile
    /// names are keys tile.N, item names resource.N and database lines database.page.line.
    /// "&lt;br/&gt;" inside a text breaks it into lines.
    /// </summary>
    class LanguageText
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// The database room's pages, [page, line]. Lines missing from the file are empty.
        /// </summary>
        public string[,] database;

        /// <summary>
        /// Reads the file of the language code; throws an IOException when it cannot be read.
        /// </summary>
        public LanguageText(string language)
        {
            int pages = 1;
            int lines = 1;
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "res", "lang", language + ".txt")))
            {
                int split = line.IndexOf('=');
                if (line.StartsWith("#") || split < 1)
                {
                    continue;
                }

                string key = line.Substring(0, split).Trim();
                string value = line.Substring(split + 1);
                if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
                {
                    value = value.Substring(1, value.Length - 2);
                }
                texts[key] = value;

                string[] parts = key.Split('.');
                if (parts.Length == 3 && parts[0] == "database")
                {
                    pages = Math.Max(pages, int.Parse(parts[1]) + 1);
                    lines = Math.Max(lines, int.Parse(parts[2]) + 1);
                }
            }

            database = new string[pages, lines];
            for (int page = 0; page < pages; page++)
            {
                for (int line = 0; line < lines; line++)
                {
                    database[page, line] = texts.TryGetValue("database." + page + "." + line, out string text) ? text : "";
                }
            }
        }

        /// <summary>
        /// The text of the key, or the key itself when the language has no such text.
        /// </summary>
        public string GetText(string key)
        {
            return texts.TryGetValue(key, out string text) ? text : key;
        }

        public string GetTileName(byte tile)
        {
            return GetText("tile." + tile);
        }

        public string GetResourceName(int resource)
        {
            return GetText("resource." + resource);
        }
    }
}
