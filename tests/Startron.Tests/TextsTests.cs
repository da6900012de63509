/*
 * Tests the language texts and the loaded resources. The constructor builds a Game, resets the
 * settings and clears keyLock before every test, because xUnit makes a new instance for each one.
 * The menu test moves the language selection with arrow keys and checks that menu texts, item
 * names and intro slides all change. The coverage test reads each GetText("…") key from the src
 * tree, then checks every language for those keys, item and tile names and crew names. ShownItems
 * collects the item ids that the coverage and Load tests check.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Startron;
using Xunit;

namespace Startron.Tests
{
    public class TextsTests
    {
        public TextsTests()
        {
            new Game(120, 60);
            InitialisationUtil.ResetSettings();
            GameState.keyLock = false;
        }

        [Fact]
        public void MenuArrowsSwitchEveryTextAndWrapAtBothEnds()
        {
            // With selectingLanguage set, the arrows move through the languages, and each move
            // switches the language at once.
            GameState.selectingLanguage = true;
            Input down = new Input { downKey = true };

            MenuProcessing.Process(down);
            Assert.Equal("de", GameState.language);
            Assert.Equal("de", GameState.newLanguage);
            Assert.Equal(1, GameState.languageSelector);
            // Menu texts, item names and the intro slides all change together.
            Assert.Equal("Beenden (Q)", GameState.text.GetText("quit"));
            Assert.Equal("Eisen", GameState.text.GetResourceName(134));
            Assert.Equal("Irgendwo am Rand des Kosmos", Resource.introSlides[0].topLine);

            // Down from the last language wraps to the first, up from the first to the last.
            MenuProcessing.Process(down);
            Assert.Equal("en", GameState.language);
            Assert.Equal(0, GameState.languageSelector);
            Assert.Equal("Quit", GameState.text.GetText("quit"));

            // Up from index 0 wraps to index 1, the last of the two languages.
            MenuProcessing.Process(new Input { upKey = true });
            Assert.Equal("de", GameState.language);
            Assert.Equal(1, GameState.languageSelector);

            // English is put back so later tests compare English texts.
            GameState.selectingLanguage = false;
            InitialisationUtil.SwitchLanguage("en");
        }

        [Fact]
        public void AnUnreadableLanguageKeepsTheCurrentOne()
        {
            LanguageText english = GameState.text;
            // "xx" cannot be loaded, so both the language code and the same text object stay.
            InitialisationUtil.SwitchLanguage("xx");
            Assert.Equal("en", GameState.language);
            Assert.Same(english, GameState.text);
        }

        [Fact]
        public void BothLanguagesHaveATextForEveryKeyTheGameShows()
        {
            // The language codes are keys too, so each language needs a name in every language.
            List<string> keys = new List<string>(Constant.LANGUAGES);
            // The compile-time path of this file, two directories up, then src.
            string src = Path.Combine(Path.GetDirectoryName(SourcePath()), "..", "..", "src");
            foreach (string file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
            {
                // Only keys written as a literal inside GetText("…") match, so keys built at run
                // time are missed.
                foreach (Match match in Regex.Matches(File.ReadAllText(file), "GetText\\(\"(\\w+)\"\\)"))
                {
                    keys.Add(match.Groups[1].Value);
                }
            }
            // The patron conversation keys are built by number, so the 25 of them are added here.
            for (int i = 0; i < 25; i++)
            {
                keys.Add("patronConversation" + i);
            }

            foreach (string language in Constant.LANGUAGES)
            {
                InitialisationUtil.SwitchLanguage(language);
                foreach (string key in keys)
                {
                    // A text that equals its own key counts as missing; the resource., tile. and
                    // crew. checks below work the same way.
                    Assert.NotEqual(key, GameState.text.GetText(key));
                }
                foreach (int item in ShownItems())
                {
                    Assert.NotEqual("resource." + item, GameState.text.GetResourceName(item));
                    Assert.NotEqual("tile." + item, GameState.text.GetTileName((byte)item));
                }
                foreach (BuildTemplate template in Constant.BUILD_MENU)
                {
                    Assert.NotEqual("tile." + template.tile, GameState.text.GetTileName(template.tile));
                }
                for (byte set = 0; set < 4; set++)
                {
                    for (byte name = 0; name < 8; name++)
                    {
                        Assert.DoesNotContain("crew.", LanguageUtil.GetCrewName(set, name));
                    }
                }
                // The first database page must have text.
                Assert.NotEmpty(GameState.text.database[0, 0]);
            }
            InitialisationUtil.SwitchLanguage("en");
        }

        [Fact]
        public void LoadFillsEverySceneImageTextureAndSlideTheScreensRead()
        {
            Resource.Load();

            foreach (string[] scene in new[] { Resource.bridgeScene, Resource.shipScene, Resource.cargoBayScene, Resource.engineeringScene, Resource.readyroomScene, Resource.stationScene, Resource.databaseScene, Resource.barScene, Resource.barcadeScene, Resource.partsScene, Resource.addonsScene, Resource.scrapScene, Resource.pirateScene, Resource.arcadeScene, Resource.tableScene })
            {
                Assert.NotEmpty(scene);
            }

            List<short[,]> images = new List<short[,]> { Resource.title1, Resource.title2, Resource.title3, Resource.title4 };
            // Item images are held for all 256 byte values.
            Assert.Equal(256, Resource.items.Length);
            foreach (int item in ShownItems())
            {
                images.Add(Resource.items[item]);
            }
            foreach (IntroSlide slide in Resource.introSlides)
            {
                // Mode 0 shows image 1, modes 1 and 3 images 1 and 2, mode 2 all three.
                Assert.True(slide.hasImage1);
                Assert.True(slide.mode == 0 || slide.hasImage2);
                Assert.True(slide.mode != 2 || slide.hasImage3);
                Assert.False(slide.topLine.StartsWith("intro."));
                images.Add(slide.image1);
            }
            Assert.NotEmpty(Resource.introSlides);
            foreach (short[,] image in images)
            {
                // DrawImage reads two rows a cell, so the height must be even.
                Assert.Equal(0, image.GetLength(1) % 2);
            }

            // Every texture has an alpha texture at the same index.
            Assert.Equal(Resource.textures.Length, Resource.alphaTextures.Length);
            // Every face of the station map from the constructor's Game must use a texture as wide
            // as textureWidth and as tall as its height field.
            for (int i = 0; i < GameState.currentMap.lastFace; i++)
            {
                Texture texture = Resource.textures[GameState.currentMap.faces[i].textureIndex];
                Assert.Equal(GameState.textureWidth, texture.bitmap.GetLength(0));
                Assert.Equal(texture.height, texture.bitmap.GetLength(1));
            }
        }

        /// <summary>
        /// Every item a shop, build or repair list, the loot table or the ready room shelves can
        /// show.
        /// </summary>
        private static List<int> ShownItems()
        {
            // The list can hold the same id more than once; the checks that use it are simply
            // repeated.
            List<int> items = new List<int> { 97 };
            foreach (int[,] menu in new[] { Constant.BAR_MENU, Constant.PARTS_MENU, Constant.PIRATE_MENU, Constant.SCRAP_MENU })
            {
                for (int row = 0; row < menu.GetLength(0); row++)
                {
                    items.Add(menu[row, 0]);
                }
            }
            foreach (BuildTemplate[] list in new[] { Constant.BUILD_MENU, Constant.REPAIR_MENU })
            {
                foreach (BuildTemplate template in list)
                {
                    for (int row = 0; row < template.resources.GetLength(0); row++)
                    {
                        items.Add(template.resources[row, 0]);
                    }
                }
            }
            for (int row = 0; row < Constant.MATERIAL_LOOT_TABLE.GetLength(0); row++)
            {
                items.Add(Constant.MATERIAL_LOOT_TABLE[row, 0]);
            }
            // Ids 240 to 255 are all added by range.
            for (int item = 240; item < 256; item++)
            {
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// When the caller gives no argument, CallerFilePath fills in the path of this source file
        /// at compile time, which locates src with no configured path.
        /// </summary>
        private static string SourcePath([CallerFilePath] string path = "")
        {
            return path;
        }
    }
}
