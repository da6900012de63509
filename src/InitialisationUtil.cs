using System;
using System.IO;

namespace Startron
{
    /// <summary>
    /// Default settings, language loading and the random star fields and clouds.
    /// </summary>
    static class InitialisationUtil
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// Sets every setting to its default and loads the English texts. The 3-D camera settings
        /// keep the start values GameState gives them.
        /// </summary>
        public static void ResetSettings()
        {
            GameState.cosmosName = "cosmos";
            GameState.autosaveInterval = 60000;
            GameState.squished = false;
            GameState.playMusic = false;
            GameState.devMode = false;
            GameState.itemMode = false;
            GameState.buildUnlimited = false;
            SwitchLanguage("en");
            GameState.newLanguage = GameState.language;
        }

        /// <summary>
        /// Loads the texts of the language code and makes it the current language, intro slides
        /// included. When its file cannot be read, the current language stays.
        /// </summary>
        public static void SwitchLanguage(string language)
        {
            try
            {
                GameState.text = new LanguageText(language);
            }
            catch (IOException)
            {
                return;
            }

            GameState.language = language;
            if (Resource.introSlides != null)
            {
                Resource.SetSlideLines();
            }
            int index = Array.IndexOf(Constant.LANGUAGES, language);
            if (index >= 0)
            {
                GameState.languageSelector = (byte)index;
            }
        }

        /// <summary>
        /// A star field indexed [x, y]: 1 white, 2 grey and 3 dark grey, each in 1 of 50 cells;
        /// 0 is no star.
        /// </summary>
        public static byte[,] GenerateStarField(int width, int height)
        {
            byte[,] stars = new byte[width, height];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    int roll = random.Next(50);
                    if (roll < 3)
                    {
                        stars[x, y] = (byte)(roll + 1);
                    }
                }
            }
            return stars;
        }

        /// <summary>
        /// Scatters clouds over the visible half of a planet's map: x in 0..width, y in 0..height;
        /// about one in four is big.
        /// </summary>
        public static void GenerateClouds(int width, int height)
        {
            GameState.clouds = new Cloud[width * height / 60];
            for (int i = 0; i < GameState.clouds.Length; i++)
            {
                GameState.clouds[i] = new Cloud
                {
                    x = random.Next(width),
                    y = random.Next(height),
                    big = random.Next(4) == 0
                };
            }
        }
    }
}
