/*
 * Software rasteriser for the 3D view, working on a 120 by 120 grid of colour values in which 16
 * means an empty pixel. Faces are first reduced to one entry per column in the opaque or alpha
 * depth buffer, keeping the highest top edge, which belongs to the nearest face. DrawDepthBuffer
 * then turns each column into ceiling, textured wall and floor pixels, and DrawScreenBuffer packs
 * pairs of pixel rows into half-block characters. Callers must run ClearBuffers first, then fill
 * the depth buffers, then draw the depth buffer and finally the screen buffer.
 */
namespace Startron
{
    class TextureDrawUtil
    {
        /// <summary>
        /// Per screen column: [x,0] is the top row of the nearest opaque face (999 when empty),
        /// [x,1] the texture column, [x,2] the texture index, and [x,3] the vertical shift taken
        /// from the node's y.
        /// </summary>
        public static readonly int[,] depthBuffer;
        /// <summary>
        /// Same layout as depthBuffer, filled by faces whose texture is flagged as alpha.
        /// </summary>
        public static readonly int[,] alphaDepthBuffer;
        /// <summary>
        /// Colour per pixel, indexed [x, y]; 16 marks a pixel where nothing has been drawn.
        /// </summary>
        private static readonly short[,] screenBuffer;

        private static readonly int screenWidth;
        private static readonly int screenHeight;

        static TextureDrawUtil()
        {
            // The height must stay even, because DrawScreenBuffer reads rows in pairs y and y + 1.
            screenBuffer = new short[120, 120];
            screenWidth = 120;
            screenHeight = 120;
            depthBuffer = new int[screenWidth, 4];
            alphaDepthBuffer = new int[screenWidth, 4];
        }

        public static void ClearBuffers()
        {
            // Only slot 0 is reset to 999. Every reader checks it before using the other slots of
            // a column, so stale values there are never read.
            for (int x = 0; x < screenWidth; x++)
            {
                depthBuffer[x, 0] = 999;
                alphaDepthBuffer[x, 0] = 999;
            }
            for (int x = 0; x < screenWidth; x++)
            {
                for (int y = 0; y < screenHeight; y++)
                {
                    screenBuffer[x, y] = 16;
                }
            }
        }

        public static void DrawScreenBuffer()
        {
            for (int x = 0; x < screenWidth; x++)
            {
                // Each character cell shows two pixel rows, and the output row is y / 2, so rows
                // 10 and 11 go to row 5. Equal colours give a full block. Otherwise the upper-half
                // block takes the top row's colour and the other colour argument takes the bottom
                // row's, with 0 used for an empty row.
                for (int y = 0; y < screenHeight; y += 2)
                {
                    if (screenBuffer[x, y] == screenBuffer[x, y + 1])
                    {
                        // Two empty pixels leave the cell untouched.
                        if (screenBuffer[x, y] != 16)
                        {
                            GeneralDrawUtil.DrawCharacterRaw(screenBuffer[x, y], '█', x, (int)(y * 0.5f));
                        }
                    }
                    else
                    {
                        if (screenBuffer[x, y] == 16)
                        {
                            if (screenBuffer[x, y + 1] == 16)
                            {
                                GeneralDrawUtil.DrawCharacterRaw(screenBuffer[x, y], '█', x, (int)(y * 0.5f));
                            }
                            else
                            {
                                GeneralDrawUtil.DrawCharacterRaw(0, screenBuffer[x, y + 1], '▀', x, (int)(y * 0.5));
                            }
                        }
                        else
                        {
                            if (screenBuffer[x, y + 1] == 16)
                            {
                                GeneralDrawUtil.DrawCharacterRaw(screenBuffer[x, y], 0, '▀', x, (int)(y * 0.5));
                            }
                            else
                            {
                                GeneralDrawUtil.DrawCharacterRaw(screenBuffer[x, y], screenBuffer[x, y + 1], '▀', x, (int)(y * 0.5));
                            }
                        }
                    }
                }
            }
        }

        public static void DrawDepthBuffer()
        {
            for (int x = 0; x < screenWidth; x++)
            {
                // Columns with no opaque face are left to the alpha pass.
                if (depthBuffer[x, 0] < 999)
                {
                    bool drawCeiling = true;

                    // If an alpha face is nearer than the opaque one, the opaque ceiling is
                    // skipped, since the alpha shard drawn next paints its own ceiling.
                    if (alphaDepthBuffer[x, 0] < 999 && alphaDepthBuffer[x, 0] < depthBuffer[x, 0])
                    {
                        drawCeiling = false;
                    }

                    // The wall runs from the stored top row to its mirror about the buffer height:
                    // top 40 gives rows 40 to 79.
                    DrawTextureShard(drawCeiling, true, Resource.textures[depthBuffer[x, 2]], x, depthBuffer[x, 0], screenHeight - depthBuffer[x, 0], depthBuffer[x, 1], depthBuffer[x, 3]);
                }
                // Drawn last so it overlays the opaque wall; texture pixels of colour 16 are
                // skipped by SetPixel, letting the wall behind show through. With no opaque face,
                // any alpha entry passes, as it is below 999.
                if (alphaDepthBuffer[x, 0] < 999 && alphaDepthBuffer[x, 0] < depthBuffer[x, 0])
                {
                    DrawTextureShard(true, true, Resource.textures[alphaDepthBuffer[x, 2]], x, alphaDepthBuffer[x, 0], screenHeight - alphaDepthBuffer[x, 0], alphaDepthBuffer[x, 1], alphaDepthBuffer[x, 3]);
                }
            }
        }

        public static void SetPixel(short colour, int x, int y)
        {
            // Clips to the buffer and ignores colour 16, so drawing that colour never overwrites a
            // pixel.
            if (x >= 0 && x < screenWidth && y >= 0 && y < screenHeight && colour != 16)
            {
                screenBuffer[x, y] = colour;
            }
        }

        public static void DrawLine(short colour, int startX, int startY, int endX, int endY)
        {
            if (startX == endX)
            {
                if (startY == endY)
                {
                    TextureDrawUtil.SetPixel(colour, startX, startY);
                }
                else
                {
                    // Vertical case fills rows from startY up to but not including endY, and draws
                    // nothing when endY is less than startY.
                    for (int y = startY; y < endY; y++)
                    {
                        TextureDrawUtil.SetPixel(colour, startX, y);
                    }
                }
            }
            else if (startY == endY)
            {
                if (startX == endX)
                {
                    TextureDrawUtil.SetPixel(colour, startX, startY);
                }
                else
                {
                    // Horizontal case fills columns from startX up to but not including endX.
                    for (int x = startX; x < endX; x++)
                    {
                        TextureDrawUtil.SetPixel(colour, x, startY);
                    }
                }
            }
            else
            {
                // General case steps x only and interpolates y, giving one pixel per column and
                // nothing when endX is less than startX: (0,0) to (4,8) sets (0,0), (1,2), (2,4)
                // and (3,6).
                double xOffset = endX - startX;
                double yOffset = endY - startY;

                for (int x = startX; x < endX; x++)
                {
                    TextureDrawUtil.SetPixel(colour, x, (int)(startY + yOffset * (x - startX) / xOffset));
                }
            }
        }

        public static void AddFaceToDepthBuffer(bool alphaTexture, int textureIndex, int startX, int startY, int endX, int endY, int worldY)
        {
            int[,] buffer = depthBuffer;

            if (alphaTexture)
            {
                buffer = alphaDepthBuffer;
            }

            // Mirrors the far node's bottom edge about the buffer height, so both ends describe a
            // top edge: 75 becomes 45.
            endY = screenHeight - endY;

            // When both ends share a column, only endY is compared and stored, with texture column
            // 0.
            if (startX == endX)
            {
                if (startY == endY && startX >= 0 && startX < screenWidth && endY < buffer[startX, 0])
                {
                    buffer[startX, 0] = endY;
                    buffer[startX, 1] = 0;
                    buffer[startX, 2] = textureIndex;
                    buffer[startX, 3] = worldY;
                }
                else if (startX >= 0 && startX < screenWidth && endY < buffer[startX, 0])
                {
                    buffer[startX, 0] = endY;
                    buffer[startX, 1] = 0;
                    buffer[startX, 2] = textureIndex;
                    buffer[startX, 3] = worldY;
                }
            }
            else if (startY == endY)
            {
                if (startX == endX)
                {
                    buffer[startX, 0] = endY;
                    buffer[startX, 1] = 0;
                    buffer[startX, 2] = textureIndex;
                    buffer[startX, 3] = worldY;
                }
                else
                {
                    // Flat top edge: every column gets endY and a texture column from its fraction
                    // across the face, so x 15 on a face from 10 to 30 gets 0.25 * textureWidth.
                    for (int x = startX; x < endX; x++)
                    {
                        double xOffset = endX - startX;
                        int textureCoordinateX = (int)(((x - startX) / xOffset) * GameState.textureWidth);

                        if (x >= 0 && x < screenWidth && endY < buffer[x, 0])
                        {
                            buffer[x, 0] = endY;
                            buffer[x, 1] = textureCoordinateX;
                            buffer[x, 2] = textureIndex;
                            buffer[x, 3] = worldY;
                        }
                    }
                }
            }
            else
            {
                double xOffset = endX - startX;
                double yOffset = endY - startY;

                // A sloped top edge is interpolated per column as in DrawLine. The smaller row
                // wins, because a nearer face is taller and reaches higher up the screen.
                for (int x = startX; x < endX; x++)
                {
                    int lineY = (int)(startY + yOffset * (x - startX) / xOffset);
                    int textureCoordinateX = (int)(((x - startX) / xOffset) * GameState.textureWidth);

                    if (x >= 0 && x < screenWidth && lineY < buffer[x, 0])
                    {
                        buffer[x, 0] = lineY;
                        buffer[x, 1] = textureCoordinateX;
                        buffer[x, 2] = textureIndex;
                        buffer[x, 3] = worldY;
                    }
                }
            }
        }

        public static void DrawTextureShard(bool drawCeiling, bool drawFloor, short[,] texture, int x, int startY, int endY, int textureCoordinateX, int worldY)
        {
            // A zero-height wall becomes a single pixel taken from the texture's first entry.
            if (startY == endY)
            {
                TextureDrawUtil.SetPixel(texture[0, 0], x, startY);
            }
            else
            {
                if (drawCeiling)
                {
                    // Ceiling rows 0 to startY get colour 7; every row in this method is moved up
                    // by worldY before SetPixel clips it.
                    for (int y = 0; y < startY; y++)
                    {
                        TextureDrawUtil.SetPixel(7, x, y - worldY);
                    }
                }
                for (int y = startY; y < endY; y++)
                {
                    int yOffset = endY - startY;
                    // The texture row is the fraction of the way down the wall: startY 40, endY 80
                    // and y 50 give 0.25 * textureHeight. The modulo keeps both indices inside the
                    // texture.
                    int textureCoordinateY = (int)(((float)(y - startY) / yOffset) * GameState.textureHeight);

                    TextureDrawUtil.SetPixel(texture[textureCoordinateX % GameState.textureWidth, textureCoordinateY % GameState.textureHeight], x, y - worldY);
                }
                if (drawFloor)
                {
                    // Floor runs from endY down to the buffer bottom, in colours 1 and 9
                    // alternating by row parity; row 120 falls outside the buffer and is clipped.
                    for (int y = endY; y <= screenHeight; y++)
                    {
                        TextureDrawUtil.SetPixel(y % 2 == 0 ? (short)1 : (short)9, x, y - worldY);
                    }
                }
            }
        }
    }
}
