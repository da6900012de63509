using System;
using System.Collections.Generic;
using System.IO;

namespace Startron
{
    /// <summary>
    /// The pictures of the game, read by Load from the res folder beside the program. A scene is
    /// a text file of screen rows ('₧' lets what is below show through). An image is a text file
    /// of rows of colour digits 0-9 and a-f, one digit a pixel, '.' for the clear colour 16. A
    /// scene or image whose file is missing stays null, which the drawing code allows.
    /// </summary>
    static class Resource
    {
        public static string[] bridgeScene;
        public static string[] shipScene;
        public static string[] cargoBayScene;
        public static string[] engineeringScene;
        public static string[] readyroomScene;
        public static string[] stationScene;
        public static string[] databaseScene;
        public static string[] barScene;
        public static string[] barcadeScene;
        public static string[] partsScene;
        public static string[] addonsScene;
        public static string[] scrapScene;
        public static string[] pirateScene;
        public static string[] arcadeScene;
        public static string[] tableScene;

        public static short[,] title1;
        public static short[,] title2;
        public static short[,] title3;
        public static short[,] title4;

        /// <summary>
        /// Item and collectible pictures by id, from res/images/items/&lt;id&gt;.txt.
        /// </summary>
        public static short[][,] items;

        /// <summary>
        /// Station wall textures, listed in res/textures/textures.txt.
        /// </summary>
        public static Texture[] textures;

        /// <summary>
        /// Per texture, whether it is drawn on a see-through layer (bufferType other than 0).
        /// </summary>
        public static bool[] alphaTextures;

        /// <summary>
        /// Intro slides, listed in res/slides.txt. Their lines are the texts intro.N.1 to
        /// intro.N.3 of the current language (see SetSlideLines).
        /// </summary>
        public static IntroSlide[] introSlides;

        public static void Load()
        {
            bridgeScene = ReadScene("bridge");
            shipScene = ReadScene("ship");
            cargoBayScene = ReadScene("cargoBay");
            engineeringScene = ReadScene("engineering");
            readyroomScene = ReadScene("readyroom");
            stationScene = ReadScene("station");
            databaseScene = ReadScene("database");
            barScene = ReadScene("bar");
            barcadeScene = ReadScene("barcade");
            partsScene = ReadScene("parts");
            addonsScene = ReadScene("addons");
            scrapScene = ReadScene("scrap");
            pirateScene = ReadScene("pirate");
            arcadeScene = ReadScene("arcade");
            tableScene = ReadScene("table");

            title1 = ReadImage("title1");
            title2 = ReadImage("title2");
            title3 = ReadImage("title3");
            title4 = ReadImage("title4");

            items = new short[256][,];
            for (int id = 0; id < items.Length; id++)
            {
                items[id] = ReadImage(Path.Combine("items", id.ToString()));
            }

            LoadTextures();
            LoadSlides();
        }

        /// <summary>
        /// Each line: bitmap file, bufferType, drawsCeiling, drawsFloor, lightCeiling,
        /// darkCeiling, lightFloor, darkFloor.
        /// </summary>
        private static void LoadTextures()
        {
            List<Texture> list = new List<Texture>();
            foreach (string[] fields in ReadTable(Path.Combine(GetFolder(), "textures", "textures.txt")))
            {
                short[,] bitmap = ReadPixels(Path.Combine(GetFolder(), "textures", fields[0]));
                list.Add(new Texture
                {
                    bitmap = bitmap,
                    width = bitmap.GetLength(0),
                    height = bitmap.GetLength(1),
                    bufferType = byte.Parse(fields[1]),
                    drawsCeiling = bool.Parse(fields[2]),
                    drawsFloor = bool.Parse(fields[3]),
                    lightCeiling = short.Parse(fields[4]),
                    darkCeiling = short.Parse(fields[5]),
                    lightFloor = short.Parse(fields[6]),
                    darkFloor = short.Parse(fields[7])
                });
            }

            textures = list.ToArray();
            alphaTextures = new bool[textures.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                alphaTextures[i] = textures[i].bufferType != 0;
            }
        }

        /// <summary>
        /// Each line: mode, displayFor (100 ms frames), then up to three image names.
        /// </summary>
        private static void LoadSlides()
        {
            List<IntroSlide> list = new List<IntroSlide>();
            foreach (string[] fields in ReadTable(Path.Combine(GetFolder(), "slides.txt")))
            {
                IntroSlide slide = new IntroSlide
                {
                    mode = byte.Parse(fields[0]),
                    displayFor = short.Parse(fields[1]),
                    image1 = fields.Length > 2 ? ReadImage(fields[2]) : null,
                    image2 = fields.Length > 3 ? ReadImage(fields[3]) : null,
                    image3 = fields.Length > 4 ? ReadImage(fields[4]) : null
                };
                slide.hasImage1 = slide.image1 != null;
                slide.hasImage2 = slide.image2 != null;
                slide.hasImage3 = slide.image3 != null;
                list.Add(slide);
            }

            introSlides = list.ToArray();
            if (GameState.text != null)
            {
                SetSlideLines();
            }
        }

        /// <summary>
        /// Puts the current language's lines on the slides. Load does it when the texts are
        /// already loaded, and SwitchLanguage after every change, so the order of the two does
        /// not matter.
        /// </summary>
        public static void SetSlideLines()
        {
            for (int n = 0; n < introSlides.Length; n++)
            {
                introSlides[n].topLine = GameState.text.GetText("intro." + n + ".1");
                introSlides[n].middleLine = GameState.text.GetText("intro." + n + ".2");
                introSlides[n].bottomLine = GameState.text.GetText("intro." + n + ".3");
            }
        }

        private static string GetFolder()
        {
            return Path.Combine(AppContext.BaseDirectory, "res");
        }

        private static string[] ReadScene(string name)
        {
            string path = Path.Combine(GetFolder(), "scenes", name + ".txt");
            return File.Exists(path) ? File.ReadAllLines(path) : null;
        }

        private static short[,] ReadImage(string name)
        {
            string path = Path.Combine(GetFolder(), "images", name + ".txt");
            return File.Exists(path) ? ReadPixels(path) : null;
        }

        /// <summary>
        /// Rows of colour digits into [x, y]; the widest row sets the width.
        /// </summary>
        private static short[,] ReadPixels(string path)
        {
            string[] rows = File.ReadAllLines(path);
            int width = 0;
            foreach (string row in rows)
            {
                width = Math.Max(width, row.Length);
            }

            short[,] pixels = new short[width, rows.Length];
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    pixels[x, y] = rows[y][x] == '.' ? (short)16 : (short)Convert.ToInt32(rows[y][x].ToString(), 16);
                }
            }
            return pixels;
        }

        /// <summary>
        /// The space-separated fields of each line, skipping blank lines and # comments.
        /// </summary>
        private static List<string[]> ReadTable(string path)
        {
            List<string[]> table = new List<string[]>();
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length > 0 && !line.StartsWith("#"))
                {
                    table.Add(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                }
            }
            return table;
        }
    }
}
