/*
 * Renders a column-based pseudo-3D view into an off-screen pixel grid and then onto the console.
 * ClearBuffers empties the grid and three per-column face buffers, opaque, alpha and beta.
 * AddFaceToDepthBuffer then records, for each screen column, the face with the smallest top row in
 * the chosen buffer. DrawCeilingsAndFloors and DrawWalls turn those records into pixels through
 * DrawCeilingAndFloorShards, DrawTextureShard and SetPixel, and DrawScreenBuffer finally packs two
 * pixel rows into each console cell. Colour 16 marks a transparent pixel throughout, and 999 in
 * column 0 of a face buffer marks a column with no face.
 */
using System.Runtime;

namespace Startron
{
    class Graphics3DUtil
    {
        /// <summary>
        /// One row per screen column for opaque faces: [x,0] is the face's top pixel row, [x,1] its
        /// texture column (0 to 31), [x,2] an index into Resource.textures and [x,3] the worldY
        /// shift that the draw methods subtract from every row. A value of 999 in [x,0] means the
        /// column holds no face.
        /// </summary>
        public static readonly int[,] depthBuffer;
        /// <summary>
        /// Same layout as depthBuffer, filled by bufferType 1; these faces are only drawn where
        /// their top row is smaller than the opaque face's.
        /// </summary>
        public static readonly int[,] alphaDepthBuffer;
        /// <summary>
        /// Same layout again, filled by bufferType 2.
        /// </summary>
        public static readonly int[,] betaDepthBuffer;
        /// <summary>
        /// Pixel colours indexed [x, y], two pixel rows per console row; 16 lies outside the 0 to
        /// 15 console colour range and means transparent.
        /// </summary>
        private static readonly short[,] screenBuffer;
        /// <summary>
        /// midScreenY is the horizon row that the dither tests measure from, and also the number of
        /// console rows DrawScreenBuffer writes.
        /// </summary>
        private static readonly int screenWidth, screenHeight, midScreenY;

        /// <summary>
        /// Squished mode gives 50 console rows, so 100 pixel rows and midScreenY 50; otherwise 120
        /// pixel rows and midScreenY 60. The width is fixed at 120 columns.
        /// </summary>
        static Graphics3DUtil()
        {
            screenWidth = 120;
            screenHeight = (GameState.squished ? 50 : 60) * 2;
            screenBuffer = new short[screenWidth, screenHeight];
            midScreenY = screenHeight / 2;
            depthBuffer = new int[screenWidth, 4];
            alphaDepthBuffer = new int[screenWidth, 4];
            betaDepthBuffer = new int[screenWidth, 4];
        }

        /// <summary>
        /// Needed before faces are added: AddFaceToDepthBuffer only replaces a column whose stored
        /// top row is larger, so a leftover value would hide new faces. Resetting column 0 alone is
        /// enough because the other three fields are always written together with it.
        /// </summary>
        public static void ClearBuffers()
        {
            for(int x = 0; x < screenWidth; x++)
            {
                depthBuffer[x, 0] = 999;
                alphaDepthBuffer[x, 0] = 999;
                betaDepthBuffer[x, 0] = 999;

                for (int y = 0; y < screenHeight; y++)
                {
                    screenBuffer[x, y] = 16;
                }

            }
        }

        /// <summary>
        /// Console row y shows pixel row 2y as the front colour of an upper half block and row 2y +
        /// 1 as the background. Equal colours use a full block, and a pair that is both 16 draws
        /// nothing. When only one half is 16, that half is drawn as colour 0; an upper 16 over a
        /// lower 4 draws '▀' with front 0 and back 4.
        /// </summary>
        public static void DrawScreenBuffer()
        {
            for (int screenX = 0; screenX < screenWidth; screenX++)
            {
                for (int y = 0; y < midScreenY; y++)
                {
                    if (screenBuffer[screenX, y * 2] == screenBuffer[screenX, y * 2 + 1])
                    {
                        if (screenBuffer[screenX, y * 2] != 16) GeneralDrawUtil.DrawCharacterRaw(screenBuffer[screenX, y * 2], '█', screenX, y);
                    }
                    else
                    {
                        if (screenBuffer[screenX, y * 2] == 16)
                        {
                            if (screenBuffer[screenX, y * 2 + 1] == 16) GeneralDrawUtil.DrawCharacterRaw(screenBuffer[screenX, y*2], '█', screenX, y);   // Colour 16 means transparent, so we can skip entirely.
                            else GeneralDrawUtil.DrawCharacterRaw(0, screenBuffer[screenX, y * 2 + 1], '▀', screenX, y);
                        }
                        else if (screenBuffer[screenX, y * 2 + 1] == 16) GeneralDrawUtil.DrawCharacterRaw(screenBuffer[screenX, y * 2], 0, '▀', screenX, y);  // Colour 16 means transparent, so we can skip entirely.
                        else GeneralDrawUtil.DrawCharacterRaw(screenBuffer[screenX, y * 2], screenBuffer[screenX, y * 2 + 1], '▀', screenX, y);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the opaque face of each column first, then the alpha and beta faces nearer than
        /// it, ordered so the one with the smaller top row is drawn last and covers the other. With
        /// alpha at 30 and beta at 40, beta is drawn first, then alpha.
        /// </summary>
        public static void DrawWalls()
        {
            for (int x = 0; x < screenWidth; x++)
            {
                // A wall spans from its top row to the mirrored row screenHeight minus that top,
                // so it is centred on the midline.
                if (depthBuffer[x, 0] < 999) DrawTextureShard(Resource.textures[depthBuffer[x, 2]], x, depthBuffer[x, 0], screenHeight - depthBuffer[x, 0], depthBuffer[x, 1], depthBuffer[x, 3]);
                if (alphaDepthBuffer[x, 0] < betaDepthBuffer[x, 0])
                {
                    if (betaDepthBuffer[x, 0] < 999 && betaDepthBuffer[x, 0] < depthBuffer[x, 0]) DrawTextureShard(Resource.textures[betaDepthBuffer[x, 2]], x, betaDepthBuffer[x, 0], screenHeight - betaDepthBuffer[x, 0], betaDepthBuffer[x, 1], betaDepthBuffer[x, 3]);
                    if (alphaDepthBuffer[x, 0] < 999 && alphaDepthBuffer[x, 0] < depthBuffer[x, 0]) DrawTextureShard(Resource.textures[alphaDepthBuffer[x, 2]], x, alphaDepthBuffer[x, 0], screenHeight - alphaDepthBuffer[x, 0], alphaDepthBuffer[x, 1], alphaDepthBuffer[x, 3]);
                }
                else
                {
                    if (alphaDepthBuffer[x, 0] < 999 && alphaDepthBuffer[x, 0] < depthBuffer[x, 0]) DrawTextureShard(Resource.textures[alphaDepthBuffer[x, 2]], x, alphaDepthBuffer[x, 0], screenHeight - alphaDepthBuffer[x, 0], alphaDepthBuffer[x, 1], alphaDepthBuffer[x, 3]);
                    if (betaDepthBuffer[x, 0] < 999 && betaDepthBuffer[x, 0] < depthBuffer[x, 0]) DrawTextureShard(Resource.textures[betaDepthBuffer[x, 2]], x, betaDepthBuffer[x, 0], screenHeight - betaDepthBuffer[x, 0], betaDepthBuffer[x, 1], betaDepthBuffer[x, 3]);
                }
            }
        }

        /// <summary>
        /// Per column, the opaque face's ceiling and floor are drawn first, then the alpha face's
        /// if its top row is above the opaque one, then the beta face's only if it is above both;
        /// each later call overwrites rows the earlier one filled.
        /// </summary>
        public static void DrawCeilingsAndFloors()
        {
            for (int x = 0; x < screenWidth; x++)
            {
                if (depthBuffer[x, 0] < 999)
                {
                    DrawCeilingAndFloorShards(Resource.textures[depthBuffer[x, 2]].drawsCeiling, Resource.textures[depthBuffer[x, 2]].drawsFloor, Resource.textures[depthBuffer[x, 2]], x, depthBuffer[x, 0], screenHeight - depthBuffer[x, 0], depthBuffer[x, 1], depthBuffer[x, 3]);
                }

                if (alphaDepthBuffer[x, 0] < 999 && alphaDepthBuffer[x, 0] < depthBuffer[x, 0])
                {
                    DrawCeilingAndFloorShards(Resource.textures[alphaDepthBuffer[x, 2]].drawsCeiling, Resource.textures[alphaDepthBuffer[x, 2]].drawsFloor, Resource.textures[alphaDepthBuffer[x, 2]], x, alphaDepthBuffer[x, 0], screenHeight - alphaDepthBuffer[x, 0], alphaDepthBuffer[x, 1], alphaDepthBuffer[x, 3]);
                }

                if (betaDepthBuffer[x, 0] < 999 && betaDepthBuffer[x, 0] < depthBuffer[x, 0] && betaDepthBuffer[x, 0] < alphaDepthBuffer[x, 0])
                {
                    DrawCeilingAndFloorShards(Resource.textures[betaDepthBuffer[x, 2]].drawsCeiling, Resource.textures[betaDepthBuffer[x, 2]].drawsFloor, Resource.textures[betaDepthBuffer[x, 2]], x, betaDepthBuffer[x, 0], screenHeight - betaDepthBuffer[x, 0], betaDepthBuffer[x, 1], betaDepthBuffer[x, 3]);
                }
    
            }
        }

        /// <summary>
        /// The only bounds-checked write into screenBuffer: off-grid coordinates and colour 16 are
        /// ignored, so transparent pixels never cover what is already there.
        /// </summary>
        public static void SetPixel(short colour, int screenX, int screenY)
        {
            if (screenX >= 0 && screenX < screenWidth && screenY >= 0 && screenY < screenHeight && colour != 16)
            {
                screenBuffer[screenX, screenY] = colour;
            }
        }

        /// <summary>
        /// Single points, vertical and horizontal lines are handled first, then x is stepped and y
        /// interpolated. Every loop counts upward and stops before the end coordinate, so the end
        /// pixel is left out and nothing is drawn when the end is smaller than the start. From
        /// (0,0) to (4,2) the slope is 0.5, and x 0 to 3 set y 0, 0, 1, 1.
        /// </summary>
        public static void DrawLine(short colour, int screenXStart, int screenYStart, int screenXEnd, int screenYEnd)
        {
            if(screenXStart == screenXEnd)
            {
                if(screenYStart == screenYEnd)
                {
                    SetPixel(colour, screenXStart, screenYStart);
                    return;
                }

                for (int y = screenYStart; y < screenYEnd; y++)
                {
                    SetPixel(colour, screenXStart, y);
                }
                return;
            }

            if(screenYStart == screenYEnd)
            {
                for (int x = screenXStart; x < screenXEnd; x++)
                {
                    SetPixel(colour, x, screenYStart);
                }

                return;
            }

            double deltaX = screenXEnd - screenXStart;
            double deltaY = screenYEnd - screenYStart;

            for (int x = screenXStart; x < screenXEnd; x++)
            {
                SetPixel(colour, x, (int)(screenYStart + deltaY * (x - screenXStart) / deltaX));
            }
        }

        // Since we can only draw 1D lines to the screen we need to add the vertical lines to the depth buffer
        public static void AddFaceToDepthBuffer(byte bufferType, int textureIndex, int screenXStart, int screenYStart, int screenXEnd, int screenYEnd, int worldY)
        {
            // bufferType 1 selects the alpha buffer, 2 the beta buffer and any other value the
            // opaque one.
            int[,] depthBufferLocal = (bufferType == 1) ? alphaDepthBuffer : (bufferType == 2) ? betaDepthBuffer : depthBuffer;

            // The end row arrives measured from the bottom and is flipped into a top row; with
            // screenHeight 120, an end of 80 becomes 40. The start row is used as given.
            screenYEnd = screenHeight - screenYEnd;

            if(screenXStart == screenXEnd)
            {
                // A single point on screen and nearer than the stored face is stored as it is.
                if(screenYStart == screenYEnd && screenXStart >= 0 && screenXStart < screenWidth && screenYEnd < depthBufferLocal[screenXStart, 0])
                {
                    depthBufferLocal[screenXStart, 0] = screenYEnd;
                    depthBufferLocal[screenXStart, 1] = 0;
                    depthBufferLocal[screenXStart, 2] = textureIndex;
                    depthBufferLocal[screenXStart, 3] = worldY;
                    return;
                }

                // Any other one-column face is stored the same way, keyed on the flipped end row,
                // with texture column 0.
                if (screenXStart >= 0 && screenXStart < screenWidth)
                {
                    if (screenYEnd < depthBufferLocal[screenXStart, 0])
                    {
                        depthBufferLocal[screenXStart, 0] = screenYEnd;
                        depthBufferLocal[screenXStart, 1] = 0;
                        depthBufferLocal[screenXStart, 2] = textureIndex;
                        depthBufferLocal[screenXStart, 3] = worldY;
                        return;
                    }
                }
            }
            else if (screenYStart == screenYEnd)
            {
                // Horizontal edge: every column gets the same row while textureX spreads 0 to 31
                // across the span; from x 10 to 14, column 12 gives 0.5 × 32 = 16.
                for (int x = screenXStart; x < screenXEnd; x++)
                {
                    double deltaX = screenXEnd - screenXStart;
                    int textureX = (int)(((x - screenXStart) / deltaX) * 32);

                    if (x >= 0 && x < screenWidth && screenYEnd < depthBufferLocal[x, 0])
                    {
                        depthBufferLocal[x, 0] = screenYEnd;
                        depthBufferLocal[x, 1] = textureX;
                        depthBufferLocal[x, 2] = textureIndex;
                        depthBufferLocal[x, 3] = worldY;
                    }

                }
            }
            else
            {
                // Sloped edge: the row is interpolated from the start row to the flipped end row.
                // As in every branch, a column is replaced only when the new row is strictly
                // smaller, so on a tie the face added first stays.
                double deltaX = screenXEnd - screenXStart;
                double deltaY = screenYEnd - screenYStart;

                for (int x = screenXStart; x < screenXEnd; x++)
                {
                    int screenY = (int)(screenYStart + deltaY * (x - screenXStart) / deltaX);
                    int textureX = (int)(((x - screenXStart) / deltaX) * 32);

                    if (x >= 0 && x < screenWidth && screenY < depthBufferLocal[x, 0])
                    {
                        depthBufferLocal[x, 0] = screenY;
                        depthBufferLocal[x, 1] = textureX;
                        depthBufferLocal[x, 2] = textureIndex;
                        depthBufferLocal[x, 3] = worldY;
                    }

                }
            }

        }

        /// <summary>
        /// Fills rows 0 up to screenYStart - worldY with ceiling and rows from screenYEnd - worldY
        /// to the bottom with floor. Where a texture draws no ceiling or floor, those rows are set
        /// straight to 16, since SetPixel ignores 16 and could not clear them. Ceiling rows pass
        /// screenHeight - screenY so the dither measures height above the horizon; floor rows use
        /// offset 24, so with midScreenY 60 rows 60 to 83 are always dark.
        /// </summary>
        public static void DrawCeilingAndFloorShards(bool drawCeiling, bool drawFloor, Texture texture, int screenX, int screenYStart, int screenYEnd, int textureX, int worldY)
        {
            // Hack to fix texture bleeding when just a single pixel is drawn to the screen.
            if (screenYStart == screenYEnd)
            {
                // A zero-height shard draws one pixel of the texture's top-left colour at the
                // shifted row, and no ceiling or floor.
                SetPixel(texture.bitmap[0, 0], screenX, screenYStart - worldY);
                return;
            }

            for (int screenY = 0; screenY < screenYStart - worldY; screenY++)
            {
                if (drawCeiling)
                {
                    SetPixel(GetDitherState(screenX + textureX, screenHeight - screenY, 0) ? texture.darkCeiling : texture.lightCeiling, screenX, screenY);
                }
                else
                {
                    screenBuffer[screenX, screenY] = 16;
                }
            }

            for (int screenY = screenYEnd - worldY; screenY < screenHeight; screenY++)
            {
                if (drawFloor)
                {
                    SetPixel(GetDitherState(screenX + textureX, screenY, 24) ? texture.darkFloor : texture.lightFloor, screenX, screenY);
                }
                else
                {
                    screenBuffer[screenX, screenY] = 16;
                }
            }

        }

        /// <summary>
        /// Draws rows screenYStart up to screenYEnd of one column, sampling texture column
        /// textureX, scaling rows to the texture height and lifting each by worldY.
        /// </summary>
        public static void DrawTextureShard(Texture texture, int screenX, int screenYStart, int screenYEnd, int textureX, int worldY)
        {
            int wallHeight = screenYEnd - screenYStart;

            // Hack to fix texture bleeding when just a single pixel is drawn to the screen.
            if (screenYStart == screenYEnd)
            {
                SetPixel(texture.bitmap[0, 0], screenX, screenYStart - worldY);
                return;
            }

            for (int screenY = screenYStart; screenY < screenYEnd; screenY++)  // drawing one screen row at a time
            {
                //  The shard height rarely matches the texture height, so textureY is scaled to fit.

                // Maps screen rows onto texture rows. For a wallHeight of 20, row 10 and a height of
                // 32, this gives textureY 16.
                int textureY = (int)(((float)(screenY - screenYStart) / wallHeight) * texture.height);

                // Both coordinates wrap with %, so a textureX past the texture width repeats the
                // texture.
                short colour = texture.bitmap[textureX % texture.width, textureY % texture.height];

                if (colour != 16)  // 16 is clear, so don't draw it at all!
                {
                    // Short shards are darkened: x is screenY and y is wallHeight plus a 0 to 7
                    // column phase, so with midScreenY 60 a sum under 10 paints colour 0 and the
                    // next DITHER_HEIGHT values follow the pattern. wallHeight 4 at phase 3 gives
                    // 7 - 60 = -53, below -50, so that pixel becomes colour 0.
                    if (GetDitherState(screenY, wallHeight + (screenX + textureX) % 8, -50)) SetPixel(0, screenX, screenY - worldY);
                    else SetPixel(colour, screenX, screenY - worldY);
                }
            }
        }

        /// <summary>
        /// Returns true (dark) for rows less than offset past the horizon and false from offset +
        /// DITHER_HEIGHT on, and reads Constant.DITHER_PATTERN in the band between; x wraps by
        /// DITHER_WIDTH to tile the pattern across columns.
        /// </summary>
        public static bool GetDitherState(int x, int y, int offset)
        {
            // Makes y relative to the horizon, so a y equal to midScreenY becomes 0.
            y -= midScreenY;

            if (y < offset)
            {
                return true;
            }

            if (y >= offset + Constant.DITHER_HEIGHT)
            {
                return false;
            }

            return Constant.DITHER_PATTERN[(y - offset) % Constant.DITHER_HEIGHT, x % Constant.DITHER_WIDTH];
        }
    }
}
