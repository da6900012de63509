/*
 * Runs one frame inside a star system. Keys cycle and choose a target body, leave for the cosmos
 * map, interact with the chosen body by its type, loot type 5 bodies and aim a wormhole jump.
 * Timed blocks do the rest: every 30 ms the ship steps toward its body, bodies move, dust is
 * emitted and a pending jump is animated. Every second, orbit angles advance; every 50 ms, the
 * cosmos clock ticks as on the map; every 10 ms, engine and dust particles move. Both particle
 * kinds live in GameState arrays used as rings whose index wraps at 64.
 */
using System;

namespace Startron
{
    class SystemProcessing
    {
        private const double DEGREES_TO_RADIANS = Math.PI / 180;

        /// <summary>
        /// Number of 30 ms movement updates to skip while damage 2 is present. It is reset to 3
        /// after each step, so a damaged ship steps once every four updates, which is 120 ms per
        /// unit.
        /// </summary>
        private static int moveTicks = 0;
        private static long lastMovementUpdate = 0;
        /// <summary>
        /// Timestamps of each timed block's last run; a block runs once at least its interval has
        /// passed since then.
        /// </summary>
        private static long lastSystemUpdate = 0;
        private static long lastCosmosUpdate = 0;
        private static long lastParticlesUpdate = 0;

        private static readonly Random random;

        static SystemProcessing ()
        {
            random = new Random();
        }

        public static void Process (Input input)
        {
            // Fetched once and used by every block below. Only a completed wormhole jump replaces
            // it, so the blocks after that jump already work on the new system.
            System sys = GameUtil.GetCurrentSystem();
            if ((GameState.perspective == 0) && !GameState.captainsLogOpen)
            {
                // Target cycling wraps around the entity array and also starts from -1. With 3
                // entities, Up from -1 or 0 gives 2, and Down from -1 or 2 gives 0.
                if (input.upKey)
                {
                    if (GameState.targetEntity > 0)
                    {
                        GameState.targetEntity--;
                    }
                    else
                    {
                        GameState.targetEntity = sys.entities.Length - 1;
                    }
                }
                else if (input.downKey)
                {
                    if (GameState.targetEntity < (sys.entities.Length - 1))
                    {
                        GameState.targetEntity++;
                    }
                    else
                    {
                        GameState.targetEntity = 0;
                    }
                }
            }

            if ((GameState.perspective == 0) && !GameState.keyLock)
            {
                if (input.fKey)
                {
                    // Cycles the system's flag through 0 to 7, as on the cosmos map.
                    sys.flag++;
                    if (sys.flag > 7)
                    {
                        sys.flag = 0;
                    }
                }
                else if (input.gKey || input.spaceKey)
                {
                    // The ship then flies toward this entity in the movement update. A new target
                    // is not yet near, whatever body the ship was at.
                    if (GameState.inEntity != GameState.targetEntity) GameState.bodyAvailable = false;
                    GameState.inEntity = GameState.targetEntity;
                }
                else if (input.oKey)
                {
                    // Leaving the system expires all particles, and location 0 returns to the
                    // cosmos map. The ship is placed on the system's own cosmos coordinates, so
                    // the map's movement update finds it already arrived.
                    ClearParticles();
                    GameState.location = 0;
                    SpaceDrawUtil.ClearCircleBuffer();
                    GameState.targetEntity = -1;
                    GameState.inEntity = -1;
                    GameState.cosmosPosX = sys.x;
                    GameState.cosmosPosY = sys.y;
                    foreach (DustParticle particle in GameState.dustParticles)
                    {
                        if (particle != null)
                        {
                            particle.ticks = 0;
                        }
                    }
                }
                else if (input.iKey && GameState.bodyAvailable)
                {
                    // Interaction needs the chosen body within reach. Types 6, 8 and 9 switch to
                    // the bridge view, type 5 only sends static, and any other type starts
                    // orbiting.
                    Entity ent = GameUtil.GetCurrentEntity(sys);
                    switch (ent.type)
                    {
                        case 6:
                            GameState.perspective = GameState.BRIDGE;
                            // Type 6 greets by name when the last transmission came from elsewhere
                            // or there is none. If the last one came from this same body, the clue
                            // is sent unless it was already the last message, so repeated contact
                            // does not resend it.
                            if ((GameState.GetLastTransmission() != null) && (GameState.GetLastTransmission().systemIndex == GameState.inSystem) && (GameState.GetLastTransmission().entityIndex == GameState.inEntity))
                            {
                                if (!(GameState.GetLastTransmission().text.Equals(GameState.text.GetText("pirateClue"))))
                                {
                                    GameUtil.SendTransmission(8, GameState.inSystem, GameState.inEntity, GameState.text.GetText("pirateClue"));
                                }
                            }
                            else
                            {
                                GameUtil.SendTransmission(8, GameState.inSystem, GameState.inEntity, GameState.text.GetText("pirate1") + ent.name + GameState.text.GetText("pirate2"));
                            }
                            break;
                        case 5:
                            // Static is sent only when an earlier transmission exists and came
                            // from a different body; with no transmission at all, nothing is sent.
                            // Types 8 and 9 below do the same.
                            if ((GameState.GetLastTransmission() != null) && ((GameState.GetLastTransmission().systemIndex != GameState.inSystem) || (GameState.GetLastTransmission().entityIndex != GameState.inEntity)))
                            {
                                GameUtil.SendTransmission(24, GameState.inSystem, GameState.inEntity, GameState.text.GetText("static"));
                            }
                            break;
                        default:
                            ClearParticles();
                            GameState.location = GameState.ORBITING;
                            // The body-view position is reset only when orbiting a different body
                            // than last time, so returning to the same one keeps it.
                            if ((GameState.inSystem != GameState.lastSystem) || (GameState.inEntity != GameState.lastEntity))
                            {
                                GameState.bodyPosX = GameState.bodyPosY = 0;
                            }
                            GameState.lastSystem = GameState.inSystem;
                            GameState.lastEntity = GameState.inEntity;
                            // Time away in cosmos clock steps, scaled down by 10, feeds
                            // InventoryUtil.ApplyRates. For example, cosmosClock 150 with
                            // absentTime 100 gives 50 / 10 = 5.
                            float factor = (GameState.cosmosClock - ent.absentTime) / 10;
                            InventoryUtil.ApplyRates(ent, factor);
                            break;
                        case 8:
                            GameState.perspective = GameState.BRIDGE;
                            if ((GameState.GetLastTransmission() != null) && ((GameState.GetLastTransmission().systemIndex != GameState.inSystem) || (GameState.GetLastTransmission().entityIndex != GameState.inEntity)))
                            {
                                GameUtil.SendTransmission(24, GameState.inSystem, GameState.inEntity, GameState.text.GetText("static"));
                            }
                            break;
                        case 9:
                            GameState.perspective = GameState.BRIDGE;
                            if ((GameState.GetLastTransmission() != null) && ((GameState.GetLastTransmission().systemIndex != GameState.inSystem) || (GameState.GetLastTransmission().entityIndex != GameState.inEntity)))
                            {
                                GameUtil.SendTransmission(24, GameState.inSystem, GameState.inEntity, GameState.text.GetText("static"));
                            }
                            break;
                    }
                }

                // This is not chained to the key branch above, so at the targeted body one G press
                // both selects it and loots; a new target is flown to first. It requires addon 1
                // and a type 5 body.
                if (input.gKey && GameState.bodyAvailable && AttributeUtil.Contains(GameState.addons, 1))
                {
                    Entity ent = GameUtil.GetCurrentEntity(sys);
                    if (ent != null && ent.type == 5)
                    {
                        // Looting removes the body by nulling its array slot; the loops in this
                        // file check for null and skip the empty slot.
                        sys.entities[GameState.inEntity] = null;

                        // A 1 in 10 chance yields collectible 242, but only if it is not owned
                        // yet; otherwise the loot is four table rolls.
                        if ((!AttributeUtil.Contains(GameState.collectibles, 242)) && (random.Next(10) == 0))
                        {
                            AttributeUtil.Add(GameState.collectibles, 242);
                            GameUtil.SetMessage(GameState.text.GetText("collectedCollectible") + GameState.text.GetTileName(242));
                        }
                        else
                        {
                            // With rising thresholds, each roll of 0 to 99 matches at most one
                            // row, and a roll at or above the last threshold gives nothing. So the
                            // four rolls grant between zero and four items.
                            for (int a = 0; a < 4; a++)
                            {
                                int probability = random.Next(100);
                                byte cmpProbability = 0;
                                // Column 2 holds rising thresholds. A roll from the previous row's
                                // threshold up to below this row's gives the item in column 0.
                                // Random.Next(1, max) excludes max, so a column 1 value of 5 gives
                                // 1 to 4.
                                for (int b = 0; b < Constant.MATERIAL_LOOT_TABLE.GetLength(0); b++)
                                {
                                    if ((probability >= cmpProbability) && (probability < Constant.MATERIAL_LOOT_TABLE[b, 2]))
                                    {
                                        InventoryUtil.Give(GameState.inventory, Constant.MATERIAL_LOOT_TABLE[b, 0], random.Next(1, Constant.MATERIAL_LOOT_TABLE[b, 1]));
                                    }
                                    cmpProbability = Constant.MATERIAL_LOOT_TABLE[b, 2];
                                }
                            }
                            GameUtil.SetMessage(GameState.text.GetText("receivedLoot"));
                        }
                    }
                }
                else if (input.hKey && (sys.type == 10) && AttributeUtil.Contains(GameState.addons, 2))
                {
                    // Finds the next type 10 system after this one, wrapping to the start. With
                    // type 10 systems at 3 and 7, inSystem 7 and 10 systems, indices 8 and 9 are
                    // checked and then 0 to 6, giving 3. A found target starts the jump animation
                    // in the movement update. If none is found, a failure message is shown and
                    // wormHoleTargetSystem is left as it was.
                    int lastSystem = GameState.inSystem;
                    bool wormTargettedFound = false;
                    for (int a = GameState.inSystem + 1; a < GameState.systemCount; a++)
                    {
                        if (GameState.systems[a].type == 10)
                        {
                            GameState.wormHoleTargetSystem = a;
                            wormTargettedFound = true;
                            break;
                        }
                    }
                    if (!wormTargettedFound)
                    {
                        for (int a = 0; a < GameState.inSystem; a++)
                        {
                            if (GameState.systems[a].type == 10)
                            {
                                GameState.wormHoleTargetSystem = a;
                                wormTargettedFound = true;
                                break;
                            }
                        }
                    }
                    if ((GameState.wormHoleTargetSystem == lastSystem) || !wormTargettedFound)
                    {
                        GameUtil.SetMessage(GameState.text.GetText("wormHoledFail"));
                    }
                }
            }

            long millis = ProgramUtil.GetMillis();
            // Movement update, every 30 ms.
            if (millis >= lastMovementUpdate + 30)
            {
                if (sys.entities.Length > 0)
                {
                    Entity ent = GameUtil.GetCurrentEntity(sys);
                    // With no current body (GameUtil.GetCurrentEntity gives null), the ship stays
                    // put and nothing is in reach.
                    if (ent == null)
                    {
                        GameState.bodyAvailable = false;
                    }
                    else
                    {
                        if (moveTicks <= 0)
                        {
                            // Each axis moves one unit toward a box of half-width GetOrbitSize
                            // around the body, so the ship can move diagonally and stops at the
                            // box edge. From (0, 0) to a type 2 body at (20, 5), X climbs to 20 -
                            // 7 = 13, while Y, already inside -2 to 12, stays at 0.
                            if (GameState.systemPosX < (ent.x - GetOrbitSize(ent.type)))
                            {
                                GameState.systemPosX++;
                            }
                            else if (GameState.systemPosX > (ent.x + GetOrbitSize(ent.type)))
                            {
                                GameState.systemPosX--;
                            }

                            if (GameState.systemPosY < (ent.y - GetOrbitSize(ent.type)))
                            {
                                GameState.systemPosY++;
                            }
                            else if (GameState.systemPosY > (ent.y + GetOrbitSize(ent.type)))
                            {
                                GameState.systemPosY--;
                            }
                            // The heading is the ProgramUtil.ATanFull value for the offset between
                            // ship and body, rounded to the nearest 30-wide sector. For example,
                            // 100 gives (100 + 15) / 30 = 3.
                            int angle = (int)ProgramUtil.ATanFull(GameState.systemPosX - ent.x, ent.y - GameState.systemPosY);
                            GameState.shipDirection = (byte)((angle + 15) / 30);

                            if (AttributeUtil.Contains(GameState.damages, 2))
                            {
                                moveTicks = 3;
                            }
                        }
                        else
                        {
                            moveTicks--;
                        }

                        // Reach is a box of half-width 9. No orbit size exceeds 9, so the approach
                        // always ends inside it; in the example above, (13, 0) is 7 and 5 away
                        // from (20, 5) and counts as in reach.
                        if ((GameState.systemPosX >= (ent.x - 9)) && (GameState.systemPosX <= (ent.x + 9)) && (GameState.systemPosY >= (ent.y - 9)) && (GameState.systemPosY <= (ent.y + 9)))
                        {
                            GameState.bodyAvailable = true;
                        }
                        else
                        {
                            GameState.bodyAvailable = false;
                        }
                    }

                    // pos mirrors the index of entity, so a roaming body never picks its own slot
                    // as target.
                    int pos = 0;
                    foreach (Entity entity in sys.entities)
                    {
                        if (entity != null)
                        {
                            if (entity.type == 6)
                            {
                                // Type 6 bodies roam. With no target, they pick a random slot
                                // other than their own with a 1 in 200 chance per update; a null
                                // slot leaves them untargeted for another try. They then step
                                // toward the target's orbit box like the ship, and once within 9
                                // on both axes they retarget with the same 1 in 200 chance.
                                if (entity.target == null)
                                {
                                    if (random.Next(200) == 0)
                                    {
                                        int target = random.Next(sys.entities.Length);
                                        if (target != pos)
                                        {
                                            entity.target = sys.entities[target];
                                        }
                                    }
                                }
                                else
                                {
                                    if (entity.x < (entity.target.x - GetOrbitSize(entity.target.type)))
                                    {
                                        entity.x++;
                                    }
                                    else if (entity.x > (entity.target.x + GetOrbitSize(entity.target.type)))
                                    {
                                        entity.x--;
                                    }

                                    if (entity.y < (entity.target.y - GetOrbitSize(entity.target.type)))
                                    {
                                        entity.y++;
                                    }
                                    else if (entity.y > (entity.target.y + GetOrbitSize(entity.target.type)))
                                    {
                                        entity.y--;
                                    }

                                    if ((entity.x >= (entity.target.x - 9)) && (entity.x <= (entity.target.x + 9)) && (entity.y >= (entity.target.y - 9)) && (entity.y <= (entity.target.y + 9)) && (random.Next(200) == 0))
                                    {
                                        int target = random.Next(sys.entities.Length);
                                        if (target != pos)
                                        {
                                            entity.target = sys.entities[target];
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Other bodies sit on an ellipse half as tall as it is wide,
                                // placed by angle and distance. Angle 0 with distance 40 gives (0,
                                // -20), and angle 90 gives (40, 0).
                                entity.x = (int)(Math.Sin(entity.angle * DEGREES_TO_RADIANS) * entity.distance);
                                entity.y = (int)(-Math.Cos(entity.angle * DEGREES_TO_RADIANS) * 0.5 * entity.distance);
                            }
                        }
                        // pos advances for null slots too, so it stays aligned with the array
                        // index.
                        pos++;
                    }
                }
                else
                {
                    GameState.bodyAvailable = false;
                }

                // Type 9 systems emit one dust particle every update from a 30 by 15 ellipse. It
                // moves at about 1.5, roughly at right angles to its start angle (80 to 99 degrees
                // off), and the vx and vy offsets are drawn separately. Every dust particle lives
                // 500 particle ticks, about 5 s at 10 ms, in colour 7 or 8.
                if (sys.type == 9)
                {
                    int angle = random.Next(360);
                    EmitDustParticle((int)(Math.Sin(angle * DEGREES_TO_RADIANS) * 30), (int)(Math.Cos(angle * DEGREES_TO_RADIANS) * 15), (float)(Math.Sin((angle + 80 + random.Next(20)) * DEGREES_TO_RADIANS) * 1.5), (float)(Math.Cos((angle + 80 + random.Next(20)) * DEGREES_TO_RADIANS) * 1.5), 500, random.Next(2) == 0 ? (short)7 : (short)8);
                }
                else if (sys.type == 10)
                {
                    // Type 10 systems emit the same pattern at speed 0.2, with a 1 in 20 chance
                    // per update.
                    if (random.Next(20) == 0)
                    {
                        int angle = random.Next(360);
                        EmitDustParticle((int)(Math.Sin(angle * DEGREES_TO_RADIANS) * 30), (int)(Math.Cos(angle * DEGREES_TO_RADIANS) * 15), (float)(Math.Sin((angle + 80 + random.Next(20)) * DEGREES_TO_RADIANS) * 0.2f), (float)(Math.Cos((angle + 80 + random.Next(20)) * DEGREES_TO_RADIANS) * 0.2f), 500, random.Next(2) == 0 ? (short)7 : (short)8);
                    }
                }
                else if (random.Next(20) == 0 && sys.entities.Length > 0)
                {
                    // In other systems, a 1 in 20 chance emits from a random body's position,
                    // drifting at 0.2 along the body's angle minus 130 to 111 degrees. Type 6 and
                    // null slots emit nothing.
                    int pos = random.Next(sys.entities.Length);
                    Entity ent = sys.entities[pos];
                    if (ent != null)
                    {
                        if (ent.type != 6)
                        {
                            EmitDustParticle(ent.x, ent.y, (float)(Math.Sin((ent.angle - 130 + random.Next(20)) * DEGREES_TO_RADIANS) * 0.2f), (float)(-Math.Cos((ent.angle - 130 + random.Next(20)) * DEGREES_TO_RADIANS) * 0.2f), 500, random.Next(2) == 0 ? (short)7 : (short)8);
                        }
                    }
                }

                // Wormhole jump: each update pulls the ship one unit per axis toward (0, 0) and
                // grows centreScale by 0.1, so from 1 it reaches 3 after about 20 updates, some
                // 0.6 s.
                if (GameState.wormHoleTargetSystem > -1)
                {
                    if (GameState.centreScale < 3)
                    {
                        if (GameState.systemPosX < 0)
                        {
                            GameState.systemPosX++;
                        }
                        if (GameState.systemPosX > 0)
                        {
                            GameState.systemPosX--;
                        }
                        if (GameState.systemPosY < 0)
                        {
                            GameState.systemPosY++;
                        }
                        if (GameState.systemPosY > 0)
                        {
                            GameState.systemPosY--;
                        }
                        GameState.centreScale += 0.1f;
                    }
                    else
                    {
                        // The jump itself clears the targets and re-reads sys, so the message and
                        // the later timed blocks in this call use the arrival system.
                        GameState.inSystem = GameState.wormHoleTargetSystem;
                        GameState.targetEntity = -1;
                        GameState.inEntity = -1;
                        sys = GameUtil.GetCurrentSystem();
                        GameUtil.SetMessage(GameState.text.GetText("wormHoled1") + sys.name + GameState.text.GetText("wormHoled2"));
                        GameState.centreScale = 1;
                        GameState.wormHoleTargetSystem = -1;
                    }
                }

                lastMovementUpdate = millis;
            }

            // Orbit update, every second: ordinary bodies advance 1 degree, so a full orbit takes
            // 360 s. Type 6 bodies instead copy their roaming x and y into distance and angle.
            if (millis >= lastSystemUpdate + 1000)
            {
                foreach (Entity entity in sys.entities)
                {
                    if (entity != null)
                    {
                        if (entity.type == 6)
                        {
                            entity.distance = entity.x;
                            entity.angle = entity.y;
                        }
                        else
                        {
                            entity.angle++;
                            if (entity.angle >= 360)
                            {
                                entity.angle -= 360;
                            }
                        }
                    }
                }

                lastSystemUpdate = millis;
            }

            // Same cosmos clock as on the map: cosmosTick reloads to 20 at 0, so the damage check
            // and the cosmosClock step come once per 20 updates, about every second.
            if (millis >= lastCosmosUpdate + 50)
            {
                if (GameState.cosmosTick == 0)
                {
                    GameState.cosmosTick = 20;
                    GameUtil.CheckForDamage();
                    GameState.cosmosClock++;
                    GameState.galaxyAngle -= 0.1f;
                    if (GameState.galaxyAngle > 360)
                    {
                        GameState.galaxyAngle -= 360;
                    }
                    if (GameState.galaxyAngle < 0)
                    {
                        GameState.galaxyAngle += 360;
                    }
                }
                GameState.cosmosTick--;

                lastCosmosUpdate = millis;
            }

            if (millis >= lastParticlesUpdate + 10)
            {
                // wormAngle grows by 4 each tick without wrapping here, while wormHoleAngle turns
                // back 0.1 degree and is wrapped into 0 to 360.
                GameState.wormAngle += 4;
                GameState.wormHoleAngle -= 0.1f;
                if (GameState.wormHoleAngle > 360)
                {
                    GameState.wormHoleAngle -= 360;
                }
                if (GameState.wormHoleAngle < 0)
                {
                    GameState.wormHoleAngle += 360;
                }

                // An engine particle is left wherever the ship moved since the last tick. It gets
                // direction 8, which the switch below does not move, and a random life of 0 to 49
                // ticks.
                if ((GameState.systemPosX != GameState.lastSystemPosX) || (GameState.systemPosY != GameState.lastSystemPosY))
                {
                    EmitParticle(8, GameState.systemPosX, GameState.systemPosY, random.Next(50), GameState.engineColour);
                }
                GameState.lastSystemPosX = GameState.systemPosX;
                GameState.lastSystemPosY = GameState.systemPosY;

                foreach (Particle particle in GameState.particles)
                {
                    if ((particle != null) && (particle.ticks > 0))
                    {
                        // Direction 0 decreases y, 1 increases x, 2 increases y and 3 decreases x;
                        // 4 to 7 step diagonally, and other values stay put. Expired particles,
                        // with ticks at 0, are skipped.
                        switch (particle.dir)
                        {
                            case 0:
                                particle.y--;
                                break;
                            case 1:
                                particle.x++;
                                break;
                            case 2:
                                particle.y++;
                                break;
                            case 3:
                                particle.x--;
                                break;
                            case 4:
                                particle.x++;
                                particle.y--;
                                break;
                            case 5:
                                particle.x--;
                                particle.y--;
                                break;
                            case 6:
                                particle.x++;
                                particle.y++;
                                break;
                            case 7:
                                particle.x--;
                                particle.y++;
                                break;
                        }
                        particle.ticks--;
                    }
                }

                foreach (DustParticle particle in GameState.dustParticles)
                {
                    if ((particle != null) && (particle.ticks > 0))
                    {
                        // Velocity is applied before the pull, so the pull computed in this tick
                        // takes effect from the next one.
                        particle.x += particle.vx;
                        particle.y += particle.vy;

                        // Type 8 systems have no pull. Elsewhere, distFactor is the range (100 for
                        // type 9, 200 otherwise) minus the distance from (0, 0), and only a
                        // positive value acts. The velocity change is distFactor squared times
                        // 0.00001 for types 9 and 10, or times 0.0000001 otherwise, along the
                        // ATanFull direction. For example, in a type 9 system at distance 60, 40 *
                        // 40 * 0.00001 = 0.016 per tick.
                        int dist = (int)MathF.Sqrt(particle.x * particle.x + particle.y * particle.y);
                        if (sys.type != 8)
                        {
                            int distFactor = ((sys.type == 9) ? 100 : 200) - dist;
                            if (distFactor > 0)
                            {
                                int angle = (int)ProgramUtil.ATanFull(particle.x, particle.y);
                                if ((sys.type == 9) || (sys.type == 10))
                                {
                                    particle.vx += (float)(Math.Sin(angle * DEGREES_TO_RADIANS) * distFactor * distFactor * 0.00001f);
                                    particle.vy += (float)(Math.Cos(angle * DEGREES_TO_RADIANS) * distFactor * distFactor * 0.00001f);
                                }
                                else
                                {
                                    particle.vx += (float)(Math.Sin(angle * DEGREES_TO_RADIANS) * distFactor * distFactor * 0.0000001f);
                                    particle.vy += (float)(Math.Cos(angle * DEGREES_TO_RADIANS) * distFactor * distFactor * 0.0000001f);
                                }
                            }
                        }

                        particle.ticks--;
                    }
                }

                lastParticlesUpdate = millis;
            }
        }

        /// <summary>
        /// Half-width of the box around a body of each type where an approaching ship or roaming
        /// body stops. Every value is at most 9, the reach window used above.
        /// </summary>
        private static int GetOrbitSize (short type)
        {
            switch (type)
            {
                case 1:
                    return 2;
                case 2:
                    return 7;
                case 3:
                    return 9;
                case 4:
                    return 9;
                case 5:
                    return 2;
                case 6:
                    return 2;
                case 7:
                    return 2;
                default:
                    return 7;
            }
        }

        /// <summary>
        /// Writes the next slot of the engine particle ring, overwriting the oldest particle
        /// whether or not it has expired. A slot's object is created once and afterwards refilled
        /// through Initialise; the index wraps at 64.
        /// </summary>
        internal static void EmitParticle (byte dir, int x, int y, int ticks, short colour)
        {
            if (GameState.particles[GameState.lastParticle] == null)
            {
                GameState.particles[GameState.lastParticle] = new Particle(dir, x, y, ticks, colour);
            }
            else
            {
                GameState.particles[GameState.lastParticle].Initialise(dir, x, y, ticks, colour);
            }
            GameState.lastParticle++;
            if (GameState.lastParticle >= 64)
            {
                GameState.lastParticle = 0;
            }
        }

        /// <summary>
        /// Same ring scheme for dust particles, with its own index lastBlackHoleParticle.
        /// </summary>
        private static void EmitDustParticle (int x, int y, float vx, float vy, int ticks, short colour)
        {
            if (GameState.dustParticles[GameState.lastBlackHoleParticle] == null)
            {
                GameState.dustParticles[GameState.lastBlackHoleParticle] = new DustParticle(x, y, vx, vy, ticks, colour);
            }
            else
            {
                GameState.dustParticles[GameState.lastBlackHoleParticle].Initialise(x, y, vx, vy, ticks, colour);
            }
            GameState.lastBlackHoleParticle++;
            if (GameState.lastBlackHoleParticle >= 64)
            {
                GameState.lastBlackHoleParticle = 0;
            }
        }

        /// <summary>
        /// Expires every particle by zeroing its ticks. The update loops skip particles with no
        /// ticks left, and the objects stay in their slots for reuse.
        /// </summary>
        private static void ClearParticles ()
        {
            foreach (Particle particle in GameState.particles)
            {
                if (particle != null)
                {
                    particle.ticks = 0;
                }
            }
            foreach (DustParticle particle in GameState.dustParticles)
            {
                if (particle != null)
                {
                    particle.ticks = 0;
                }
            }
        }
    }
}
