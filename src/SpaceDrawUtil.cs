/*
 * Draws space scenery into character cells through GeneralDrawUtil.DrawCharacter: a wrapping star
 * field, the current system's central body, shaded discs, nebula and swirl patterns, and single
 * map tiles and connector pieces. Filled discs are first plotted into the shared 64×64
 * circleBuffer and then packed two buffer rows per screen row with half-block glyphs. Each such
 * method therefore clears the buffer, fills it and calls DrawCircleBuffer, in that order. Offsets
 * come from GameState camera and position fields and from the entity and system that GameUtil
 * returns. Draws that use the shared Random give suns and some tiles a different look on every
 * call.
 */
using System;

namespace Startron
{
    /// <summary>
    /// Every member is static, so all callers share one circleBuffer and one Random. Each public
    /// buffer method clears, fills and draws before it returns, so calls made one after another
    /// never see each other's cells.
    /// </summary>
    class SpaceDrawUtil
    {

        /// <summary>
        /// Scratch grid indexed [x, y] with the shape centre at (32, 32). A cell holding 0 is
        /// empty; DrawCircleBuffer draws 1 in the back colour and 2 in the front colour. Fill loops
        /// add 32 to offsets whose size never exceeds the radius, so radii up to 31 keep every
        /// index within 0–63.
        /// </summary>
        private static readonly byte[,] circleBuffer;
        /// <summary>
        /// Star map twice the screen width across and one screen high. Cells above zero are drawn
        /// as stars, and DrawBackdropStars gives value 1, value 2 and any other value three
        /// different colours.
        /// </summary>
        private static readonly byte[,] stars;

        /// <summary>
        /// Shared source for the random mottling of suns and for tiles whose colour or visibility
        /// changes from one draw to the next.
        /// </summary>
        private static readonly Random random;

        /// <summary>
        /// Runs once, before the class is first used, so the star map takes the screen size
        /// GameState holds at that moment. DrawBackdropStars later loops over the current
        /// screenWidth and screenHeight, which must stay no larger than those first values for the
        /// indexing to stay in range.
        /// </summary>
        static SpaceDrawUtil()
        {
            circleBuffer = new byte[ 64, 64];
            stars = InitialisationUtil.GenerateStarField(GameState.screenWidth * 2, GameState.screenHeight);
            random = new Random();
        }

        /// <summary>
        /// Zeroes all 4096 cells. Fill methods only set the cells their spokes touch, so without
        /// this call the previous shape's cells would be drawn again along with the new one.
        /// </summary>
        public static void ClearCircleBuffer()
        {
            for (int x = 0; x < 64; x++)
                for (int y = 0; y < 64; y++)
                    circleBuffer[x, y] = 0;
        }

        /// <summary>
        /// Draw the circleBuffer at the specified x,y coordinate
        /// </summary>
        /// <param name="frontColour"></param>
        /// <param name="backColour"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private static void DrawCircleBuffer(short frontColour, short backColour, int x, int y)
        {
            // Packs the buffer into screen cells: each column x2 and each row pair y2, y2+1
            // becomes one character. The upper row is shown by the foreground of '▀' or the
            // background of '▄', and the lower row the other way round. The screen column is x +
            // x2 − 32 and the row is y + (y2 − 32) / 2, so the buffer covers 64 columns by 32 rows
            // centred on (x, y). This is how a circle plotted round in the buffer comes out halved
            // in height.
            for (int x2 = 0; x2 < 64; x2++)
            {
                for (int y2 = 0; y2 < 64; y2 += 2)
                {
                    // A pair where either row holds something other than 0, 1 or 2 matches no case
                    // and draws nothing; the fill methods here only ever write 0, 1 and 2.
                    switch (circleBuffer[x2, y2])
                    {
                        // With the top row empty, the lower half is drawn as '▄' through the
                        // overload that takes no background colour. A pair with both rows empty is
                        // skipped, so the empty corners of the buffer never draw over the
                        // backdrop.
                        case 0:
                            switch (circleBuffer[x2, y2 + 1])
                            {
                                case 0:
                                    continue;
                                case 1:
                                    // Example: y = 20 and y2 = 10 give row (int)(20 + (−22) × 0.5)
                                    // = 9, while y2 = 32 lands on row y itself.
                                    GeneralDrawUtil.DrawCharacter(backColour, '▄', x + x2 - 32, (int)(y + (y2 - 32) * 0.5f));
                                    continue;
                                case 2:
                                    GeneralDrawUtil.DrawCharacter(frontColour, '▄', x + x2 - 32, (int)(y + (y2 - 32) * 0.5f));
                                    continue;
                            }
                            break;
                        // Top row in the back colour. Alone it is '▀' in the back colour; over a
                        // back-coloured bottom it is a full block. Over a front-coloured bottom it
                        // is '▄' with a front foreground and a back background, so the upper half
                        // still shows the back colour.
                        case 1:
                            switch (circleBuffer[x2, y2 + 1])
                            {
                                case 0:
                                    GeneralDrawUtil.DrawCharacter(backColour, '▀', x + x2 - 32, (int)(y + (y2 - 32) * 0.5f));
                                    break;
                                case 1:
                                    GeneralDrawUtil.DrawCharacter(backColour, backColour, '█', x + x2 - 32, (int)(y + (y2 - 32) * 0.5f));
                                    break;
                                case 2:
                                    GeneralDrawUtil.DrawCharacter(frontColour, backColour, '▄', x + x2 - 32, (int)(y + (y2 - 32) * 0.5f));
                                    break;
                            }
                            break;
                        // Top row in the front colour, mirroring the case above: '▀' alone, '▀' on
                        // a back-colour background when the bottom is 1, or a full front-coloured
                        // block when both rows are 2.
                        case 2:
                            switch (circleBuffer[x2, y2 + 1])
                            {
                                case 0:
                                    GeneralDrawUtil.DrawCharacter(frontColour, '▀', x + x2 - 32, (int)(y + (y2 - 32) * 0.5f));
                                    break;
                                case 1:
                                    GeneralDrawUtil.DrawCharacter(frontColour, backColour, '▀', x + x2 - 32, (int)(y + (y2 - 32) * 0.5f));
                                    break;
                                case 2:
                                    GeneralDrawUtil.DrawCharacter(frontColour, frontColour, '█', x + x2 - 32, (int)(y + (y2 - 32) * 0.5f));
                                    break;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Plots an outline of 120 points, one every 3°, straight to the screen without the buffer
        /// and without wrapping. Angle 0 points up and angles grow clockwise, because sine feeds x
        /// and negated cosine feeds y. The y offset is halved here, matching the two-rows-per-cell
        /// scale that DrawCircleBuffer applies to buffer shapes.
        /// </summary>
        public static void DrawCircle(short frontColour, short backColour, int x, int y, int radius, char character)
        {
            for (int ang = 0; ang < 360; ang += 3)
            {
                // 0.017453292519943295 is π/180 and turns degrees into radians; every
                // trigonometric call in this class uses it the same way. Example with radius 10:
                // angle 90 gives x1 = 10, y1 = 0, and angle 0 gives x1 = 0, y1 = −5.
                int x1 = (int)(Math.Sin(ang * 0.017453292519943295) * radius);
                int y1 = (int)-(Math.Cos(ang * 0.017453292519943295) * radius * 0.5);
                GeneralDrawUtil.DrawCharacter(frontColour, backColour, character, x + x1, y + y1);
            }
        }

        /// <summary>
        /// Solid disc in one colour. Spokes every 3° are sampled every half unit from 1 to radius,
        /// and every cell they hit is set to 1. DrawCircleBuffer gets the same colour for front and
        /// back, so every drawn half-cell matches. A radius of 0 or less plots nothing, because the
        /// inner loop starts at 1.
        /// </summary>
        public static void DrawFilledCircle(short colour, int x, int y, int radius)
        {
            ClearCircleBuffer();

            for (int ang = 0; ang < 360; ang += 3)
            {
                // Half-unit steps move each coordinate by less than one cell between samples, so a
                // spoke leaves no gaps along its own length.
                for (float c = 1; c <= radius + 0.5; c += 0.5f)
                {
                    int x1 = (int)(Math.Sin(ang * 0.017453292519943295) * c);
                    int y1 = (int)-(Math.Cos(ang * 0.017453292519943295) * c);
                    circleBuffer[x1 + 32, y1 + 32] = 1;
                }
            }
            DrawCircleBuffer(colour, colour, x, y);
        }

        /// <summary>
        /// Stars are drawn first and the central body second, so the body covers any star in the
        /// same cells.
        /// </summary>
        public static void DrawBackdrop()
        {
            DrawBackdropStars();
            DrawBackdropCentre();
        }

        /// <summary>
        /// Draws every star of the double-width map, shifted by the view heading and the camera and
        /// wrapped so each one lands inside the map's own width and the screen height.
        /// </summary>
        public static void DrawBackdropStars()
        {
            // Integer division: bodyPosY 10 and 11 both subtract 2 from every star's row.
            int starPositionY = GameState.bodyPosY / 4;
            int starPositionX = 0;

            Entity currentEntity = GameUtil.GetCurrentEntity();

            // With no current entity the horizontal offset stays 0. Otherwise the division by 360
            // binds only to the angle term. For example, angle 90, cam3DAY 0 and screenWidth 80
            // give (360 − 0.25) × 160 = 57560. The wrap loops reduce this to the same placement as
            // subtracting 120 columns within the 160-column map.
            if(currentEntity!=null)
                starPositionX = (int)((360d - (currentEntity.angle - GameState.cam3DAY * 3d) / 360d) * GameState.screenWidth * 2d);

            for (short x = 0; x < GameState.screenWidth * 2; x++)
            {
                for (short y = 0; y < GameState.screenHeight; y++)
                {
                    if (stars[x, y] > 0)
                    {
                        // The column starts from the map column plus inSystem and bodyPosX, less
                        // the heading offset.
                        int drawX = x + GameState.inSystem + GameState.bodyPosX - starPositionX;
                        // flipSide moves the view by one screen width, which is half the map, onto
                        // the other half of the strip.
                        drawX -= GameState.flipSide ? GameState.screenWidth : 0;

                        // inSystem shifts rows as well as columns. Camera pitch cam3DAX is
                        // subtracted after truncation to whole rows.
                        int drawY = y + GameState.inSystem - starPositionY-(int)GameState.cam3DAX;

                        // Loops rather than a modulo bring any offset into 0 to 2×screenWidth − 1,
                        // one map width per pass. A heading offset like 57560 therefore takes
                        // hundreds of passes for each star.
                        while (drawX < 0)
                            drawX += GameState.screenWidth * 2;
                        while (drawX >= GameState.screenWidth * 2)
                            drawX -= GameState.screenWidth * 2;

                        // Rows wrap over the screen height, which is also the map height, so stars
                        // that scroll off one edge come back at the other.
                        while (drawY < 0)
                            drawY += GameState.screenHeight;
                        while (drawY >= GameState.screenHeight)
                            drawY -= GameState.screenHeight;

                        // Value 1 draws in colour 15, value 2 in colour 7, and any other positive
                        // value in colour 8, all on background 0.
                        GeneralDrawUtil.DrawCharacter(stars[x, y] == 1 ? (short)15 : (stars[x, y] == 2? (short)7:(short)8), 0, '.', drawX, drawY);
                    }
                }
            }
        }

        /// <summary>
        /// Works out where the system's central body sits and how large it is, then hands off to
        /// DrawCentre. Without a current entity, the distance comes from GameState.systemPosX and
        /// systemPosY, and the horizontal offset stays 0.
        /// </summary>
        private static void DrawBackdropCentre()
        {
            int starPositionX = 0;
            int starPositionY = 0;


            // The y component is weighted by 4, which means y counts double in distance,
            // consistent with the 2:1 cell aspect used elsewhere.
            float distSquared = (GameState.systemPosX * GameState.systemPosX + GameState.systemPosY * GameState.systemPosY * 4);

            // currentSystem is read for its type at the end with no null check, so
            // GetCurrentSystem must return a system whenever the backdrop is drawn.
            System currentSystem = GameUtil.GetCurrentSystem();
            Entity currentEntity = GameUtil.GetCurrentEntity(currentSystem);
            
            if (currentEntity!=null)
            {
                // The entity's own position replaces the system position for the distance, with
                // the same ×4 weight on y.
                distSquared = currentEntity.x * currentEntity.x + currentEntity.y * currentEntity.y * 4;
                // One full turn of heading moves the centre across four screen widths, twice the
                // star map, with camera yaw counted double and a fixed 90° shift. Example: angle
                // 0, cam3DAY 0 and screenWidth 80 give (450 / 360) × 320 = 400.
                starPositionX = (int)((((360 - currentEntity.angle) + GameState.cam3DAY * 2d + 90d) / 360d) * GameState.screenWidth * 4d);

                // The vertical offset from the camera pitch is skipped only when the perspective
                // is 0 and the ship is orbiting a body.
                if (GameState.perspective != 0 || GameState.location!=GameState.ORBITING)
                {
                    // Negates halfMidScreenY plus camera pitch; for example, 12 and 3 give
                    // starPositionY = −15.
                    starPositionY = -(int)(GameState.halfMidScreenY + GameState.cam3DAX);
                    
                    // For an entity of type 7, each step of GameState.room shifts the centre by
                    // −48 columns.
                    if (currentEntity.type == 7)
                        starPositionX += GameState.room * 48;
                }
            }

            // Continuing the example, screenWidth 80, bodyPosX 0 and flipSide false give 80 − 400
            // = −320, which the loops below wrap to 0. flipSide takes off two screen widths, half
            // of the 4×screenWidth range.
            int centrePosX = GameState.screenWidth + GameState.bodyPosX - starPositionX - (GameState.flipSide?GameState.screenWidth*2:0);
            // bodyPosY moves the centre 1.25 rows per unit. cam3DAX is subtracted here as well as
            // inside starPositionY, so pitch counts twice whenever that branch ran.
            int centrePosY = (int)(GameState.midScreenY + starPositionY - GameState.bodyPosY * 1.25f - GameState.cam3DAX);

            // The horizontal position wraps within four screen widths; the vertical position is
            // not wrapped.
            while (centrePosX < 0)
                centrePosX += GameState.screenWidth * 4;

            while (centrePosX >= GameState.screenWidth * 4)
                centrePosX -= GameState.screenWidth * 4;

            // Size falls with squared distance and is clamped to 0.2–1. For example, 4000 gives
            // 0.25, 500 gives 2 and clamps to 1, and 10000 gives 0.1 and clamps to 0.2. A distance
            // of zero gives float infinity, which also clamps to 1.
            float scale = 1000 / distSquared;

            if (scale > 1)
                scale = 1;

            if (scale < 0.2f)
                scale = 0.2f;

            // halfMidScreenX is subtracted only after wrapping, so the x handed on can fall below
            // 0.
            DrawCentre(currentSystem.type, centrePosX - GameState.halfMidScreenX, centrePosY, scale);
        }

        /// <summary>
        /// Chooses colours and a radius for the body by system type, scaling fixed sizes. At scale
        /// 1 the largest, 21, stays within the 31 that circleBuffer allows; at scale 0.2 it becomes
        /// (int)4.2 = 4. Types outside 1–10 draw like type 1.
        /// </summary>
        public static void DrawCentre(byte type, int centrePosX, int centrePosY, float scale)
        {
            switch (type)
            {
                case 1:
                    DrawSun(12, 4, centrePosX, centrePosY, (int)(21 * scale));
                    break;

                case 2:
                    DrawSun(14, 6, centrePosX, centrePosY, (int)(11 * scale));
                    break;

                //large blue star
                case 3:
                    DrawSun(11, 1, centrePosX, centrePosY, (int)(19 * scale));
                    break;

                case 4:
                    DrawSun(15, 7, centrePosX, centrePosY, (int)(11 * scale));
                    break;

                //asteroid 
                case 5:
                    DrawSun(6, 4, centrePosX, centrePosY, (int)(7 * scale));
                    break;

                //binary - same length sun / moon 
                case 6:
                    // The two discs are drawn one after the other, each clearing the shared buffer
                    // first. They sit 9×scale columns and 4×scale rows either side of the centre,
                    // and the second covers the first wherever their drawn cells overlap.
                    DrawSun(14, 6, centrePosX - (int)(9 * scale), centrePosY - (int)(4 * scale), (int)(9 * scale));
                    DrawSun(14, 6, centrePosX + (int)(9 * scale), centrePosY + (int)(4 * scale), (int)(9 * scale));
                    break;

                //moon
                case 7:
                    DrawSun(15, 11, centrePosX, centrePosY, (int)(3 * scale));
                    break;

                case 8:
                    // Nebula size is fixed at 150 whatever the scale. Its angle offset is 0.1 ×
                    // (inSystem % 10), which DrawNebula raises to 0.1 when that is 0 or negative.
                    DrawNebula(centrePosX, centrePosY, 150, 2, 0.1f * (GameState.inSystem % 10));
                    break;

                case 9:
                    // Filled disc in colour 0, one unit smaller than 20×scale: 19 at scale 1 and 3
                    // at scale 0.2.
                    DrawFilledCircle(0, centrePosX, centrePosY, (int)(20 * scale) - 1);
                    break;

                case 10:
                    // Swirl rotation comes from GameState.wormHoleAngle, not from the scale or the
                    // distance.
                    DrawWormHole(centrePosX, centrePosY, (int)(20f * scale), 2, GameState.wormHoleAngle);
                    break;

                default:
                    DrawSun(12, 4, centrePosX, centrePosY, (int)(21 * scale));
                    break;
            }
        }

        /// <summary>
        /// Disc filled with a random mix of 1s and 2s, so the front and back colours mottle and
        /// change on every call. Spokes run every 1° when the radius is above 6 and every 2°
        /// otherwise. A cell hit by more than one spoke keeps its last random value.
        /// </summary>
        public static void DrawSun(short frontColour, short backColour, int x, int y, int radius)
        {
            ClearCircleBuffer();

            int inc = 2;

            if (radius > 6)
                inc = 1;

            for (int ang = 0; ang < 360; ang += inc)
            {
                for (float c = 1; c <= radius + 0.5; c += 0.5f)
                {
                    int x1 = (int)(Math.Sin(ang * 0.017453292519943295) * c);
                    int y1 = (int)-(Math.Cos(ang * 0.017453292519943295) * c);
                    // random.Next(2) returns 0 or 1, so each cell gets 1 or 2, never 0.
                    circleBuffer[x1 + 32, y1 + 32] = (byte)(1 + random.Next(2));
                }
            }
            DrawCircleBuffer(frontColour, backColour, x, y);
        }

        /// <summary>
        /// Draws rings of '≡' from radius 1 outwards every gapSize units, straight to the screen
        /// with wrapping. A ring of size s places a point every radius + 1 − s degrees, so inner
        /// rings are sparse and outer rings dense: with radius 150, ring 1 gets 3 points and ring
        /// 149 gets 180. gapSize must be at least 1, or s never advances.
        /// </summary>
        public static void DrawNebula(int x, int y, int radius, int gapSize, float masterAngleOffset)
        {
            // A zero or negative offset is replaced, so the ring start angles always move.
            if (masterAngleOffset <= 0)
                masterAngleOffset = 0.1f;

            // With radius 150, ring1 is 50 and ring2 is 100: rings below 50 use colour 1, rings
            // below 100 use colour 4, and the rest use colour 5.
            int ring1 = radius / 3;
            int ring2 = ring1 * 2;
            short col;

            float masterAngle = 0;

            for (int s = 1 ; s <= radius; s += gapSize)
            {
                // Each ring starts where the accumulated angle stands, so the rings twist. The
                // value is local, so equal arguments always give the same picture.
                int angMod = (int)masterAngle;

                if (s < ring1)
                    col = 1;
                else if (s < ring2)
                    col = 4;
                else
                    col = 5;

                // The step radius + 1 − s is at least 1, because s never exceeds radius, so this
                // loop always ends.
                for (int ang = angMod ; ang < 360 + angMod; ang += radius + 1 - s)
                {
                    int x1 = (int)(Math.Sin(ang * 0.017453292519943295) * s);
                    int y1 = (int)-(Math.Cos(ang * 0.017453292519943295) * s * 0.5);

                    int dX = x + x1;
                    int dY = y + y1;

                    // Wraps to the screen itself, not to the doubled star map, and uses loops so
                    // that an offset of any size works.
                    while (dX < 0)
                        dX += GameState.screenWidth;
                    while (dX >= GameState.screenWidth)
                        dX -= GameState.screenWidth;
                    while (dY < 0)
                        dY += GameState.screenHeight;
                    while (dY >= GameState.screenHeight)
                        dY -= GameState.screenHeight;
                    GeneralDrawUtil.DrawCharacter(col, '≡', dX, dY);

                    // Advanced once per point, so each later ring starts further round by the
                    // offset times the number of points already drawn.
                    masterAngle += masterAngleOffset;
                }
            }
        }

        /// <summary>
        /// Two swirls at the same place and size. The '▓' pass is drawn second, so it covers the
        /// '░' pass where they meet.
        /// </summary>
        public static void DrawWormHole(int x, int y, int radius, int gapSize, float masterAngleOffset)
        {
            DrawSwirl(x, y, radius, gapSize, 0.2f, masterAngleOffset, '░');
            DrawSwirl(x, y, radius, gapSize, 0.1f, masterAngleOffset, '▓');
        }

        /// <summary>
        /// Nine swirls with different angle steps, layered in order, with later ones covering
        /// earlier ones. Gap sizes 5, 25 and 3 set how many passes each one makes in DrawSwirl.
        /// </summary>
        public static void DrawGalaxy(int x, int y, int radius, float masterAngleOffset)
        {
            DrawSwirl(x, y, radius, 5, 0.2f, masterAngleOffset, '░');
            DrawSwirl(x, y, radius, 5, 0.3f, masterAngleOffset, '░');
            DrawSwirl(x, y, radius, 5, 0.4f, masterAngleOffset, '░');
            DrawSwirl(x, y, radius, 5, 0.5f, masterAngleOffset, '░');
            DrawSwirl(x, y, radius, 5, 0.6f, masterAngleOffset, '░');
            DrawSwirl(x, y, radius, 5, 0.8f, masterAngleOffset, '░');
            DrawSwirl(x, y, radius, 5, 0.9f, masterAngleOffset, '░');
            DrawSwirl(x, y, radius, 25, 0.1f, masterAngleOffset, '▓');
            DrawSwirl(x, y, radius, 3, 0.7f, masterAngleOffset, '▓');
        }

        /// <summary>
        /// Plots points straight to the screen, without wrapping, in gapSize − 1 passes. Pass g
        /// walks rings s = 1, 1 + g, 1 + 2g and so on up to radius, so a gapSize of 1 or less draws
        /// nothing and gapSize 5 gives passes g = 1 to 4. Within a ring, points lie radius + g
        /// degrees apart: radius 20 and g = 1 give 18 points at 21° steps.
        /// </summary>
        public static void DrawSwirl(int x, int y, int radius, int gapSize, float angleOffset, float masterAngle, char character)
        {
            // A zero or negative step is replaced, so successive rings start at different angles.
            if (angleOffset <= 0)
                angleOffset = 0.1f;

            int ring1 = radius / 3;
            int ring2 = ring1 * 2;
            short col;

            for (int g = 1; g < gapSize; g++)
                for (int s = 1; s <= radius; s += g)
                {
                    int angMod = (int)masterAngle;

                    // The start angle is the truncated masterAngle, which is the caller's value
                    // plus angleOffset for each point plotted so far in this call.
                    for (int ang = angMod; ang < 360 + angMod; ang += radius + g)
                    {
                        // The colour bands are pushed out by ang % 25, which is 0 to 24 for
                        // non-negative angles, so band edges vary around the ring instead of
                        // forming true circles.
                        int modifier = ang % 25;
                        float dist;

                        if (s < ring1 + modifier)
                        {
                            col = 15;
                            dist = s;
                        }
                        else if (s < ring2 + modifier)
                        {
                            col = 5;
                            dist = s;
                        }
                        else
                        {
                            col = 1;
                            // For non-negative angles, outer-band points are pushed further out by
                            // 0, 5 and so on up to 30 depending on ang % 7, which scatters them
                            // past radius.
                            dist = s + ang % 7 * 5;
                        }

                        int x1 = (int)(Math.Sin(ang * 0.017453292519943295) * dist);
                        // y uses half the distance, giving the same flattening as the other ring
                        // methods.
                        int y1 = (int)-(Math.Cos(ang * 0.017453292519943295) * (dist * 0.5));

                        GeneralDrawUtil.DrawCharacter(col, character, x + x1, y + y1);

                        masterAngle += angleOffset;
                    }
                }
        }

        /// <summary>
        /// Shaded disc. A cell is set to 1 when its spoke angle lies strictly within 90° of
        /// angleFromLight, and to 2 otherwise. DrawCircleBuffer paints 1 in its back colour, which
        /// is colour here, and 2 in its front colour, litColour. Angles run in 2° spokes, with 0
        /// pointing up and angles growing clockwise.
        /// </summary>
        public static void DrawSphere(short litColour, short colour, int x, int y, int radius, int angleFromLight)
        {
            ClearCircleBuffer();

            for (int ang = 0; ang < 360; ang += 2)
            {
                for (float c = 1; c <= radius + 0.5; c += 0.5f)
                {
                    int x1 = (int)(Math.Sin(ang * 0.017453292519943295) * c);
                    int y1 = (int)-(Math.Cos(ang * 0.017453292519943295) * c);

                    // Reset from angleFromLight for each cell, so a wrap shift made for one spoke
                    // does not carry over to the next.
                    int angle = angleFromLight;

                    //adjust the behaviour for when the angle is greater than 360 or less than 0
                    if (ang < 90 && angle + 90 > 360)
                        angle -= 360;
                    // Without these shifts, a lit arc (angle − 90, angle + 90) that crosses 0° or
                    // 360° would miss the wrapped part. For example, with angleFromLight 350 and ang
                    // 10, angle becomes −10, giving the arc (−100, 80), which includes 10.
                    if (ang > 270 && angle - 90 < 0)
                        angle += 360;

                    // The bounds are open: with angleFromLight 90, the 1 cells lie on spokes 2° to
                    // 178°, and spokes 0 and 180 get 2.
                    circleBuffer[x1 + 32, y1 + 32] = (byte)(ang > (angle - 90) && ang < (angle + 90) ? 1 : 2);
                }
            }
            DrawCircleBuffer(litColour, colour, x, y);
        }

        /// <summary>
        /// Same shading as DrawSphere, but each upper-half cell (y1 &lt; 0) is also copied to row
        /// 32 + y1 × 1.5 and the row below it. This stretches the top by half again, so the shape
        /// is taller above the centre than below. The stretched rows stay in range only while y1 ×
        /// 1.5 ≥ −32, which holds for radius up to 21.
        /// </summary>
        public static void DrawEgg(short litColour, short colour, int x, int y, int radius, int angleFromLight)
        {
            ClearCircleBuffer();

            for (int ang = 0; ang < 360; ang += 2)
            {
                for (float c = 1; c <= radius + 0.5; c += 0.5f)
                {
                    int x1 = (int)(Math.Sin(ang * 0.017453292519943295) * c);
                    int y1 = (int)-(Math.Cos(ang * 0.017453292519943295) * c);

                    int angle = angleFromLight;

                    //adjust the behaviour for when the angle is greater than 360 or less than 0
                    if (ang < 90 && angle + 90 > 360)
                        angle -= 360;
                    if (ang > 270 && angle - 90 < 0)
                        angle += 360;

                    circleBuffer[x1 + 32, y1 + 32] = (byte)(ang > (angle - 90) && ang < (angle + 90) ? 1 : 2);

                    if (y1 < 0)
                    {
                        // Example: y1 = −10 also fills rows 17 and 18, and y1 = −21 gives (int)0.5
                        // = 0 and row 1. Writing the extra row below fills the gaps left by rows
                        // that land 1.5 apart: y1 = −1, −2 and −3 cover rows 27 to 31 between
                        // them.
                        circleBuffer[x1 + 32, (int)(32+y1*1.5)] = (byte)(ang > (angle - 90) && ang < (angle + 90) ? 1 : 2);
                        circleBuffer[x1 + 32, (int)(32 + y1 * 1.5)+1] = (byte)(ang > (angle - 90) && ang < (angle + 90) ? 1 : 2);
                    }
                }
            }
            DrawCircleBuffer(litColour, colour, x, y);
        }

        /// <summary>
        /// Draws the disc as rings of '≡' straight to the screen. Ring c, from 1 to radius, gets
        /// points at 3° steps, rotated by masterAngleOffset, with y halved. Each ring's start angle
        /// is the previous one less angleOffset, so a step that is not a multiple of 3 slides the
        /// sample points round from ring to ring. Rings below radius / 2 use secondaryColour and
        /// the rest use primaryColour.
        /// </summary>
        public static void DrawGasGiant(short primaryColour, short secondaryColour, int x, int y, int radius, float angleOffset, int masterAngleOffset)
        {
            // The first ring starts at 360°; with angleOffset 1, the second starts at 359°, the
            // third at 358°, and so on.
            float masterAngle = 360;
            int innerRadius = radius / 2;

            for (int c = 1; c <= radius; c ++)
            {
                for (int ang = (int)masterAngle; ang < 360 + masterAngle; ang += 3)
                {
                    int x1 = (int)(Math.Sin((masterAngleOffset + ang) * 0.017453292519943295) * c);
                    int y1 = (int)-(Math.Cos((masterAngleOffset + ang) * 0.017453292519943295) * c * 0.5);

                    GeneralDrawUtil.DrawCharacter(c < innerRadius ? secondaryColour : primaryColour, '≡', x + x1, y + y1);
                }

                masterAngle -= angleOffset;
            }
            // Drawn after the rings, so the centre cell is secondaryColour even for radius 1,
            // where radius / 2 is 0 and the ring itself uses primaryColour.
            GeneralDrawUtil.DrawCharacter(secondaryColour, '≡', x,y);
        }

        /// <summary>
        /// Draws one map cell for a tile code. Most codes take their background from
        /// GameState.litGroundColour or darkGroundColour according to lit, and many also switch the
        /// foreground between two colours on lit. Codes without a case draw nothing and leave the
        /// cell as it was.
        /// </summary>
        public static void DrawTile(byte tile, int x, int y, bool lit)
        {
            switch (tile)
            {
                case 1:
                    GeneralDrawUtil.DrawCharacter(11, lit ? GameState.litGroundColour : GameState.darkGroundColour, '≈', x, y);
                    break;
                case 2:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'α', x, y);
                    break;
                case 3:
                    GeneralDrawUtil.DrawCharacter(13, lit ? GameState.litGroundColour : GameState.darkGroundColour, '■', x, y);
                    break;
                case 4:
                    GeneralDrawUtil.DrawCharacter(2, lit ? GameState.litGroundColour : GameState.darkGroundColour, '#', x, y);
                    break;
                case 5:
                    GeneralDrawUtil.DrawCharacter(15, lit ? GameState.litGroundColour : GameState.darkGroundColour, '#', x, y);
                    break;
                case 6:
                    GeneralDrawUtil.DrawCharacter(0, lit ? GameState.litGroundColour : GameState.darkGroundColour, '≡', x, y);
                    break;
                case 7:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)4 : (short)12, lit ? GameState.litGroundColour : GameState.darkGroundColour, '■', x, y);
                    break;
                case 8:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)4 : (short)10, lit ? GameState.litGroundColour : GameState.darkGroundColour, '•', x, y);
                    break;
                case 9:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)11 : (short)1, lit ? GameState.litGroundColour : GameState.darkGroundColour, '■', x, y);
                    break;
                case 10:
                    GeneralDrawUtil.DrawCharacter(6, lit ? GameState.litGroundColour : GameState.darkGroundColour, '•', x, y);
                    break;
                case 11:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)5 : (short)13, lit ? GameState.litGroundColour : GameState.darkGroundColour, '░', x, y);
                    break;
                case 12:
                    GeneralDrawUtil.DrawCharacter(15, lit ? GameState.litGroundColour : GameState.darkGroundColour, '♦', x, y);
                    break;
                case 13:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)2 : (short)6, lit ? GameState.litGroundColour : GameState.darkGroundColour, '#', x, y);
                    break;
                case 14:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)8 : (short)0, lit ? GameState.litGroundColour : GameState.darkGroundColour, '•', x, y);
                    break;
                case 16:
                    // Codes 16, 35, 131 and 140 pick one of two foregrounds at random on every
                    // draw, and 142 picks a random background, so repeated draws alternate.
                    GeneralDrawUtil.DrawCharacter((random.Next(2) == 0) ? (short)15 : (short)11, 0, '█', x, y);
                    break;
                case 17:

                    // On average, one draw in three leaves the cell for code 17 undrawn.
                    if (random.Next(3) == 0)
                        break;

                    GeneralDrawUtil.DrawCharacter(10, 5, '░', x, y);
                    break;
                case 32:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)7 : (short)8, 11, '◘', x, y);
                    break;
                case 33:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '■', x, y);
                    break;
                case 34:
                    GeneralDrawUtil.DrawCharacter(13, lit ? GameState.litGroundColour : GameState.darkGroundColour, '#', x, y);
                    break;
                case 35:
                    GeneralDrawUtil.DrawCharacter(random.Next(2) == 0 ? (short)10 : (short)2, lit ? GameState.litGroundColour : GameState.darkGroundColour, '▲', x, y);
                    break;
                case 36:
                    GeneralDrawUtil.DrawCharacter(15, lit ? GameState.litGroundColour : GameState.darkGroundColour, '▬', x, y);
                    break;
                case 37:
                    GeneralDrawUtil.DrawCharacter(0, lit ? GameState.litGroundColour : GameState.darkGroundColour, '■', x, y);
                    break;
                case 38:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)4 : (short)12, lit ? GameState.litGroundColour : GameState.darkGroundColour, '▬', x, y);
                    break;
                case 39:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)4 : (short)10, lit ? GameState.litGroundColour : GameState.darkGroundColour, '▬', x, y);
                    break;
                case 40:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)11 : (short)1, lit ? GameState.litGroundColour : GameState.darkGroundColour, '▬', x, y);
                    break;
                case 41:
                    GeneralDrawUtil.DrawCharacter(6, lit ? GameState.litGroundColour : GameState.darkGroundColour, '▬', x, y);
                    break;
                case 42:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)7 : (short)8, lit ? (short)12 : (short)5, '◘', x, y);
                    break;
                case 43:
                    GeneralDrawUtil.DrawCharacter(15, lit ? GameState.litGroundColour : GameState.darkGroundColour, ':', x, y);
                    break;
                case 44:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)2 : (short)6, lit ? GameState.litGroundColour : GameState.darkGroundColour, '■', x, y);
                    break;
                case 45:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)8 : (short)0, lit ? GameState.litGroundColour : GameState.darkGroundColour, '▬', x, y);
                    break;
                case 46:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)7 : (short)8, 0, '◘', x, y);
                    break;
                case 64:
                    GeneralDrawUtil.DrawCharacter(7, 0, '░', x, y);
                    break;
                case 65:
                    GeneralDrawUtil.DrawCharacter(8, 0, '▒', x, y);
                    break;
                case 94:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)10 : (short)2, lit ? GameState.litGroundColour : GameState.darkGroundColour, '#', x, y);
                    break;
                case 95:
                        GeneralDrawUtil.DrawCharacter(lit ? (short)7 : (short)8, lit ? (short)8 : (short)0, '▓', x, y);
                        break;
                case 96:
                    GeneralDrawUtil.DrawCharacter(10, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'α', x, y);
                    break;
                case 97:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '☺', x, y);
                    break;
                case 98:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)7 : (short)8, lit ? GameState.litGroundColour : GameState.darkGroundColour, '█', x, y);
                    break;
                case 99:
                    // Codes 99 and 100 always use the dark ground background, and lit switches the
                    // glyph between '░' and '▓' instead.
                    GeneralDrawUtil.DrawCharacter(0, GameState.darkGroundColour, lit?'░':'▓', x, y);
                    break;
                case 100:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)10 : (short)2, GameState.darkGroundColour, lit ? '░' : '▓', x, y);
                    break;
                case 101:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)10 : (short)2, GameState.darkGroundColour, '♣', x, y);
                    break;
                case 102:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)8, lit ? (short)9 : (short)1, '▒', x, y);
                    break;
                case 103:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)8 : (short)0, lit ? GameState.litGroundColour : GameState.darkGroundColour, '⌂', x, y);
                    break;
                case 104:
                    // GameState.flash switches this background between 4 and 1; codes 204 and 205
                    // likewise change their glyph with flash and tileFrame.
                    GeneralDrawUtil.DrawCharacter(lit ? (short)7 : (short)8, GameState.flash ? (short)4 : (short)1, '◘', x, y);
                    break;
                case 105:
                    GeneralDrawUtil.DrawCharacter(0, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'Æ', x, y);
                    break;
                case 106:
                    GeneralDrawUtil.DrawCharacter(1, lit ? GameState.litGroundColour : GameState.darkGroundColour, '¶', x, y);
                    break;
                case 107:
                    GeneralDrawUtil.DrawCharacter(0, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'Å', x, y);
                    break;
                case 108:
                    GeneralDrawUtil.DrawCharacter(0, lit ? GameState.litGroundColour : GameState.darkGroundColour, '∩', x, y);
                    break;
                case 109:
                    GeneralDrawUtil.DrawCharacter(11, lit ? (short)8 : (short)0, '♦', x, y);
                    break;
                case 110:
                    GeneralDrawUtil.DrawCharacter(11, 1, '≡', x, y);
                    break;
                case 111:
                    GeneralDrawUtil.DrawCharacter(0, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'Ω', x, y);
                    break;
                case 112:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)0 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '↑', x, y);
                    break;
                case 113:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)0 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '→', x, y);
                    break;
                case 114:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)0 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '↓', x, y);
                    break;
                case 115:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)0 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '←', x, y);
                    break;
                case 116:
                case 117:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)0 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '↕', x, y);
                    break;
                case 118:
                case 119:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)0 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '↔', x, y);
                    break;
                case 120:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)7, lit ? (short)10 : (short)2, '◙', x, y);
                    break;
                case 121:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)8 : (short)0, lit ? GameState.litGroundColour : GameState.darkGroundColour, '⌂', x, y);
                    break;
                case 122:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)7, lit ? (short)10 : (short)2, '∩', x, y);
                    break;
                case 123:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'ß', x, y);
                    break;
                case 124:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)8 : (short)0, lit ? GameState.litGroundColour : GameState.darkGroundColour, '8', x, y);
                    break;
                case 128:
                    GeneralDrawUtil.DrawCharacter(10, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'δ', x, y);
                    break;
                case 129:
                    GeneralDrawUtil.DrawCharacter(15, lit ? GameState.litGroundColour : GameState.darkGroundColour, '☼', x, y);
                    break;
                case 130:
                    GeneralDrawUtil.DrawCharacter(13, lit ? GameState.litGroundColour : GameState.darkGroundColour, '▄', x, y);
                    break;
                case 131:
                    GeneralDrawUtil.DrawCharacter(random.Next(2) == 0 ? (short)10 : (short)2, lit ? GameState.litGroundColour : GameState.darkGroundColour, '♠', x, y);
                    break;
                case 132:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '▒', x, y);
                    break;
                case 133:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)1 : (short)5, lit ? GameState.litGroundColour : GameState.darkGroundColour, '≡', x, y);
                    break;
                case 134:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)7 : (short)8, lit ? (short)7 : (short)8, '█', x, y);
                    break;
                case 135:
                    GeneralDrawUtil.DrawCharacter(10, lit ? GameState.litGroundColour : GameState.darkGroundColour, '*', x, y);
                    break;
                case 136:
                    GeneralDrawUtil.DrawCharacter(11, lit ? GameState.litGroundColour : GameState.darkGroundColour, '■', x, y);
                    break;
                case 137:
                    GeneralDrawUtil.DrawCharacter(6, lit ? GameState.litGroundColour : GameState.darkGroundColour, '*', x, y);
                    break;
                case 138:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)13 : (short)5, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'σ', x, y);
                    break;
                case 139:
                    // Uses the overload that takes a single colour, here the ground colour as the
                    // foreground; code 143 uses the same overload with colour 15.
                    GeneralDrawUtil.DrawCharacter(lit ? GameState.litGroundColour : GameState.darkGroundColour, '#', x, y);
                    break;
                case 140:
                    GeneralDrawUtil.DrawCharacter(random.Next(2) == 0 ? (short)10 : (short)6, 5, '░', x, y);
                    break;
                case 141:
                    GeneralDrawUtil.DrawCharacter(0, lit ? GameState.litGroundColour : GameState.darkGroundColour, '▄', x, y);
                    break;
                case 142:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)7 : (short)8, random.Next(2) == 0 ? (short)1 : (short)11, '◘', x, y);
                    break;
                case 143:
                    GeneralDrawUtil.DrawCharacter(15, '#', x, y);
                    break;
                case 144:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)8 : (short)0, 8, '░', x, y);
                    break;
                case 240:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)13 : (short)5, lit ? GameState.litGroundColour : GameState.darkGroundColour, '☼', x, y);
                    break;
                case 241:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)9 : (short)1, lit ? GameState.litGroundColour : GameState.darkGroundColour, '»', x, y);
                    break;
                case 243:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)6 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '♀', x, y);
                    break;
                case 244:
                    GeneralDrawUtil.DrawCharacter(0, lit ? GameState.litGroundColour : GameState.darkGroundColour, '♦', x, y);
                    break;
                case 245:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)8 : (short)0, lit ? (short)15 : (short)7, '≡', x, y);
                    break;
                case 246:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'S', x, y);
                    break;
                case 247:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)5 : (short)1, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'ö', x, y);
                    break;
                case 248:
                    GeneralDrawUtil.DrawCharacter(4, lit ? (short)7 : (short)8, '@', x, y);
                    break;
                case 249:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'æ', x, y);
                    break;
                case 250:
                    GeneralDrawUtil.DrawCharacter(0, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'τ', x, y);
                    break;
                case 251:
                    GeneralDrawUtil.DrawCharacter(6, lit ? GameState.litGroundColour : GameState.darkGroundColour, 'ä', x, y);
                    break;

                case 252:

                    GeneralDrawUtil.DrawCharacter(lit ? (short)15 : (short)7, lit ? GameState.litGroundColour : GameState.darkGroundColour, '≈', x, y);
                    break; 
                case 204:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)10 : (short)2, lit ? GameState.litGroundColour : GameState.darkGroundColour, GameState.flash? 'X' : '┼', x, y);
                    break;
                case 205:
                    GeneralDrawUtil.DrawCharacter(lit ? (short)4 : (short)12, lit ? GameState.litGroundColour : GameState.darkGroundColour, GameState.tileFrame == 0 ? '╬' : '┼', x, y);
                    break;

            }
        }

        /// <summary>
        /// Draws a joining piece whose glyph depends on which of the four neighbours n, e, s and w
        /// it connects to. Its style depends on the tile code and, for some codes, on map position
        /// and animation state. Codes without a case, including 184, draw the single-line piece.
        /// </summary>
        public static void DrawConnector(byte tile, int x, int y, int mapX, int mapY, bool lit, bool n, bool e, bool s, bool w)
        {
            switch (tile)
            {
                case 184:
                default:
                    // character is declared in this section, but C# scopes it to the whole switch,
                    // so later sections reuse it, and each one assigns it before use.
                    char character = '┼';

                    // The checks run in order, with later ones overwriting earlier ones: four
                    // neighbours give '┼', three give a tee, and two adjacent neighbours give a
                    // corner. The mix of & and && gives the same results here, because every
                    // operand is a plain bool.
                    if ( n &  e &  s &  w) character = '┼';
                    if (!n &  e &  s &  w) character = '┬';
                    if ( n && !e &  s &  w) character = '┤';
                    if ( n &  e && !s &  w) character = '┴';
                    if ( n &  e &  s && !w) character = '├';
                    if (!n && !e &  s &  w) character = '┐';
                    if (!n &  e &  s && !w) character = '┌';
                    if ( n && !e && !s &  w) character = '┘';
                    if ( n &  e && !s && !w) character = '└';
                    // Applied last. No north and no south gives '─', which covers east only, west
                    // only, east-west and no neighbours at all. Otherwise, no east and no west
                    // gives '│', which covers north only, south only and north-south.
                    if (!n && !s) character = '─';
                    else if (!e && !w) character = '│';

                    // Drawn in colour 7 on 8 when lit, and 8 on 0 when not.
                    GeneralDrawUtil.DrawCharacter(lit ? (short)7 : (short)8, lit ? (short)8 : (short)0, character, x, y);
                    break;
                case 185:
                case 186:
                case 187:
                case 188:
                case 189:
                case 190:
                case 191:

                    // Map position modulo 3 selects an animated diagonal. The three tests below
                    // reduce to (modX + modY) % 3 == tileFrame. Example: mapX 4 and mapY 5 give 1
                    // + 2 = 3, so that cell is on the diagonal for frame 0. A tileFrame outside
                    // 0–2, or a negative map coordinate (C# % keeps the sign), matches none of
                    // them.
                    int modX = mapX % 3;
                    int modY = mapY % 3;

                    if ((GameState.tileFrame == 0 && ((modX == 0 && modY == 0) ||(modX == 2 && modY == 1) ||( modX == 1 && modY == 2))) ||
                        (GameState.tileFrame == 1 && ((modX == 2 && modY == 2) ||(modX == 1 && modY == 0) ||( modX == 0 && modY == 1))) ||
                        (GameState.tileFrame == 2 && ((modX == 0 && modY == 2) || (modX == 1 && modY == 1) || (modX == 2 && modY == 0))))
                    {
                        // On the active diagonal the piece takes the double-line glyph, chosen by
                        // the same neighbour rules. It is drawn in 0 on 8 when lit and 7 on 0
                        // otherwise, then the method returns, which skips the single-line draw
                        // below.
                        character = '╬';

                        if (n & e & s & w) character = '╬';
                        if (!n & e & s & w) character = '╦';
                        if (n && !e & s & w) character = '╣';
                        if (n & e && !s & w) character = '╩';
                        if (n & e & s && !w) character = '╠';
                        if (!n && !e & s & w) character = '╗';
                        if (!n & e & s && !w) character = '╔';
                        if (n && !e && !s & w) character = '╝';
                        if (n & e && !s && !w) character = '╚';
                        if (!n && !s) character = '═';
                        else if (!e && !w) character = '║';

                        GeneralDrawUtil.DrawCharacter(lit ? (short)0 : (short)7, lit ? (short)8 : (short)0, character, x, y);
                        return;
                    }

                    // Off the diagonal, the piece is a single-line glyph in colour 1, on 8 when
                    // lit and on 0 otherwise.
                    character = '┼';

                    if (n & e & s & w) character = '┼';
                    if (!n & e & s & w) character = '┬';
                    if (n && !e & s & w) character = '┤';
                    if (n & e && !s & w) character = '┴';
                    if (n & e & s && !w) character = '├';
                    if (!n && !e & s & w) character = '┐';
                    if (!n & e & s && !w) character = '┌';
                    if (n && !e && !s & w) character = '┘';
                    if (n & e && !s && !w) character = '└';
                    if (!n && !s) character = '─';
                    else if (!e && !w) character = '│';

                    GeneralDrawUtil.DrawCharacter(1, lit ? (short)8 : (short)0, character, x, y);
                    break;
                case 192:

                    // Code 192 draws the double-line glyph on the ground colour and is never
                    // animated.
                    character = '╬';

                    if (n & e & s & w) character = '╬';
                    if (!n & e & s & w) character = '╦';
                    if (n && !e & s & w) character = '╣';
                    if (n & e && !s & w) character = '╩';
                    if (n & e & s && !w) character = '╠';
                    if (!n && !e & s & w) character = '╗';
                    if (!n & e & s && !w) character = '╔';
                    if (n && !e && !s & w) character = '╝';
                    if (n & e && !s && !w) character = '╚';
                    if (!n && !s) character = '═';
                    else if (!e && !w) character = '║';

                    GeneralDrawUtil.DrawCharacter(lit ? (short)8 : (short)0, lit ? GameState.litGroundColour : GameState.darkGroundColour, character, x, y);
                    break;

                case 193:
                case 194:
                case 195:

                    // Codes 193–195 compute the double-line glyph first, then replace it with '☺'
                    // on the same moving diagonal as above. Both paths use the same colours.
                    character = '╬';

                    if (n & e & s & w) character = '╬';
                    if (!n & e & s & w) character = '╦';
                    if (n && !e & s & w) character = '╣';
                    if (n & e && !s & w) character = '╩';
                    if (n & e & s && !w) character = '╠';
                    if (!n && !e & s & w) character = '╗';
                    if (!n & e & s && !w) character = '╔';
                    if (n && !e && !s & w) character = '╝';
                    if (n & e && !s && !w) character = '╚';
                    if (!n && !s) character = '═';
                    else if (!e && !w) character = '║';

                     modX = mapX % 3;
                     modY = mapY % 3;

                    if ((GameState.tileFrame == 0 && ((modX == 0 && modY == 0) || (modX == 2 && modY == 1) || (modX == 1 && modY == 2))) ||
                        (GameState.tileFrame == 1 && ((modX == 2 && modY == 2) || (modX == 1 && modY == 0) || (modX == 0 && modY == 1))) ||
                        (GameState.tileFrame == 2 && ((modX == 0 && modY == 2) || (modX == 1 && modY == 1) || (modX == 2 && modY == 0))))
                    {
                        character = '☺';

                        GeneralDrawUtil.DrawCharacter(lit ? (short)8 : (short)0, lit ? GameState.litGroundColour : GameState.darkGroundColour, character, x, y);
                        break;
                    }

                    GeneralDrawUtil.DrawCharacter(lit ? (short)8 : (short)0, lit ? GameState.litGroundColour : GameState.darkGroundColour, character, x, y);
                    break;

                case 196:

                    // Code 196 draws the single-line glyph in colour 1 on the ground colour.
                    character = '┼';

                    if (n & e & s & w) character = '┼';
                    if (!n & e & s & w) character = '┬';
                    if (n && !e & s & w) character = '┤';
                    if (n & e && !s & w) character = '┴';
                    if (n & e & s && !w) character = '├';
                    if (!n && !e & s & w) character = '┐';
                    if (!n & e & s && !w) character = '┌';
                    if (n && !e && !s & w) character = '┘';
                    if (n & e && !s && !w) character = '└';
                    if (!n && !s) character = '─';
                    else if (!e && !w) character = '│';

                    GeneralDrawUtil.DrawCharacter(1, lit ? GameState.litGroundColour : GameState.darkGroundColour, character, x, y);
                    break;

                case 197:
                case 198:
                case 199:
                case 200:
                case 201:
                case 202:
                case 203:

                    character = '┼';

                    if (n & e & s & w) character = '┼';
                    if (!n & e & s & w) character = '┬';
                    if (n && !e & s & w) character = '┤';
                    if (n & e && !s & w) character = '┴';
                    if (n & e & s && !w) character = '├';
                    if (!n && !e & s & w) character = '┐';
                    if (!n & e & s && !w) character = '┌';
                    if (n && !e && !s & w) character = '┘';
                    if (n & e && !s && !w) character = '└';
                    if (!n && !s) character = '─';
                    else if (!e && !w) character = '│';

                    // Codes 197–203 colour the glyph 6 or 1 in a checkerboard set by the parity of
                    // mapX and mapY. With flash set, cells of equal parity get 6; with it clear,
                    // cells of differing parity do. Each flash toggle therefore swaps the squares.
                    if((GameState.flash && ((mapX % 2== mapY % 2))) || (!GameState.flash && ((mapX % 2 != mapY % 2))))
                        GeneralDrawUtil.DrawCharacter(6, lit ? GameState.litGroundColour : GameState.darkGroundColour, character,  x, y);
                    else

                        GeneralDrawUtil.DrawCharacter(1, lit ? GameState.litGroundColour : GameState.darkGroundColour, character, x, y);
                    break;
            }
        }



    }
}
