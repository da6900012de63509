/*
 * Builds a fixed test scene of 40 floor-level nodes and 40 faces once, when the class is first
 * used. On each call of Process it turns keyboard input into menu, draw-toggle and camera changes
 * in GameState. Nodes and faces are written into the shared GameState arrays in order, and each
 * face refers to nodes by the index at which they were added. So the order of the AddNode calls
 * fixes what every AddFace call means.
 */
using System;

namespace Startron
{
    class TestProcessing
    {
        /// <summary>
        /// Next free slot in GameState.nodes; starts at 0 and counts every AddNode call, so the
        /// nodes get indices 0 to 39.
        /// </summary>
        private static int lastNode;
        /// <summary>
        /// Next free slot in GameState.faces, counted the same way, giving faces 0 to 39.
        /// </summary>
        private static int lastFace;
        private static long lastMoveTime = 0;

        static TestProcessing()
        {
            // Nodes 0 to 7 form an octagon on the plane y = 0: axis points at 4, and diagonal
            // points at 2.9 on both axes, about 4.1 from the origin.
            AddNode(0, 0, 4);
            AddNode(2.9, 0, 2.9);
            AddNode(4, 0, 0);
            AddNode(2.9, 0, -2.9);
            AddNode(0, 0, -4);
            AddNode(-2.9, 0, -2.9);
            AddNode(-4, 0, 0);
            AddNode(-2.9, 0, 2.9);

            // Eight faces join neighbouring octagon nodes with texture 0, going round from node 0
            // through 7 and back to 0.
            AddFace(0, 7, 0);
            AddFace(7, 6, 0);
            AddFace(6, 5, 0);
            AddFace(5, 4, 0);
            AddFace(4, 3, 0);
            AddFace(3, 2, 0);
            AddFace(2, 1, 0);
            AddFace(1, 0, 0);

            // Nodes 8 to 23 form a 16-point ring at roughly 6 from the origin.
            AddNode(1, 0, 6);
            AddNode(3, 0, 5);
            AddNode(5, 0, 3);
            AddNode(6, 0, 1);
            AddNode(6, 0, -1);
            AddNode(5, 0, -3);
            AddNode(3, 0, -5);
            AddNode(1, 0, -6);
            AddNode(-1, 0, -6);
            AddNode(-3, 0, -5);
            AddNode(-5, 0, -3);
            AddNode(-6, 0, -1);
            AddNode(-6, 0, 1);
            AddNode(-5, 0, 3);
            AddNode(-3, 0, 5);
            AddNode(-1, 0, 6);

            // Neighbouring ring nodes are joined with textures 2 and 1 in turn, and the last face
            // joins node 23 back to node 8 to close the ring.
            AddFace(8, 9, 2);
            AddFace(9, 10, 1);
            AddFace(10, 11, 2);
            AddFace(11, 12, 1);
            AddFace(12, 13, 2);
            AddFace(13, 14, 1);
            AddFace(14, 15, 2);
            AddFace(15, 16, 1);
            AddFace(16, 17, 2);
            AddFace(17, 18, 1);
            AddFace(18, 19, 2);
            AddFace(19, 20, 1);
            AddFace(20, 21, 2);
            AddFace(21, 22, 1);
            AddFace(22, 23, 2);
            AddFace(23, 8, 1);

            // Nodes 24 to 39 lie at roughly 8 from the origin, each in line with the ring node 16
            // indices before it.
            AddNode(1, 0, 8);
            AddNode(5, 0, 7);
            AddNode(7, 0, 5);
            AddNode(8, 0, 1);
            AddNode(8, 0, -1);
            AddNode(7, 0, -5);
            AddNode(5, 0, -7);
            AddNode(1, 0, -8);
            AddNode(-1, 0, -8);
            AddNode(-5, 0, -7);
            AddNode(-7, 0, -5);
            AddNode(-8, 0, -1);
            AddNode(-8, 0, 1);
            AddNode(-7, 0, 5);
            AddNode(-5, 0, 7);
            AddNode(-1, 0, 8);

            // Each face joins an outer node to its matching ring node (24 to 8, 25 to 9, and so
            // on) with texture 3.
            AddFace(24, 8, 3);
            AddFace(25, 9, 3);
            AddFace(26, 10, 3);
            AddFace(27, 11, 3);
            AddFace(28, 12, 3);
            AddFace(29, 13, 3);
            AddFace(30, 14, 3);
            AddFace(31, 15, 3);
            AddFace(32, 16, 3);
            AddFace(33, 17, 3);
            AddFace(34, 18, 3);
            AddFace(35, 19, 3);
            AddFace(36, 20, 3);
            AddFace(37, 21, 3);
            AddFace(38, 22, 3);
            AddFace(39, 23, 3);
        }

        private static void AddNode(double x, double y, double z)
        {
            // Every coordinate is multiplied by 4, so AddNode(2.9, 0, 2.9) stores (11.6, 0, 11.6).
            // The target slot must exist in GameState.nodes or the array access throws.
            GameState.nodes[lastNode] = new Node3D(x * 4.0, y * 4.0, z * 4.0);
            lastNode += 1;
        }

        private static void AddFace(int nodeA, int nodeB, int textureId)
        {
            GameState.faces[lastFace] = new Face3D(nodeA, nodeB, textureId);
            lastFace += 1;
        }

        public static void Process(Input input)
        {
            // The Q, N, L and F keys are acted on only while GameState.keyLock is false. Each of
            // N, L and F flips its draw flag once for every call in which it is seen pressed.
            if (!GameState.keyLock)
            {
                if (input.qKey)
                {
                    GameState.mode = MenuState.MENU;
                }
                if (input.nKey)
                {
                    GameState.drawNodes = !(GameState.drawNodes);
                }
                if (input.lKey)
                {
                    GameState.drawLines = !(GameState.drawLines);
                }
                if (input.fKey)
                {
                    GameState.drawFaces = !(GameState.drawFaces);
                }
            }
            // Arrow keys are read whatever keyLock holds, turning the camera angle by 0.5 degrees
            // per call.
            if (input.upKey)
            {
                GameState.camAY += 0.5;
            }
            if (input.downKey)
            {
                GameState.camAY -= 0.5;
            }
            // Places the camera on a circle of radius 23 around the origin, at camAY minus 38
            // degrees: camAY 38 gives (-23, 0) and camAY 128 gives (0, 23).
            GameState.camX = (23 * -(Math.Cos((GameState.camAY - 38) * (Math.PI / 180))));
            GameState.camZ = (23 * (Math.Sin((GameState.camAY - 38) * (Math.PI / 180))));
        }
    }
}
