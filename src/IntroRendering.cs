/*
 * Draws the current intro slide. It looks the slide up by GameState.introSlide, draws up to two
 * images above the middle according to the slide's mode, then three text lines below. Images
 * animate by GameState.introFrame, so each call draws the frame that matches the current counter.
 * The text rows are the same in every mode.
 */
namespace Startron
{
    class IntroRendering
    {
        public static void Draw()
        {
            // An index past the last slide draws nothing, so the slide counter may run past the
            // end without an out-of-range access.
            if (GameState.introSlide < Resource.introSlides.Length)
            {
                IntroSlide slide = Resource.introSlides[GameState.introSlide];

                switch (slide.mode)
                {
                    // Mode 0 is a still slide: image1, if present, placed 16 columns left of and 6
                    // rows above the middle.
                    case 0:
                        if (slide.hasImage1)
                        {
                            ImageDrawUtil.DrawImage(slide.image1, GameState.midScreenX - 16, GameState.midScreenY - 6);
                        }

                        // Text starts eight rows below the middle, one row per line, and is drawn
                        // even when no image is.
                        GeneralDrawUtil.DrawCentreText(slide.topLine, GameState.midScreenX, GameState.midScreenY + 8);
                        GeneralDrawUtil.DrawCentreText(slide.middleLine, GameState.midScreenX, GameState.midScreenY + 8 + 1);
                        GeneralDrawUtil.DrawCentreText(slide.bottomLine, GameState.midScreenX, GameState.midScreenY + 8 + 2);
                        break;
                    case 1:
                        // Mode 1 shows image1 on even frames and image2 on odd ones. It needs both
                        // images or it draws neither.
                        if (slide.hasImage1 && slide.hasImage2)
                        {
                            ImageDrawUtil.DrawImage(GameState.introFrame % 2 == 0 ? slide.image1 : slide.image2, GameState.midScreenX - 16, GameState.midScreenY - 6);
                        }

                        GeneralDrawUtil.DrawCentreText(slide.topLine, GameState.midScreenX, GameState.midScreenY + 8);
                        GeneralDrawUtil.DrawCentreText(slide.middleLine, GameState.midScreenX, GameState.midScreenY + 8 + 1);
                        GeneralDrawUtil.DrawCentreText(slide.bottomLine, GameState.midScreenX, GameState.midScreenY + 8 + 2);
                        break;
                    case 2:
                        if (slide.hasImage1 && slide.hasImage2 && slide.hasImage3)
                        {
                            // Mode 2 cycles through three images. For example, frame 7 gives 7 % 3
                            // = 1, so image2 is shown.
                            switch (GameState.introFrame % 3)
                            {
                                case 0:
                                    ImageDrawUtil.DrawImage(slide.image1, GameState.midScreenX - 16, GameState.midScreenY - 6);
                                    break;
                                case 1:
                                    ImageDrawUtil.DrawImage(slide.image2, GameState.midScreenX - 16, GameState.midScreenY - 6);
                                    break;
                                case 2:
                                    ImageDrawUtil.DrawImage(slide.image3, GameState.midScreenX - 16, GameState.midScreenY - 6);
                                    break;
                            }
                        }

                        GeneralDrawUtil.DrawCentreText(slide.topLine, GameState.midScreenX, GameState.midScreenY + 8);
                        GeneralDrawUtil.DrawCentreText(slide.middleLine, GameState.midScreenX, GameState.midScreenY + 8 + 1);
                        GeneralDrawUtil.DrawCentreText(slide.bottomLine, GameState.midScreenX, GameState.midScreenY + 8 + 2);
                        break;
                    case 3:
                        // Mode 3 shows both images side by side, with image1 starting 26 columns
                        // left of the middle and image2 6 columns left. A mode outside 0–3 draws
                        // nothing at all.
                        if (slide.hasImage1 && slide.hasImage2)
                        {
                            ImageDrawUtil.DrawImage(slide.image2, GameState.midScreenX - 6, GameState.midScreenY - 6);
                            ImageDrawUtil.DrawImage(slide.image1, GameState.midScreenX - 26, GameState.midScreenY - 6);
                        }


                        GeneralDrawUtil.DrawCentreText(slide.topLine, GameState.midScreenX, GameState.midScreenY + 8);
                        GeneralDrawUtil.DrawCentreText(slide.middleLine, GameState.midScreenX, GameState.midScreenY + 8 + 1);
                        GeneralDrawUtil.DrawCentreText(slide.bottomLine, GameState.midScreenX, GameState.midScreenY + 8 + 2);
                        break;
                }
            }
        }
    }
}
