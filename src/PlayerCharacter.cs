/*
 * Simulates and draws the player: a playerwidth by playerheight box centred on pos, moved by
 * position-based Verlet integration in which velocity is pos minus prevpos. Each tick updatePlayer
 * applies the input flags leftRightCommand and jumpPressed, runs Verlet, clamps to the level
 * through SatisfyConstraints, and pushes the box out of every block, mountain and waterspout quad
 * with detectAndRelax. It then reports droplet hits, note pickups and door contact as flags on
 * GameState. detectAndRelax sets onSurface and surfaceNormal, which the next updatePlayer reads to
 * allow a jump and to walk along the slope, while animleft and animright advance animstate for the
 * draw methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PrototypeGame02
{
    /// <summary>
    /// pos is the box centre; every collision test, clamp, rectangle and draw call derives the
    /// corners by adding or subtracting half of playerwidth and playerheight, and y grows downward,
    /// so a larger Y is lower on screen.
    /// </summary>
    class PlayerCharacter
    {
        //the player is rendered with an infinite animation
        //this variable controls the current frame of that animation
        int animstate;
        /// <summary>
        /// Counts animleft or animright calls since the last frame step; it resets to 0 when it
        /// reaches callsPerFrame or when the walking direction flips.
        /// </summary>
        int callCount;

        /// <summary>
        /// Extra per-step push added inside Verlet alongside gravity; updatePlayer sets it to zero
        /// whenever no horizontal command is given, and this class never sets it to a non-zero
        /// value.
        /// </summary>
        protected Vector2 forces;
        /// <summary>
        /// Centre of the player box. Because velocity is implicit, writing pos alone changes
        /// velocity; to move without changing velocity, prevpos must be shifted by the same amount,
        /// as the on-surface walking code does.
        /// </summary>
        public Vector2 pos;
        int playerwidth, playerheight;

        /// <summary>
        /// Position one step earlier; pos − prevpos is the velocity Verlet carries forward. Setting
        /// prevpos = pos stops all motion, and setting one component equal stops motion on that
        /// axis only, as SatisfyConstraints and the airborne walk do.
        /// </summary>
        public Vector2 prevpos;

        Texture2D spriteSheet;

        /// <summary>
        /// Each walk frame is held for this many animleft/animright calls: the entering call sets
        /// callCount to 0, the next two raise it to 1 and 2, and the third reaches 3 and advances
        /// the frame.
        /// </summary>
        int callsPerFrame = 3;

        /// <summary>
        /// Added every Verlet step, so from rest the vertical step grows 0.4, 0.8, 1.2 and so on;
        /// positive Y pulls the player down. updatePlayer also uses 3 × this value (1.2) as the
        /// fall speed that ends onSurface.
        /// </summary>
        Vector2 gravityForce = new Vector2(0f, 0.4f);

        /// <summary>
        /// Fraction of the tangential velocity kept after each collision response; with 1 a slide
        /// along a surface keeps its full speed, and 0 would stop tangential motion on contact.
        /// </summary>
        float frictionCoefficient = 1f;

        /// <summary>
        /// Set true only inside detectAndRelax when a standing contact is found; updatePlayer
        /// clears it on a jump or when the fall step exceeds 1.2. It gates jumping and chooses
        /// slope-following over plain horizontal walking.
        /// </summary>
        bool onSurface;

        /// <summary>
        /// Set true when a jump starts and when the player lands after being airborne; this class
        /// only ever sets it true, so whatever reads it has to reset it.
        /// </summary>
        public bool hitSurface;

        //stuff for moving around
        public int leftRightCommand;
        /// <summary>
        /// Read each update but not cleared here: while it stays true, a new jump starts on every
        /// update where onSurface is true.
        /// </summary>
        public bool jumpPressed;

        /// <summary>
        /// Normal of the last standing contact, written by detectAndRelax. Walking uses its
        /// perpendicular (−Y, X): the default (0, −1) gives (1, 0), so right input moves +X, and a
        /// tilted slope normal tilts the walk direction to match.
        /// </summary>
        Vector2 surfaceNormal = new Vector2(0f, 0f);

        /// <summary>
        /// Starts at (50, 50) with prevpos equal to pos, so the first Verlet step begins at rest
        /// and moves only by gravity.
        /// </summary>
        public PlayerCharacter(Texture2D loadedTexture)
        {
            //constructor
            spriteSheet = loadedTexture;

            pos.X = 50f;
            pos.Y = 50f;
            playerwidth = 50;
            playerheight = 50;

            prevpos.X = 50f;
            prevpos.Y = 50f;

            animstate = 0;

            forces = new Vector2(0f, 0f);

            leftRightCommand = 0;

            jumpPressed = false;
        }

        /// <summary>
        /// Runs the first constructor, then overwrites pos and prevpos with POSITION so the player
        /// starts at rest there rather than at (50, 50).
        /// </summary>
        public PlayerCharacter(Texture2D loadedTexture, Vector2 POSITION) : this(loadedTexture)
        {
            //overloaded constructor, with predefined starting position
            pos.X = POSITION.X;
            pos.Y = POSITION.Y;

            prevpos.X = POSITION.X;
            prevpos.Y = POSITION.Y;
        }

        /// <summary>
        /// Top-left corner is pos minus half the size, using integer halves (50 / 2 = 25): pos
        /// (100.7, 60.2) gives X (int)75.7 = 75 and Y (int)35.2 = 35, size 50×50. updatePlayer
        /// passes this to the waterspout droplet test.
        /// </summary>
        public Rectangle rectangle()
        {
            return new Rectangle((int)(pos.X - playerwidth / 2), (int)(pos.Y - playerheight / 2),
                                   playerwidth, playerheight);
        }

        public void jump()
        {

        }

        

        /// <summary>
        /// Cycles animstate through 1..12. From idle or any left frame the else branch restarts at
        /// 1 with callCount 0; afterwards each call raises callCount, and the call that reaches
        /// callsPerFrame advances one frame, so each frame is held for three calls.
        /// </summary>
        public void animright()
        {
            //this function cyclicly animates the character as if he was walking right
            if (animstate > 0)
            {
                callCount += 1;
                //allow a specific amount of calls between animation
            }
            else
            {
                callCount = 0;
                animstate = 1;
            }

            if (callCount >= callsPerFrame)
            {
                animstate += 1;
            }

            // The wrap runs before any draw, so 13 is never drawn and frame 12 is followed by
            // frame 1.
            if (animstate > 12)
                animstate = 1;

            // Reset only after the advance above has used the count; resetting first would skip
            // the advance.
            if (callCount >= callsPerFrame)
                callCount = 0;
        }

        /// <summary>
        /// Mirror of animright on negative states: from idle or any right frame it restarts at −1,
        /// then steps to −2, −3 and so on every callsPerFrame calls, and wraps from −13 back to −1,
        /// so the draw code only sees −12..−1 here.
        /// </summary>
        public void animleft()
        {
            if (animstate < 0)
            {
                callCount += 1;
                //allow a specific amount of calls between animation
            }
            else
            {
                callCount = 0;
                animstate = -1;
            }

            if (callCount >= callsPerFrame)
            {
                animstate -= 1;
            }

            if (animstate < -12)
                animstate = -1;

            if (callCount >= callsPerFrame)
                callCount = 0;
        }

        /// <summary>
        /// Besides selecting the idle cell in both draw methods, state 0 makes the next animleft or
        /// animright restart its cycle at ±1.
        /// </summary>
        public void animfall()
        {
            //this function sets the current state to the 'falling ones' picture
            animstate = 0;
        }

        

        /// <summary>
        /// One position-Verlet step: next = pos + (pos − prevpos) + forces + gravity, followed by a
        /// speed cap and a rest snap. Velocity is not stored as a field; it is recovered each step
        /// from the two stored positions.
        /// </summary>
        public void Verlet()
        {
            //simple verlet package..

            float maxVelocity = 30;

            // The loop runs once; raising the bound would run that many sub-steps per update.
            for (int i = 0; i < 1; i++)
            {
                // Kept so prevpos can become the pre-step position once pos has moved.
                Vector2 temppos = pos;
                // Example: pos (100, 200), prevpos (100, 199), no forces: next = (100, 200) + (0,
                // 1) + (0, 0.4) = (100, 201.4).
                pos = pos + (pos - prevpos) + forces + gravityForce;

                //velocity limit
                Vector2 posNew = pos - prevpos;
                // Measured from prevpos, which at this point is still the position before temppos,
                // so the cap applies to the displacement across the last two steps rather than to
                // a single step.
                if (posNew.Length() > maxVelocity)
                {
                    // Rescales that displacement to length 30 while keeping its direction; e.g.
                    // (0, 40) becomes (0, 30), placing pos 30 below prevpos.
                    pos = prevpos + ((pos - prevpos)*maxVelocity / (pos - prevpos ).Length());
                }

                // Rest snap: when that same displacement plus forces and gravity is under 0.06
                // long, prevpos is set to pos so the next step starts from zero velocity. With no
                // forces this needs the displacement within 0.06 of (0, −0.4); e.g. (0, −0.38)
                // gives length 0.02. Otherwise prevpos takes the pre-step position as usual.
                if ((pos - prevpos + forces + gravityForce).Length() < 0.06f)
                    prevpos = pos;
                else
                    prevpos = temppos;
            }
        }

        /// <summary>
        /// True if the player overlaps any active block or any mountain; pegs are not tested.
        /// </summary>
        public bool IsInsideObject(Levels level)
        {
            List<Block> blocks_list = level.blocks;
            List<Mountain> mountains_list = level.mountains;
            // Runs once; blocks are checked before mountains and the first overlap returns true,
            // so later shapes are not examined.
            for (int i = 0; i < 1; i++)
            {
                for (int j = 0; j < blocks_list.Count; j++)
                {
                    // Inactive blocks are skipped, so a deactivated block never counts as an
                    // overlap.
                    if (blocks_list[j].active)
                    {
                        if (IsInsideObjectDetailed(blocks_list[j].pos) == true)
                        {
                            return true;
                        }
                    }
                }

                // Mountains have no active flag here, so every mountain is tested.
                for (int j = 0; j < mountains_list.Count; j++)
                {
                    if (IsInsideObjectDetailed(mountains_list[j].pos) == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        

        /// <summary>
        /// Samples a 10×10 grid over the player box and returns true for the first sample lying
        /// more than 10 units inside all four edges of the quad points[0..3]. It needs at least
        /// four points, and any beyond index 3 are ignored. Unlike the corner-based overload, a
        /// quad smaller than the player can still be caught if a grid sample falls deep inside it.
        /// </summary>
        public bool IsInsideObjectDetailed(Vector2[] points)
        {
            int extrax = 0;
            int extray = 0;

            //find normals..
            //then it is easy to do collision handling
            Vector2[] normals = new Vector2[4];
            // Edge i runs from points[i] to points[(i+1) mod 4]; rotating it by (x, y) → (−y, x)
            // and normalizing gives a unit normal. With the vertex order used for playerOutline
            // elsewhere (bottom-left, bottom-right, top-right, top-left on screen) these normals
            // face outward, and dot(p, n) < c means p is on the inner side.
            normals[0] = points[1] - points[0];
            normals[0] = new Vector2(-normals[0].Y, normals[0].X);
            normals[0].Normalize();
            float[] coefficients = new float[4];
            // c is the edge line's offset along its normal: any point p on the line has dot(n, p)
            // = c, and c − dot(n, p) is how far p lies on the inner side.
            coefficients[0] = Vector2.Dot(normals[0], points[0]);

            normals[1] = points[2] - points[1];
            normals[1] = new Vector2(-normals[1].Y, normals[1].X);
            normals[1].Normalize();
            coefficients[1] = Vector2.Dot(normals[1], points[1]);

            normals[2] = points[3] - points[2];
            normals[2] = new Vector2(-normals[2].Y, normals[2].X);
            normals[2].Normalize();
            coefficients[2] = Vector2.Dot(normals[2], points[2]);

            normals[3] = points[0] - points[3];
            normals[3] = new Vector2(-normals[3].Y, normals[3].X);
            normals[3].Normalize();
            coefficients[3] = Vector2.Dot(normals[3], points[3]);

            //find out if points are in side or not..

            

            float[] relativecoeffients = new float[4];
            // A negative threshold demands depth: a sample passes an edge only if c − dot(n, p) >
            // 10, so boxes that merely touch or overlap by up to 10 units report no collision.
            float collisionThreshold = -10;

            // Ten samples along each axis, 100 points in all, spanning the box from one side to
            // the other.
            int numberPerSide = 10;

            Vector2[] playerOutline = new Vector2[numberPerSide * numberPerSide];

            for (int i = 0; i < numberPerSide; i++)
            {
                for (int j = 0; j < numberPerSide; j++)
                {
                    // Offsets use integer division: 50·i / 9 gives 0, 5, 11, 16, 22, 27, 33, 38,
                    // 44, 50 for i = 0..9, so the first and last samples sit exactly on the box
                    // sides even though the spacing is uneven.
                    playerOutline[i + j] = new Vector2(pos.X - playerwidth / 2 + extrax + (playerwidth + 2 * extrax) * i / (numberPerSide - 1),
                        pos.Y - playerheight / 2 + extray + (playerheight + 2*extray)*j/(numberPerSide-1));

                    //calculate distance to the normal..
                    //first calc all the dot products
                    relativecoeffients[0] = Vector2.Dot(playerOutline[i + j], normals[0]);
                    relativecoeffients[1] = Vector2.Dot(playerOutline[i + j], normals[1]);
                    relativecoeffients[2] = Vector2.Dot(playerOutline[i + j], normals[2]);
                    relativecoeffients[3] = Vector2.Dot(playerOutline[i + j], normals[3]);

                    if (relativecoeffients[0] < coefficients[0] + collisionThreshold &&
                        relativecoeffients[1] < coefficients[1] + collisionThreshold &&
                        relativecoeffients[2] < coefficients[2] + collisionThreshold &&
                        relativecoeffients[3] < coefficients[3] + collisionThreshold)
                    {
                        // Returns on the first deep sample; the remaining samples are not
                        // evaluated.
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Two-way corner test between the player box and quad points[0..3]: first each player
        /// corner against the quad, then each quad corner against the player box. In each pass the
        /// shallowest edge needs depth over 10 and the other edges over 3, and a single corner
        /// meeting all four returns true. It needs at least four points.
        /// </summary>
        public bool IsInsideObject(Vector2[] points)
        {
            //this function checks to see if the player is inside a block

            int extrax = 0;
            int extray = 0;

            Vector2[] playerOutline = new Vector2[4];
            // Corners in order bottom-left, bottom-right, top-right, top-left on screen; this
            // order makes the player's own edge normals below face outward.
            playerOutline[0] = new Vector2(pos.X - playerwidth / 2 + extrax, pos.Y + playerheight / 2 - extray);
            playerOutline[1] = new Vector2(pos.X + playerwidth / 2 - extrax, pos.Y + playerheight / 2 - extray);
            playerOutline[2] = new Vector2(pos.X + playerwidth / 2 - extrax, pos.Y - playerheight / 2 + extray);
            playerOutline[3] = new Vector2(pos.X - playerwidth / 2 + extrax, pos.Y - playerheight / 2 + extray);

            //find normals..
            //then it is easy to do collision handling
            Vector2[] normals = new Vector2[4];
            normals[0] = points[1] - points[0];
            normals[0] = new Vector2(-normals[0].Y, normals[0].X);
            normals[0].Normalize();
            float[] coefficients = new float[4];
            coefficients[0] = Vector2.Dot(normals[0], points[0]);

            normals[1] = points[2] - points[1];
            normals[1] = new Vector2(-normals[1].Y, normals[1].X);
            normals[1].Normalize();
            coefficients[1] = Vector2.Dot(normals[1], points[1]);

            normals[2] = points[3] - points[2];
            normals[2] = new Vector2(-normals[2].Y, normals[2].X);
            normals[2].Normalize();
            coefficients[2] = Vector2.Dot(normals[2], points[2]);

            normals[3] = points[0] - points[3];
            normals[3] = new Vector2(-normals[3].Y, normals[3].X);
            normals[3].Normalize();
            coefficients[3] = Vector2.Dot(normals[3], points[3]);

            //find out if points are in side or not..

            //find the normal along each point of the player and find which is the closest..
            float normaldot = float.MaxValue;
            int index = 0;
            float tempdot;
            // For each quad edge i, tempdot becomes the deepest penetration of any player corner
            // past that edge, c − dot(corner, n), floored at 0. index is the edge with the
            // smallest such depth, the cheapest edge to leave through. Example: depths 12, 4, 30,
            // 25 pick index 1.
            for (int i = 0; i < 4; i++ )
            {
                tempdot = 0;
                for (int j = 0; j < 4; j++ )
                {
                    if (coefficients[i] - Vector2.Dot(playerOutline[j], normals[i]) > tempdot)
                    {
                        tempdot = coefficients[i] - Vector2.Dot(playerOutline[j], normals[i]);
                        
                    }
                }

                // Strict < keeps the lowest index on ties, so among several edges with equal depth
                // (including 0) the first one wins.
                if (tempdot < normaldot)
                {
                    normaldot = tempdot;
                    index = i;
                }
            }


            // Margins for the pass below: a corner counts only if it is more than 10 units past
            // the chosen edge and more than 3 past each other edge.
            float goalpriority = -10f;
            float goaldepen = -3f;

            float[] priorities = new float[4];

            priorities[0] = goaldepen;
            priorities[1] = goaldepen;
            priorities[2] = goaldepen;
            priorities[3] = goaldepen;

            // Example: a corner 12 units past the chosen edge and 5 past each other edge passes;
            // one only 8 past the chosen edge does not.
            priorities[index] = goalpriority;
            float[] relativecoeffients = new float[4];

            for (int i = 0; i < 4; i++ )
            {
                relativecoeffients[0] = Vector2.Dot(playerOutline[i], normals[0]);
                relativecoeffients[1] = Vector2.Dot(playerOutline[i], normals[1]);
                relativecoeffients[2] = Vector2.Dot(playerOutline[i], normals[2]);
                relativecoeffients[3] = Vector2.Dot(playerOutline[i], normals[3]);

                //hmm problem: a lot of collisions at the same time?
                if (relativecoeffients[0] < coefficients[0] + priorities[0] &&
                    relativecoeffients[1] < coefficients[1] + priorities[1] &&
                    relativecoeffients[2] < coefficients[2] + priorities[2] &&
                    relativecoeffients[3] < coefficients[3] + priorities[3])
                {
                    //this is the safe overlaping method
                    //could consider using the depenetration gaps, coefficients[0]-releativecoefficients[0]..
                    //then again, we lose the knowledge of the side from which the player came
                    //we could use a chooser: only correct for the largest gap..
                    //the vector from the point to the normal is the correction..

                    return true;
                }
            }

            // Second pass with roles swapped: normals and offsets now come from the player outline
            // and each quad corner is tested against the player box, which catches quads whose
            // corners poke into the player without any player corner entering the quad.
            Vector2[] normals2 = new Vector2[4];
            normals2[0] = playerOutline[1] - playerOutline[0];
            normals2[0] = new Vector2(-normals2[0].Y, normals2[0].X);
            normals2[0].Normalize();
            float[] coefficients2 = new float[4];
            coefficients2[0] = Vector2.Dot(normals2[0], playerOutline[0]);

            normals2[1] = playerOutline[2] - playerOutline[1];
            normals2[1] = new Vector2(-normals2[1].Y, normals2[1].X);
            normals2[1].Normalize();
            coefficients2[1] = Vector2.Dot(normals2[1], playerOutline[1]);

            normals2[2] = playerOutline[3] - playerOutline[2];
            normals2[2] = new Vector2(-normals2[2].Y, normals2[2].X);
            normals2[2].Normalize();
            coefficients2[2] = Vector2.Dot(normals2[2], playerOutline[2]);

            normals2[3] = playerOutline[0] - playerOutline[3];
            normals2[3] = new Vector2(-normals2[3].Y, normals2[3].X);
            normals2[3].Normalize();
            coefficients2[3] = Vector2.Dot(normals2[3], playerOutline[3]);

            //find the normal along each point of the player and find which is the closest..
            normaldot = float.MaxValue;
            int index2 = 0;
            for (int i = 0; i < 4; i++)
            {
                tempdot = 0;
                for (int j = 0; j < 4; j++)
                {
                    // Same depth search as above, now the deepest quad corner past each player
                    // edge.
                    if (coefficients2[i] - Vector2.Dot(points[j], normals2[i]) > tempdot)
                    {
                        tempdot = coefficients2[i] - Vector2.Dot(points[j], normals2[i]);

                    }
                }

                if (tempdot < normaldot)
                {
                    normaldot = tempdot;
                    index2 = i;
                }
            }


            goalpriority = -10f;
            goaldepen = -3f;

            float[] priorities2 = new float[4];

            priorities2[0] = goaldepen;
            priorities2[1] = goaldepen;
            priorities2[2] = goaldepen;
            priorities2[3] = goaldepen;

            priorities2[index2] = goalpriority;


            for (int i = 0; i < 4; i++)
            {
                relativecoeffients[0] = Vector2.Dot(points[i], normals2[0]);
                relativecoeffients[1] = Vector2.Dot(points[i], normals2[1]);
                relativecoeffients[2] = Vector2.Dot(points[i], normals2[2]);
                relativecoeffients[3] = Vector2.Dot(points[i], normals2[3]);

                if (relativecoeffients[0] < coefficients2[0] + priorities2[0] &&
                    relativecoeffients[1] < coefficients2[1] + priorities2[1] &&
                    relativecoeffients[2] < coefficients2[2] + priorities2[2] &&
                    relativecoeffients[3] < coefficients2[3] + priorities2[3])
                {
                    // A quad corner deep inside the player box counts as an overlap too.
                    return true;
                }
            }

            // Neither pass found a corner meeting the margins.
            return false;
        }

        /// <summary>
        /// One simulation tick. Order matters: input adjusts pos and prevpos, Verlet integrates,
        /// SatisfyConstraints clamps to the level, detectAndRelax resolves each solid shape in
        /// turn, and only then are hazards, notes and the door tested, so those checks see the
        /// corrected position.
        /// </summary>
        public void updatePlayer(Levels level, GameState gamestate)
        {
            //this is the logic that controls movement
            List<Block> blocks_list = level.blocks;
            List<Mountain> mountains_list = level.mountains;
            List<WaterSpout> waterspout_list = level.waterspout;

            //logic for surface: hitsurface means that the player is done with their jump and has landed..
            bool wasAirborne = false;
            // Captured before any contact code runs so the landing check at the end can tell an
            // airborne-to-ground transition from continued standing.
            if (onSurface == false)
            {
                wasAirborne = true;
            }

            // Leaves the ground once the vertical step exceeds 3 × 0.4 = 1.2. Walking off a ledge
            // from rest, gravity alone gives steps of 0.4, 0.8, 1.2, 1.6, so the flag clears only
            // after a few falling updates, and until then walking still follows surfaceNormal.
            if (onSurface == true && (pos.Y - prevpos.Y) > 3*gravityForce.Y)
            {
                onSurface = false;
            }

            //for moving the player forwards
            if (onSurface == true && jumpPressed == true)
            {
                hitSurface = true; //signals the effect
                // Raising prevpos.Y by 10 makes pos − prevpos 10 units more negative in Y, an
                // upward velocity of about 10 per step, which gravity then reduces by 0.4 each
                // step.
                prevpos.Y += 10f;
                onSurface = false;
            }
            if (leftRightCommand == -1)
            {
                animleft();
                if (onSurface == true)
                {
                    // On ground the player slides 3 units along the surface tangent (−n.Y, n.X);
                    // shifting prevpos by the same vector moves the player without adding
                    // velocity, so releasing input stops the slide. Subtracting goes left: with n
                    // = (0, −1) the tangent is (1, 0).
                    pos -= 3*new Vector2(-surfaceNormal.Y, surfaceNormal.X);
                    prevpos -= 3*new Vector2(-surfaceNormal.Y, surfaceNormal.X);
                }
                else
                {
                    // In the air the player moves 3 units in X and prevpos.X is set equal, which
                    // cancels any horizontal velocity, so horizontal air motion comes only from
                    // input.
                    pos.X -= 3f;
                    prevpos.X = pos.X;
                }
            }
            else if (leftRightCommand == 1)
            {
                animright();
                if (onSurface == true)
                {
                    pos += 3 * new Vector2(-surfaceNormal.Y, surfaceNormal.X);
                    prevpos += 3 * new Vector2(-surfaceNormal.Y, surfaceNormal.X);
                }
                else
                {
                    pos.X += 3f;
                    prevpos.X = pos.X;
                }
            }
            else
            {
                // forces is cleared only in this branch, not while walking.
                forces = new Vector2(0f, 0f);
            }

            // Verlet runs after input so the input offsets become part of this step's position.
            Verlet();

            // Clamping runs before the shape tests, so detectAndRelax sees a position already
            // inside the level bounds.
            SatisfyConstraints(level, gamestate);

            // The outer loop runs once. Shapes are resolved one after another, each starting from
            // the pos left by the previous, so the order blocks, mountains, waterspouts decides
            // which push wins when corrections overlap; waterspout quads act as solids here as
            // well as hazards below.
            for (int i = 0; i < 1; i++)
            {
                for (int j = 0; j < blocks_list.Count; j++)
                {
                    // Inactive blocks are ignored here just as in IsInsideObject.
                    if (blocks_list[j].active)
                    {
                        detectAndRelax(blocks_list[j].pos);
                    }
                }

                for (int j = 0; j < mountains_list.Count; j++)
                {
                    detectAndRelax(mountains_list[j].pos);
                }

                for (int j = 0; j < waterspout_list.Count; j++)
                {
                    detectAndRelax(waterspout_list[j].pos);
                }
            }


            for (int i = 0; i < waterspout_list.Count; i++)
            {
                // Any waterspout whose droplets meet the player's rectangle sets killPlayer; the
                // loop does not stop, so several hits just set the same flag.
                if (waterspout_list[i].RectDropletCollision(rectangle()))
                {
                    gamestate.killPlayer = true;
                }
            }

            //detection for picking up notes..
            for (int i = 0; i < level.note.Count(); i++)
            {
                // Every note is tested each tick; detectAndHandleCollision skips those already
                // hidden, so each note's message is added once.
                detectAndHandleCollision(level.note[i], gamestate);
            }
            //detection for walking to the next level
            //no risk of conflict because there is only one doorway
            detectAndHandleCollision(level.Door, gamestate);

            //this signals a sound effect
            //if onSurface is true and previously it was false, then hitSurface is set true
            if (wasAirborne && onSurface)
            {
                hitSurface = true;
            }
        }

        /// <summary>
        /// Keeps the centre within [25, levelSize.X − 25] horizontally and [25, levelSize.Y + 25]
        /// vertically for a 50×50 player, and kills the player once the centre drops past the
        /// bottom bound. Any clamped axis has its velocity zeroed.
        /// </summary>
        public void SatisfyConstraints(Levels level, GameState gamestate)
        {
            //to prevent the player from going off the screen, this function corrects his position

            if (pos.Y > level.levelSize.Y + playerheight / 2)
            {
                // Example: levelSize.Y 600 gives a limit of 625. The test is strict and the clamp
                // below uses the same limit, so the flag is raised only on an update where pos.Y
                // went past it; after clamping pos.Y equals 625 and no longer exceeds it.
                gamestate.killPlayer = true;
            }

            // The top bound keeps the whole box inside the level, while the bottom bound lets the
            // centre reach half a height below it, which puts the box's top edge on the level's
            // bottom edge.
            float xTemp = MathHelper.Clamp(pos.X, 0 + playerwidth / 2, level.levelSize.X - playerwidth / 2);
            float yTemp = MathHelper.Clamp(pos.Y, 0 + playerheight / 2, level.levelSize.Y + playerheight / 2);

            if (xTemp != pos.X)
            {
                // Factor 1 applies the full correction; setting prevpos.X = pos.X then zeroes
                // horizontal velocity so the player does not keep pressing past the bound.
                pos.X += 1f * (xTemp - pos.X);
                prevpos.X = pos.X;
            }

            if (yTemp != pos.Y)
            {
                pos.Y += 1f * (yTemp - pos.Y);
                prevpos.Y = pos.Y;
            }

        }

        //detect and handle collision for collectable stuffs
        public void detectAndHandleCollision(Note note, GameState gamestate)
        {
            //player rect..
            Rectangle player_rect = new Rectangle((int)pos.X - playerwidth / 2, (int)pos.Y - playerheight / 2, playerwidth, playerheight);

            // Note rectangle rebuilt from its centre and size with int casts, top-left at centre
            // minus half the size.
            Rectangle note_rect = new Rectangle((int)note.center.X - (int)(note.size.X/2), (int)note.center.Y - (int)(note.size.Y / 2), (int)note.size.X, (int)note.size.Y);

            bool collided = player_rect.Intersects(note_rect);

            // Hidden notes are ignored, so once picked up a note adds its message only once even
            // if the player stays on it.
            if (note.visible)
            {
                if (collided)
                {
                    gamestate.Messages.Add(note.message);
                    note.visible = false;
                    gamestate.notePickup = true;
                    // A note whose identifier is "machine" also sets hasMachine on top of the
                    // usual pickup.
                    if (note.identifier == "machine")
                    {
                        gamestate.hasMachine = true;
                    }
                }
            }
        }

        public void detectAndHandleCollision(Doorway door, GameState gamestate)
        {
            //player rect..
            Rectangle player_rect = new Rectangle((int)pos.X - playerwidth / 2, (int)pos.Y - playerheight / 2, playerwidth, playerheight);

            Rectangle door_rect = new Rectangle((int)door.center.X - (int)(door.size.X / 2), (int)door.center.Y - (int)(door.size.Y / 2), (int)door.size.X, (int)door.size.Y);

            bool collided = player_rect.Intersects(door_rect);

            if (collided)
            {
                // Set on every tick the rectangles overlap; nothing here clears it.
                gamestate.increaseLevel = true;
            }
        }

        /// <summary>
        /// Pushes the player out of one quad and rebuilds prevpos to keep only allowed velocity.
        /// After finding the shallowest quad edge it tries, in order: bottom corners on an
        /// axis-aligned top, right corners against the quad's left side, left corners against its
        /// right side, a general player-corner push along the shallowest edge, and finally a
        /// quad-corner-in-player push. The first case that applies returns, so each call makes at
        /// most one correction. It needs at least four points.
        /// </summary>
        public void detectAndRelax(Vector2[] points)
        {
            //this function checks to see if the player is inside a block

            Vector2 player_motion = pos - prevpos;

            int extrax = 0;
            int extray = 0;

            Vector2[] playerOutline = new Vector2[4];
            playerOutline[0] = new Vector2(pos.X - playerwidth / 2 + extrax, pos.Y + playerheight / 2 - extray);
            playerOutline[1] = new Vector2(pos.X + playerwidth / 2 - extrax, pos.Y + playerheight / 2 - extray);
            playerOutline[2] = new Vector2(pos.X + playerwidth / 2 - extrax, pos.Y - playerheight / 2 + extray);
            playerOutline[3] = new Vector2(pos.X - playerwidth / 2 + extrax, pos.Y - playerheight / 2 + extray);

            //find normals..
            //then it is easy to do collision handling
            Vector2[] normals = new Vector2[4];
            // Same edge normals and offsets as in the overlap tests: with the bottom-left,
            // bottom-right, top-right, top-left vertex order the normals face outward and dot(p,
            // n) < c means inside.
            normals[0] = points[1] - points[0];
            normals[0] = new Vector2(-normals[0].Y, normals[0].X);
            normals[0].Normalize();
            float[] coefficients = new float[4];
            coefficients[0] = Vector2.Dot(normals[0], points[0]);

            normals[1] = points[2] - points[1];
            normals[1] = new Vector2(-normals[1].Y, normals[1].X);
            normals[1].Normalize();
            coefficients[1] = Vector2.Dot(normals[1], points[1]);

            normals[2] = points[3] - points[2];
            normals[2] = new Vector2(-normals[2].Y, normals[2].X);
            normals[2].Normalize();
            coefficients[2] = Vector2.Dot(normals[2], points[2]);

            normals[3] = points[0] - points[3];
            normals[3] = new Vector2(-normals[3].Y, normals[3].X);
            normals[3].Normalize();
            coefficients[3] = Vector2.Dot(normals[3], points[3]);

            //find out if points are in side or not..

            //find the normal along each point of the player and find which is the closest..
            float normaldot = float.MaxValue;
            int index = 0;
            float tempdot;
            // Picks the quad edge whose deepest player-corner penetration is smallest; normaldot
            // keeps that depth and serves as the push distance in the wall branch below. Example:
            // depths 0, 7, 20, 15 pick edge 0 with normaldot 0.
            for (int i = 0; i < 4; i++)
            {
                tempdot = 0;
                for (int j = 0; j < 4; j++)
                {
                    if (coefficients[i] - Vector2.Dot(playerOutline[j], normals[i]) > tempdot)
                    {
                        tempdot = coefficients[i] - Vector2.Dot(playerOutline[j], normals[i]);

                    }
                }

                if (tempdot < normaldot)
                {
                    normaldot = tempdot;
                    index = i;
                }
            }

            float angle;


            //special handling when the player goes out of bounds..
            float goaldepen = 3f;
            // The next three tests use a positive margin of 3: a corner counts if it lies inside
            // or at most 3 units outside every edge, so a player resting flush on or beside the
            // quad keeps being detected. They check the bottom pair of corners, then the right
            // pair, then the left pair.
            int x, y;
            
            //first priority is each of the players sides out-of-bounds
            if (
                        Vector2.Dot(playerOutline[0], normals[0]) < coefficients[0] + goaldepen &&
                        Vector2.Dot(playerOutline[0], normals[1]) < coefficients[1] + goaldepen &&
                        Vector2.Dot(playerOutline[0], normals[2]) < coefficients[2] + goaldepen &&
                        Vector2.Dot(playerOutline[0], normals[3]) < coefficients[3] + goaldepen &&
                        Vector2.Dot(playerOutline[1], normals[0]) < coefficients[0] + goaldepen &&
                        Vector2.Dot(playerOutline[1], normals[1]) < coefficients[1] + goaldepen &&
                        Vector2.Dot(playerOutline[1], normals[2]) < coefficients[2] + goaldepen &&
                        Vector2.Dot(playerOutline[1], normals[3]) < coefficients[3] + goaldepen
                )
            {
                angle = 180*(float)Math.Atan2(normals[0].X, normals[0].Y)/(float)Math.PI;
                // This case applies only when at least one quad normal lies within 0.5° of
                // straight +Y (atan2(X, Y) near 0), i.e. the quad has an exactly horizontal edge;
                // otherwise control skips the side cases and goes to the general handling below.
                if (!(Math.Abs(180*(float)Math.Atan2(normals[0].X, normals[0].Y) / (float)Math.PI) > 0.5f &&
                    Math.Abs(180 * (float)Math.Atan2(normals[1].X, normals[1].Y) / (float)Math.PI) > 0.5f &&
                    Math.Abs(180 * (float)Math.Atan2(normals[2].X, normals[2].Y) / (float)Math.PI) > 0.5f &&
                    Math.Abs(180 * (float)Math.Atan2(normals[3].X, normals[3].Y) / (float)Math.PI) > 0.5f))
                {
                    normaldot = float.MaxValue;
                    //raw correction
                    for (y = 0; y < 4; y++)
                    {
                        // Finds the smallest Y among the quad's corners, its highest point on
                        // screen.
                        if (Vector2.Dot(new Vector2(0, 1), points[y]) < normaldot)
                        {
                            normaldot = Vector2.Dot(new Vector2(0, 1), points[y]);
                        }
                    }

                    // Moves the player vertically so its bottom edge lands on that Y. Example: top
                    // at 400 and pos.Y 380 put the bottom corner at 405, so pos.Y changes by 400 −
                    // 405 = −5 to 375.
                    pos += (normaldot - playerOutline[0].Y)*new Vector2(0, 1);

                    float tangentialMotion = Vector2.Dot(new Vector2(1, 0), player_motion);
                    // Rebuilds prevpos keeping only horizontal velocity scaled by
                    // frictionCoefficient; vertical velocity becomes zero, so the landing neither
                    // bounces nor keeps sinking.
                    prevpos = pos - tangentialMotion * frictionCoefficient * new Vector2(1, 0);

                    //this is the actual groundstate check..
                    onSurface = true;
                    // Standing on a flat top, so walking moves along (1, 0).
                    surfaceNormal = new Vector2(0, -1);
                    return;
                }
            }
            else if (
                Vector2.Dot(playerOutline[1], normals[0]) < coefficients[0] + goaldepen &&
                Vector2.Dot(playerOutline[1], normals[1]) < coefficients[1] + goaldepen &&
                Vector2.Dot(playerOutline[1], normals[2]) < coefficients[2] + goaldepen &&
                Vector2.Dot(playerOutline[1], normals[3]) < coefficients[3] + goaldepen &&
                Vector2.Dot(playerOutline[2], normals[0]) < coefficients[0] + goaldepen &&
                Vector2.Dot(playerOutline[2], normals[1]) < coefficients[1] + goaldepen &&
                Vector2.Dot(playerOutline[2], normals[2]) < coefficients[2] + goaldepen &&
                Vector2.Dot(playerOutline[2], normals[3]) < coefficients[3] + goaldepen
                )
            {
                // Right-side corners touch the quad: find its smallest X, the left-most corner.
                normaldot = float.MaxValue;
                //raw correction
                for (x = 0; x < 4; x++)
                {
                    if (Vector2.Dot(new Vector2(1, 0), points[x]) < normaldot)
                    {
                            normaldot = Vector2.Dot(new Vector2(1, 0), points[x]);
                    }
                }
                // Moves the player so its right edge meets that X; e.g. left-most X 300 with the
                // right edge at 304 shifts pos.X by −4.
                pos += (normaldot - playerOutline[1].X) * new Vector2(1, 0);
                float tangentialMotion = Vector2.Dot(new Vector2(0, -1), player_motion);
                // tangentialMotion is −motion.Y, so prevpos = pos − (0, motion.Y): vertical
                // velocity is kept and horizontal velocity zeroed. onSurface is left unchanged.
                prevpos = pos - tangentialMotion * frictionCoefficient * new Vector2(0, -1);
                return;
            }
            else if (
                Vector2.Dot(playerOutline[3], normals[0]) < coefficients[0] + goaldepen &&
                Vector2.Dot(playerOutline[3], normals[1]) < coefficients[1] + goaldepen &&
                Vector2.Dot(playerOutline[3], normals[2]) < coefficients[2] + goaldepen &&
                Vector2.Dot(playerOutline[3], normals[3]) < coefficients[3] + goaldepen &&
                Vector2.Dot(playerOutline[0], normals[0]) < coefficients[0] + goaldepen &&
                Vector2.Dot(playerOutline[0], normals[1]) < coefficients[1] + goaldepen &&
                Vector2.Dot(playerOutline[0], normals[2]) < coefficients[2] + goaldepen &&
                Vector2.Dot(playerOutline[0], normals[3]) < coefficients[3] + goaldepen
                )
            {
                // Left-side corners touch: the minimum of −X is minus the quad's right-most X.
                normaldot = float.MaxValue;
                //raw correction
                for (x = 0; x < 4; x++)
                {
                    if (Vector2.Dot(new Vector2(-1, 0), points[x]) < normaldot)
                    {
                            normaldot = Vector2.Dot(new Vector2(-1, 0), points[x]);
                    }
                }
                // Example: right-most X 200 gives normaldot −200; with the left edge at 195, (−200
                // + 195)·(−1, 0) = (5, 0), so the left edge ends on X 200.
                pos += (normaldot + playerOutline[3].X) * new Vector2(-1, 0);
                float tangentialMotion = Vector2.Dot(new Vector2(0, 1), player_motion);
                // Keeps vertical velocity (the dot with (0, 1) is motion.Y) and zeroes horizontal,
                // matching the right-side case.
                prevpos = pos - tangentialMotion * frictionCoefficient * new Vector2(0, 1);
                return;
            }
            //normal special handling
            float goalpriority2 = 0.001f;
            float goaldepen2 = -3f;

            float[] priorities = new float[4];

            priorities[0] = goaldepen2;
            priorities[1] = goaldepen2;
            priorities[2] = goaldepen2;
            priorities[3] = goaldepen2;

            // The chosen edge gets +0.001, so a corner only has to be on its inner side (or within
            // 0.001 outside), while every other edge still needs more than 3 units of depth.
            priorities[index] = goalpriority2;
            float[] relativecoeffients = new float[4];

            for (int i = 0; i < 4; i++)
            {
                relativecoeffients[0] = Vector2.Dot(playerOutline[i], normals[0]);
                relativecoeffients[1] = Vector2.Dot(playerOutline[i], normals[1]);
                relativecoeffients[2] = Vector2.Dot(playerOutline[i], normals[2]);
                relativecoeffients[3] = Vector2.Dot(playerOutline[i], normals[3]);

                //hmm problem: a lot of collisions at the same time?
                if (relativecoeffients[0] < coefficients[0] + priorities[0] &&
                    relativecoeffients[1] < coefficients[1] + priorities[1] &&
                    relativecoeffients[2] < coefficients[2] + priorities[2] &&
                    relativecoeffients[3] < coefficients[3] + priorities[3])
                {
                    // Angle of the chosen normal in degrees with Y flipped so that screen-up is
                    // positive: (0, −1) gives 90°. Between 45° and 135° the normal faces mostly up
                    // and the edge is treated as ground; anything else is handled as a wall or
                    // ceiling.
                    angle = 180 * (float)Math.Atan2(-normals[index].Y, normals[index].X) / (float)Math.PI;
                    // The ground correction moves pos straight up by t = (c − dot(n, corner)) /
                    // dot(n, (0, −1)), which puts the corner exactly on the edge line. Example: a
                    // flat top with the corner 4 units inside gives t = 4 / 1 = 4. The angle range
                    // keeps the divisor above sin 45° ≈ 0.71, so it never divides by zero.
                    if (angle > 45 && angle < 135)
                    {
                        //this is a surface
                        pos += (coefficients[index] - Vector2.Dot(normals[index], playerOutline[i])) / Vector2.Dot(normals[index], new Vector2(0,-1)) * new Vector2(0, -1);
                        // All velocity is dropped on landing, including sliding along the slope.
                        prevpos = pos;
                        onSurface = true;


                        // Stored so the next walk step follows this slope's tangent.
                        surfaceNormal = normals[index];
                        return;
                    }
                    else
                    {
                        //this is a regular wall
                        pos += normaldot * normals[index];
                        // Wall: pos was pushed out along the normal by normaldot, the deepest
                        // corner's depth past this edge. tangentialMotion is the velocity along
                        // the edge direction (n.Y, −n.X).
                        float tangentialMotion = Vector2.Dot(new Vector2(normals[index].Y, -normals[index].X), player_motion);
                        // If the player is already moving away from the wall (positive dot with
                        // the outward normal) its full velocity is kept; otherwise only the part
                        // along the wall survives, scaled by frictionCoefficient, and motion into
                        // the wall is removed.
                        if (Vector2.Dot(player_motion, normals[index]) > 0)
                        {
                            prevpos = pos - player_motion;
                        }
                        else
                        {
                            prevpos = pos - tangentialMotion * frictionCoefficient * new Vector2(normals[index].Y, -normals[index].X);
                        }
                        return;
                    }
                    
                }
            }

            //bounding around the result just found..
            
            normals[0] = playerOutline[1] - playerOutline[0];
            // No player corner qualified, so the roles swap: normals and offsets are rebuilt from
            // the player outline, whose order makes them face outward, with index 0 the bottom
            // edge, 1 the right, 2 the top and 3 the left.
            normals[0] = new Vector2(-normals[0].Y, normals[0].X);
            normals[0].Normalize();
            coefficients[0] = Vector2.Dot(normals[0], playerOutline[0]);

            normals[1] = playerOutline[2] - playerOutline[1];
            normals[1] = new Vector2(-normals[1].Y, normals[1].X);
            normals[1].Normalize();
            coefficients[1] = Vector2.Dot(normals[1], playerOutline[1]);

            normals[2] = playerOutline[3] - playerOutline[2];
            normals[2] = new Vector2(-normals[2].Y, normals[2].X);
            normals[2].Normalize();
            coefficients[2] = Vector2.Dot(normals[2], playerOutline[2]);

            normals[3] = playerOutline[0] - playerOutline[3];
            normals[3] = new Vector2(-normals[3].Y, normals[3].X);
            normals[3].Normalize();
            coefficients[3] = Vector2.Dot(normals[3], playerOutline[3]);

            //find out if points are in side or not..

            //find the normal along each point of the player and find which is the closest..
            normaldot = float.MaxValue;
            index = 0;
            // Finds the player edge with the shallowest deepest quad-corner penetration; normaldot
            // is that depth.
            for (x = 0; x < 4; x++)
            {
                tempdot = 0;
                for (y = 0; y < 4; y++)
                {
                    if (coefficients[x] - Vector2.Dot(points[y], normals[x]) > tempdot)
                    {
                        tempdot = coefficients[x] - Vector2.Dot(points[y], normals[x]);

                    }
                }

                if (tempdot < normaldot)
                {
                    normaldot = tempdot;
                    index = x;
                }
            }


            goalpriority2 = 0.001f;
            goaldepen2 = -3f;

            priorities[0] = goaldepen2;
            priorities[1] = goaldepen2;
            priorities[2] = goaldepen2;
            priorities[3] = goaldepen2;

            // Same margins as before: more than 3 units past every player edge except the chosen
            // one.
            priorities[index] = goalpriority2;


            for (x = 0; x < 4; x++)
            {
                relativecoeffients[0] = Vector2.Dot(points[x], normals[0]);
                relativecoeffients[1] = Vector2.Dot(points[x], normals[1]);
                relativecoeffients[2] = Vector2.Dot(points[x], normals[2]);
                relativecoeffients[3] = Vector2.Dot(points[x], normals[3]);

                if (relativecoeffients[0] < coefficients[0] + priorities[0] &&
                    relativecoeffients[1] < coefficients[1] + priorities[1] &&
                    relativecoeffients[2] < coefficients[2] + priorities[2] &&
                    relativecoeffients[3] < coefficients[3] + priorities[3])
                {
                    // A quad corner entering through the player's bottom edge means the player
                    // stands on it, so ground contact is recorded with a flat normal even if the
                    // quad is sloped. The push that follows moves the player by −normaldot along
                    // its own outward normal, e.g. up by the depth for index 0.
                    if (index == 0)
                    {
                        onSurface = true;
                        surfaceNormal = new Vector2(0,-1);
                    }
                    // The correction is applied once, for the first shape corner that passes.
                    pos -= normaldot * normals[index];
                    // prevpos then keeps only the motion along that player edge, scaled by
                    // frictionCoefficient.
                    float tangentialMotion = Vector2.Dot(new Vector2(normals[index].Y, -normals[index].X), player_motion);
                    prevpos = pos - tangentialMotion * frictionCoefficient * new Vector2(normals[index].Y, -normals[index].X);
                    return;
                }
            }
        }

        /// <summary>
        /// Draws the idle cell rotated by −angle around source pixel (6, 13), with the destination
        /// placed at pos itself rather than offset by half the size. Only animstate 0 is handled,
        /// so during any walk frame this draws nothing.
        /// </summary>
        public void drawPlayerCharacterWithAngle(SpriteBatch spriteBatch, float angle)
        {
            switch (animstate)
            {
                case 0:
                    {
                        //this drawing can have any distance from the center of the rectangle plus also any angle

                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - 0), (int)(pos.Y - 0),
                            playerwidth, playerheight),
                            new Rectangle(80, 328, 13, 27), Color.White, -angle, new Vector2(6, 13),
                            SpriteEffects.None, 0);
                        break;
                    }
            }
        }

        public void drawPlayerCharacter(SpriteBatch spriteBatch)
        {
            //default draw method for the player..
            //player color is white
            drawPlayerCharacter(spriteBatch, Color.White);
        }

        /// <summary>
        /// Maps animstate to a 76×154 sprite-sheet cell stretched to the player box, with its
        /// top-left at pos minus half the size. Right frame k draws the same cell as left frame −k
        /// with SpriteEffects.FlipHorizontally, so both directions share one set of cells. States
        /// outside −12..12 would draw nothing, but animleft, animright and animfall keep animstate
        /// within that range.
        /// </summary>
        public void drawPlayerCharacter(SpriteBatch spriteBatch, Color playerColor)
        {
            //this function draws the character..
            switch (animstate)
            {
                case 0:
                    {
                        //idle state..
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth/2),
                            (int)(pos.Y - playerheight/2),
                            playerwidth, playerheight),
                            new Rectangle(1, 1, 76, 154), playerColor);
                        break;
                    }
                // From frame −8 on, the left frames revisit earlier cells in reverse (−8 matches
                // −6, −9 matches −5, and so on down to −12 matching −2), so the cycle leads back
                // to the cell of −1.
                case -1:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(78, 1, 76, 154), playerColor);
                        break;
                    }
                case -2:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(156, 1, 76, 154), playerColor);
                        break;
                    }
                case -3:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(312, 1, 76, 154), playerColor);
                        break;
                    }
                case -4:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(234, 1, 76, 154), playerColor);
                        break;
                    }
                case -5:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(390, 1, 76, 154), playerColor);
                        break;
                    }
                case -6:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(78, 155, 76, 154), playerColor);
                        break;
                    }
                case -7:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(1, 155, 76, 154), playerColor);
                        break;
                    }
                case -8:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(78, 155, 76, 154), playerColor);
                        break;
                    }
                case -9:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(390, 1, 76, 154), playerColor);
                        break;
                    }
                case -10:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(234, 1, 76, 154), playerColor);
                        break;
                    }
                case -11:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(312, 1, 76, 154), playerColor);
                        break;
                    }
                case -12:
                    {
                        //simple running to the left
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(156, 1, 76, 154), playerColor);
                        break;
                    }
                // Same cell as case −1, mirrored; the flip uses origin Vector2.Zero, so the
                // destination rectangle stays where it is.
                case 1:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(78, 1, 76, 154), 
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                case 2:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(156, 1, 76, 154), 
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                case 3:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(312, 1, 76, 154), 
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                case 4:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(234, 1, 76, 154), 
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                case 5:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(390, 1, 76, 154), 
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                case 6:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(78, 155, 76, 154), 
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                case 7:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(1, 155, 76, 154), 
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                case 8:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(78, 155, 76, 154), 
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                case 9:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(390, 1, 76, 154), 
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                case 10:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(234, 1, 76, 154),
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                case 11:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(312, 1, 76, 154), 
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
                // Last right frame, showing the cell of frame 2; animright wraps to 1 on the next
                // advance.
                case 12:
                    {
                        //simple running to the right
                        spriteBatch.Draw(spriteSheet, new Rectangle((int)(pos.X - playerwidth / 2),
                            (int)(pos.Y - playerheight / 2),
                            playerwidth, playerheight),
                            new Rectangle(156, 1, 76, 154),
                            playerColor, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                        break;
                    }
            }
        }
    }
}
