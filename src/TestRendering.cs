/*
 * Draws one frame of the 3D test view in three layers: star backdrop, projected scene, then text
 * overlay, each painted over the one before. The scene pass works out every node's view angle,
 * screen column and on-screen height from the camera values in GameState. It then uses those
 * values to hand visible faces to TextureDrawUtil's depth buffer and outline drawing, so the node
 * loop must run before the face loop in each frame.
 */
using System;

namespace Startron
{
    class TestRendering
    {
        /// <summary>
        /// Star field twice the screen width wide, generated once when the class is first used; a
        /// nonzero cell marks a star, and its value picks the colour.
        /// </summary>
        static readonly byte[,] stars = InitialisationUtil.GenerateStarField(GameState.screenWidth * 2, GameState.screenHeight);

        public static void Draw()
        {
            // Integer division happens first: a screen height of 60 gives 3 * 15 = 45.
            GameState.maxWallHeight = 3 * (GameState.screenHeight / 4);

            DrawBackdrop();
            Draw3D();
            Draw2D();
        }

        public static void DrawBackdrop()
        {
            for (short x = 0; x < GameState.screenWidth * 2; x++)
            {
                for (short y = 0; y < GameState.screenHeight; y++)
                {
                    if (stars[x, y] > 0)
                    {
                        // Shifts each star left by three columns per degree of camAY and up by
                        // camAX, so turning the camera scrolls the backdrop. The loops below wrap
                        // the result back into the field: with a width of 100 (field 200) and
                        // camAY 10, x = 5 becomes -25 and then 175.
                        int starX = x - ((int) GameState.camAY * 3);
                        int starY = y - ((int) GameState.camAX);

                        while (starX < 0)
                        {
                            starX += GameState.screenWidth * 2;
                        }
                        while (starX >= GameState.screenWidth * 2)
                        {
                            starX -= GameState.screenWidth * 2;
                        }

                        while (starY < 0)
                        {
                            starY += GameState.screenHeight;
                        }
                        while (starY >= GameState.screenHeight)
                        {
                            starY -= GameState.screenHeight;
                        }

                        // Value 1 is drawn with colour 15, value 2 with colour 7, and any other
                        // nonzero value with colour 8.
                        GeneralDrawUtil.DrawCharacter(stars[x, y] == 1 ? (short)15 : stars[x, y] == 2 ? (short)7 : (short)8, 0, '.', starX, starY);
                    }
                }
            }
        }

        public static void Draw3D()
        {
            // Resets the depth buffers and the pixel buffer that every drawing call below writes
            // into.
            TextureDrawUtil.ClearBuffers();

            foreach (Node3D node in GameState.nodes)
            {
                if (node != null)
                {
                    // Angle from the camera's heading to the node in degrees: atan2 of the x and z
                    // offsets gives the bearing, and adding camAY turns it into a view angle.
                    node.angleToNode = ProgramUtil.WrapValue(GameState.camAY + Math.Atan2(GameState.camX - node.x, node.z - GameState.camZ) * (180.0 / Math.PI));
                    // Screen column: the sine of the view angle, scaled by fov and
                    // horizontalScale, is measured leftward from midScreenX. So angle 0 lands on
                    // the centre column, and angle 90 lands fov * horizontalScale to its left.
                    node.drawX = (int) (GameState.midScreenX - Math.Sin(ProgramUtil.WrapValue(node.angleToNode) * (Math.PI / 180)) * GameState.fov * GameState.horizontalScale);
                    // Height shrinks by one per unit of distance from the camera: with
                    // maxWallHeight 45, a node 23 away gets 22, and anything 45 or more away is
                    // clamped to 0.
                    node.height = GameState.maxWallHeight - Math.Sqrt(((GameState.camX - node.x) * (GameState.camX - node.x)) + ((GameState.camZ - node.z) * (GameState.camZ - node.z)));
                    if (node.height < 0)
                    {
                        node.height = 0;
                    }
                    if (GameState.drawNodes)
                    {
                        // Only nodes within halfFov of straight ahead, on either side of the 0/360
                        // wrap, get a marker. The vertical line spans height times verticalScale
                        // above and below row screenHeight.
                        if ((node.angleToNode < GameState.halfFov && node.angleToNode > -GameState.halfFov) || (node.angleToNode < 360 + GameState.halfFov && node.angleToNode > 360 - GameState.halfFov))
                        {
                            TextureDrawUtil.DrawLine(15, node.drawX, (int)(GameState.screenHeight - (node.height * GameState.verticalScale)), node.drawX, (int)(GameState.screenHeight + (node.height * GameState.verticalScale)));
                        }
                    }
                }
            }

            if (GameState.drawLines || GameState.drawFaces)
            {
                foreach (Face3D face in GameState.faces)
                {
                    if (face != null)
                    {
                        Node3D nodeA = GameState.nodes[face.nodeIndexA];
                        Node3D nodeB = GameState.nodes[face.nodeIndexB];

                        // A face is used only when node A is left of node B on screen. So a face
                        // seen with its ends reversed is skipped, and the line and depth routines,
                        // which step x upward, always get an increasing range.
                        if (nodeA.drawX < nodeB.drawX)
                        {
                            double displayAngleA = nodeA.angleToNode;
                            double displayAngleB = nodeB.angleToNode;

                            // Moves one angle up by 360 when the two lie on opposite sides of the
                            // wrap, so their mean is the face's middle: A 350 and B 10 become 350
                            // and 370, mean 360.
                            if (displayAngleA < displayAngleB - 180)
                            {
                                displayAngleA += 360;
                            }
                            if (displayAngleB < displayAngleA - 180)
                            {
                                displayAngleB += 360;
                            }

                            double scanBasisAngle = ProgramUtil.WrapValue((displayAngleA + displayAngleB) / 2.0);
                            // Face visibility uses the full fov around 0 or 360, a wider window
                            // than the node marker test.
                            if ((scanBasisAngle < GameState.fov && scanBasisAngle > -GameState.fov) || (scanBasisAngle < 360 + GameState.fov && scanBasisAngle > 360 - GameState.fov))
                            {
                                if (GameState.drawFaces)
                                {
                                    // Passes the top edge of node A and the bottom edge of node B.
                                    // The alphaTextures entry picks the alpha or opaque depth
                                    // buffer, and node A's y times verticalScale becomes the
                                    // vertical shift.
                                    TextureDrawUtil.AddFaceToDepthBuffer(Resource.alphaTextures[face.textureIndex], face.textureIndex, nodeA.drawX, (int)(GameState.screenHeight - (nodeA.height * GameState.verticalScale)), nodeB.drawX, (int)(GameState.screenHeight + (nodeB.height * GameState.verticalScale)), (int)(nodeA.y * GameState.verticalScale));
                                }
                                if (GameState.drawLines)
                                {
                                    // Outline: top and bottom edges in colour 13, both diagonals
                                    // in colour 2, and the two end verticals in colour 1.
                                    TextureDrawUtil.DrawLine(13, nodeA.drawX, (int)(GameState.screenHeight - (nodeA.height * GameState.verticalScale)), nodeB.drawX, (int)(GameState.screenHeight - (nodeB.height * GameState.verticalScale)));
                                    TextureDrawUtil.DrawLine(13, nodeA.drawX, (int)(GameState.screenHeight + (nodeA.height * GameState.verticalScale)), nodeB.drawX, (int)(GameState.screenHeight + (nodeB.height * GameState.verticalScale)));
                                    TextureDrawUtil.DrawLine(2, nodeA.drawX, (int)(GameState.screenHeight - (nodeA.height * GameState.verticalScale)), nodeB.drawX, (int)(GameState.screenHeight + (nodeB.height * GameState.verticalScale)));
                                    TextureDrawUtil.DrawLine(2, nodeA.drawX, (int)(GameState.screenHeight + (nodeA.height * GameState.verticalScale)), nodeB.drawX, (int)(GameState.screenHeight - (nodeB.height * GameState.verticalScale)));
                                    TextureDrawUtil.DrawLine(1, nodeA.drawX, (int)(GameState.screenHeight - (nodeA.height * GameState.verticalScale)), nodeA.drawX, (int)(GameState.screenHeight + (nodeA.height * GameState.verticalScale)));
                                    TextureDrawUtil.DrawLine(1, nodeB.drawX, (int)(GameState.screenHeight - (nodeB.height * GameState.verticalScale)), nodeB.drawX, (int)(GameState.screenHeight + (nodeB.height * GameState.verticalScale)));
                                }
                            }
                        }
                    }
                }

                // Drawn only after every face has been entered, so each column shows the nearest
                // face found.
                TextureDrawUtil.DrawDepthBuffer();
            }

            // Flushed every frame, so node markers still appear when lines and faces are switched
            // off.
            TextureDrawUtil.DrawScreenBuffer();
        }

        public static void Draw2D()
        {
            // Title centred at midScreenX on the top row.
            GeneralDrawUtil.DrawCentreText("3D test", GameState.midScreenX, 0);

            if (GameState.message != null)
            {
                GeneralDrawUtil.DrawButton(GameState.message, 9, 1, 5, 4);
            }

            if (GameState.warning != null)
            {
                // The warning uses colour 4 instead of 9 and the same other arguments, and it is
                // drawn after the message, so when both are set the warning is the later draw.
                GeneralDrawUtil.DrawButton(GameState.warning, 4, 1, 5, 4);
            }
        }
    }
}
