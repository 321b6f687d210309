/*
 * Simulates a rectangular body as four corner nodes advanced by Verlet integration and held in
 * shape by edge and diagonal distance constraints, and draws it as a rotated sprite with an
 * optional moss layer whose opacity follows the year. Velocity is never stored directly: it is pos
 * minus prevpos, so any step that moves pos without moving prevpos (wall clamping, collision
 * pushes) also changes velocity, while moving prevpos alone acts as friction. Corners run around
 * the rectangle, so edges 0-1 and 2-3 rest at size.X, edges 1-2 and 3-0 at size.Y, and diagonals
 * 0-2 and 1-3 at diagSize. The constructor and Copy copy arrays so the BlockIC snapshots and
 * copies are not changed by later steps.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PrototypeGame02
{
    /// <summary>
    /// A box body whose four corners move independently each step and are pulled back toward a
    /// rectangle by SatisfyConstraints.
    /// </summary>
    class Block : GameObject
    {
        /// <summary>
        /// Set only by constructors; the simulation works entirely from the corner positions.
        /// </summary>
        Vector2 center;
        /// <summary>
        /// X is the rest length of edges 0-1 and 2-3, Y of edges 1-2 and 3-0; also the drawn sprite
        /// size.
        /// </summary>
        public Vector2 size;
        /// <summary>
        /// Rest length of both diagonals; has to be recomputed whenever size changes, as ShrinkEdge
        /// does.
        /// </summary>
        public float diagSize;
        public int age;
        /// <summary>
        /// Added to each node as a per-step displacement in Verlet, with no time step or mass.
        /// </summary>
        public Vector2[] forces = new Vector2[4]; //forces applied on nodes
        public Vector2[] pos = new Vector2[4]; //position of each nodes
        public Vector2[] prevpos = new Vector2[4]; //previous position of each nodes
        /// <summary>
        /// Displacement of each node over the last Verlet step; EnforceStiction compares the
        /// current displacement against it.
        /// </summary>
        public Vector2[] prevvel = new Vector2[4];
        Rectangle spritesheetRectangle;
        Texture2D spriteSheet;
        Texture2D spriteSheetMoss;
        public bool active = true;
        /// <summary>
        /// Used both for wall friction in SatisfyConstraints and for contact friction in the
        /// collision methods.
        /// </summary>
        float frictionCoefficient = 0.2f;
        /// <summary>
        /// Upper bounds for the node clamp in SatisfyConstraints.
        /// </summary>
        Vector2 levelSize;
        /// <summary>
        /// Timeline snapshots; the main constructor adds one at GameState.minYear, other
        /// constructors leave it empty.
        /// </summary>
        public List<BlockIC> InitialCoditions = new List<BlockIC>();

        /// <summary>
        /// Leaves every array zeroed, size and diagSize at zero and no textures set.
        /// </summary>
        public Block()
        {
        }
        public Block(Vector2 position, Vector2 initialVelocity, float initialAngle, Vector2 levelsize, Texture2D inputSheet,Texture2D inputSheetMoss, Rectangle inputsheetRectangle, Vector2 blocksize)
        {
            spriteSheetMoss = inputSheetMoss;
            center = position; size = blocksize; age = GameState.minYear;
            // Example at angle 0 with center (100,50) and size (40,20): pos[0]=(80,60),
            // pos[1]=(120,60), pos[2]=(120,40), pos[3]=(80,40).
            pos[0] = position + new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2 - new Vector2((float)Math.Cos(initialAngle), -(float)Math.Sin(initialAngle)) * size.X / 2;
            pos[1] = position + new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2 + new Vector2((float)Math.Cos(initialAngle), -(float)Math.Sin(initialAngle)) * size.X / 2;
            pos[2] = position - new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2 + new Vector2((float)Math.Cos(initialAngle), -(float)Math.Sin(initialAngle)) * size.X / 2;
            pos[3] = position - new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2 - new Vector2((float)Math.Cos(initialAngle), -(float)Math.Sin(initialAngle)) * size.X / 2;
            // Setting prevpos one velocity behind pos makes the first Verlet step move each node
            // by initialVelocity plus its force.
            prevpos[0] = pos[0] - initialVelocity; prevpos[1] = pos[1] - initialVelocity; prevpos[2] = pos[2] - initialVelocity; prevpos[3] = pos[3] - initialVelocity;
            prevvel[0] = new Vector2(0, 0); prevvel[1] = new Vector2(0, 0); prevvel[2] = new Vector2(0, 0); prevvel[3] = new Vector2(0, 0);
            // The snapshot gets its own arrays because pos, prevpos and prevvel are changed in
            // place every step.
            Vector2[] tempPos = new Vector2[4];
            pos.CopyTo(tempPos, 0);
            Vector2[] tempPrevPos = new Vector2[4];
            prevpos.CopyTo(tempPrevPos, 0);
            Vector2[] tempPrevVel = new Vector2[4];
            prevvel.CopyTo(tempPrevVel, 0);
            BlockIC initialConditionTimeLine = new BlockIC(GameState.minYear,tempPos, tempPrevPos, tempPrevVel, size);
            InitialCoditions.Add(initialConditionTimeLine);
            // For a 40 by 20 block this is sqrt(1600 + 400), about 44.72.
            diagSize = (float)Math.Sqrt((size.X * size.X) + (size.Y * size.Y));
            spriteSheet = inputSheet;
            spritesheetRectangle = inputsheetRectangle;
            levelSize = levelsize;
        }
        public Block(Vector2 position, Vector2 initialVelocity, float initialAngle, Vector2 levelsize, Texture2D inputSheet,Texture2D inputSheetMoss, Rectangle inputsheetRectangle, Vector2 blocksize, bool Interacts)
            : this(position,initialVelocity,initialAngle, levelsize, inputSheet,inputSheetMoss, inputsheetRectangle,blocksize)
        {
            // interacts is inherited from GameObject; the other constructor leaves it at its
            // default.
            interacts = Interacts;
        }
        /// <summary>
        /// A null moss sheet makes Draw skip the moss layer.
        /// </summary>
        public Block(Vector2 position, Vector2 initialVelocity, float initialAngle, Vector2 levelsize, Texture2D inputSheet,  Rectangle inputsheetRectangle, Vector2 blocksize)
            : this(position, initialVelocity, initialAngle, levelsize, inputSheet, null, inputsheetRectangle, blocksize)
        {}

        /// <summary>
        /// Stores the given arrays as they are, so the block shares them with the caller; Copy
        /// passes fresh arrays for that reason. active and interacts keep their defaults.
        /// </summary>
        public Block(Vector2[] Pos, Vector2[] PrevPos, Vector2[] PrevVel, Vector2[] Forces, Vector2 Center, Vector2 Size, float DiagSize, int Age, float Fric, Rectangle inputsheetRectangle, Texture2D inputSheet,Texture2D inputSheetMoss, Vector2 LEVELSIZE)
        {
            pos = Pos; prevpos = PrevPos; prevvel = PrevVel; forces = Forces; center = Center; size = Size; diagSize = DiagSize; age = Age; frictionCoefficient = Fric;
            spritesheetRectangle = inputsheetRectangle; spriteSheet = inputSheet; spriteSheetMoss = inputSheetMoss; levelSize = LEVELSIZE;
        }
        /// <summary>
        /// Moves one edge inward along its inner normal by shrinkAmount and shortens the matching
        /// dimension, so the constraints keep the smaller shape.
        /// </summary>
        public void ShrinkEdge(int edgeNumber, int shrinkAmount)
        {
            Vector2 shrinkVector;
            if (edgeNumber == 0)
            {
                shrinkVector = pos[1] - pos[0];
                shrinkVector.Normalize();
                // Rotating (x,y) to (y,-x) points inward for this corner order: at angle 0 edge 0
                // runs along (1,0) and the shift is (0,-1), from y = 60 toward y = 40 in the
                // constructor example.
                shrinkVector = new Vector2(shrinkVector.Y, -shrinkVector.X);
                pos[0] = pos[0] + shrinkVector * shrinkAmount;
                pos[1] = pos[1] + shrinkVector * shrinkAmount;
                // Moving prevpos by the same amount keeps each node's velocity unchanged, so the
                // shrink adds no motion.
                prevpos[0] = prevpos[0] + shrinkVector * shrinkAmount;
                prevpos[1] = prevpos[1] + shrinkVector * shrinkAmount;
                // Edges 0 and 2 lie along the width, so moving them reduces the height.
                size.Y -= shrinkAmount;

            }
            else if (edgeNumber == 1)
            {
                shrinkVector = pos[2] - pos[1];
                shrinkVector.Normalize();
                shrinkVector = new Vector2(shrinkVector.Y, -shrinkVector.X);
                pos[1] = pos[1] + shrinkVector * shrinkAmount;
                pos[2] = pos[2] + shrinkVector * shrinkAmount;
                prevpos[1] = prevpos[1] + shrinkVector * shrinkAmount;
                prevpos[2] = prevpos[2] + shrinkVector * shrinkAmount;
                size.X -= shrinkAmount;
            }
            else if (edgeNumber == 2)
            {
                shrinkVector = pos[3] - pos[2];
                shrinkVector.Normalize();
                shrinkVector = new Vector2(shrinkVector.Y, -shrinkVector.X);
                pos[2] = pos[2] + shrinkVector * shrinkAmount;
                pos[3] = pos[3] + shrinkVector * shrinkAmount;
                prevpos[2] = prevpos[2] + shrinkVector * shrinkAmount;
                prevpos[3] = prevpos[3] + shrinkVector * shrinkAmount;
                size.Y -= shrinkAmount;
            }
            else
            {
                // Any edgeNumber other than 0, 1 or 2 shrinks edge 3.
                shrinkVector = pos[0] - pos[3];
                shrinkVector.Normalize();
                shrinkVector = new Vector2(shrinkVector.Y, -shrinkVector.X);
                pos[3] = pos[3] + shrinkVector * shrinkAmount;
                pos[0] = pos[0] + shrinkVector * shrinkAmount;
                prevpos[3] = prevpos[3] + shrinkVector * shrinkAmount;
                prevpos[0] = prevpos[0] + shrinkVector * shrinkAmount;
                size.X -= shrinkAmount;
            }
            // Shrinking edge 0 of a 40 by 20 block by 5 gives size (40,15) and diagSize
            // sqrt(1825), about 42.72.
            diagSize = (float)Math.Sqrt((size.X * size.X) + (size.Y * size.Y));
        }
        /// <summary>
        /// Builds an independent block by copying the four per-node arrays before passing them to
        /// the full-state constructor.
        /// </summary>
        public Block Copy()
        {
            Vector2[] tempPos = new Vector2[4];
            pos.CopyTo(tempPos, 0);
            Vector2[] tempPrevPos = new Vector2[4];
            prevpos.CopyTo(tempPrevPos, 0);
            Vector2[] tempPrevVel = new Vector2[4];
            prevvel.CopyTo(tempPrevVel, 0);
            Vector2[] tempForces = new Vector2[4];
            forces.CopyTo(tempForces, 0);
            Block copiedBlock = new Block(tempPos, tempPrevPos, tempPrevVel, tempForces, center, size, diagSize, age, frictionCoefficient,spritesheetRectangle,spriteSheet, spriteSheetMoss, levelSize);
            // These fields are not constructor parameters, so they are carried over here.
            copiedBlock.active = active;
            copiedBlock.interacts = interacts;

            // A new list, so entries added to the copy's timeline do not appear in the original's.
            List<BlockIC> tempInitialCoditions = new List<BlockIC>();
            foreach (BlockIC ic in InitialCoditions)
            {
                tempInitialCoditions.Add(ic);
                
            }
            copiedBlock.InitialCoditions = tempInitialCoditions;
            return copiedBlock;
        }
        /// <summary>
        /// Clears only the recorded previous displacement used by EnforceStiction; pos and prevpos,
        /// and so the Verlet motion, are not touched.
        /// </summary>
        public void ZeroVelocity()
        {
            prevvel[0] = Vector2.Zero; prevvel[1] = Vector2.Zero; prevvel[2] = Vector2.Zero; prevvel[3] = Vector2.Zero;
        }
        /// <summary>
        /// Axis-aligned bounds of the four corners, truncated to whole numbers: corners with x from
        /// 10.7 to 52.3 give X 10 and width 42.
        /// </summary>
        public Rectangle Rectangle()
        {
            // Sentinels make the first corner set both the minimum and the maximum.
            int minX = Int32.MaxValue;
            int minY = Int32.MaxValue;
            int maxX = Int32.MinValue;
            int maxY = Int32.MinValue;
            for (int i = 0; i < 4; i++)
            {
                if (pos[i].X < minX)
                {
                    minX = (int)pos[i].X;
                }
                if (pos[i].X > maxX)
                {
                    maxX = (int)pos[i].X;
                }
                if (pos[i].Y < minY)
                {
                    minY = (int)pos[i].Y;
                }
                if (pos[i].Y > maxY)
                {
                    maxY = (int)pos[i].Y;
                }
            }
            Rectangle AABBBounds = new Rectangle(minX, minY, maxX - minX, maxY - minY);
            return AABBBounds;
        }
        public void Draw(BasicEffect renderer, GraphicsDevice GD, SpriteBatch spritebatch, float depth)
        {
            // Year 0 is passed for the moss opacity.
            Draw(renderer, GD, spritebatch, depth, 0);
        }
        public void Draw(BasicEffect renderer, GraphicsDevice GD, SpriteBatch spritebatch, float depth, int year)
        {
            // Orientation comes from edge 0-1 alone.
            Vector2 unitVector = pos[1] - pos[0];
            unitVector.Normalize();
            Color spriteColor = Color.White;
            // -angle equals atan2(u.Y, u.X), so the sprite's x axis follows pos[0] to pos[1]; with
            // origin zero it rotates about pos[3], the top-left corner at angle 0.
            float angle = (float)Math.Atan2(-unitVector.Y, unitVector.X);
            // The two layers get slightly different layer depths; which one appears on top depends
            // on the sort mode given to SpriteBatch.Begin.
            spritebatch.Draw(spriteSheet, new Rectangle((int)pos[3].X, (int)pos[3].Y, (int)size.X, (int)size.Y), spritesheetRectangle, Color.White, -angle, Vector2.Zero, SpriteEffects.None, depth + 0.0001f);
            if (spriteSheetMoss != null)
            {
                // The cast before dividing keeps the fraction: at GameState.minYear alpha is 0, at
                // maxYear 255, and a quarter of the way it is 63.
                spriteColor.A = (byte)MathHelper.Lerp(0, 255, (float)(year - GameState.minYear) / (GameState.maxYear - GameState.minYear));
                spritebatch.Draw(spriteSheetMoss, new Rectangle((int)pos[3].X, (int)pos[3].Y, (int)size.X, (int)size.Y), spritesheetRectangle, spriteColor, -angle, Vector2.Zero, SpriteEffects.None, depth);
            }
            
        }

        /// <summary>
        /// True only when, for all four nodes, the current displacement differs from the last
        /// recorded one by less than maxSpeedStiction; the checks stop at the first node that fails
        /// and nothing is changed.
        /// </summary>
        public bool EnforceStiction()
        {
            float maxSpeedStiction = 0.04f;
            // The multiplications by 1 leave the value unchanged.
            Vector2 tempVelocity = ((pos[0] - prevpos[0] * 1) - prevvel[0] * 1) * 1;
            if (tempVelocity.Length() < maxSpeedStiction)
            {
                tempVelocity = ((pos[1] - prevpos[1] * 1) - prevvel[1] * 1) * 1;
                if (tempVelocity.Length() < maxSpeedStiction)
                {
                    tempVelocity = ((pos[2] - prevpos[2] * 1) - prevvel[2] * 1) * 1;
                    if (tempVelocity.Length() < maxSpeedStiction)
                    {
                        tempVelocity = ((pos[3] - prevpos[3] * 1) - prevvel[3] * 1) * 1;
                        if (tempVelocity.Length() < maxSpeedStiction)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
            
        }
        /// <summary>
        /// Position Verlet: each node keeps its last displacement and adds its force. Example: pos
        /// (10,0), prevpos (8,0), force (0,0.5) give prevvel (2,0), pos (12,0.5), prevpos (10,0).
        /// </summary>
        public void Verlet()
        {
            int m;
            Vector2 temp;
            for (m = 0; m < 4; m++)
            {
                // prevvel is recorded before the update, and temp keeps the old position to become
                // prevpos.
                prevvel[m] = (pos[m] - prevpos[m]); temp = pos[m]; pos[m] = pos[m] + (pos[m] - prevpos[m]) * 1 + forces[m]; prevpos[m] = temp;
            }
        }
        /// <summary>
        /// Clamps nodes to the level, then corrects the four edges and two diagonals toward their
        /// rest lengths, each applied in turn so later corrections see earlier ones.
        /// </summary>
        public void SatisfyConstraints()
        {
            // Edge corrections move each end half of the error; diagonal corrections move each end
            // a tenth, so one pass fixes 20% of a diagonal's error and shear is resisted softly.
            float massScaling = .5f; float hCrossMassScaling = 0.1f;
            int j;
            // Runs a single pass; a larger bound would iterate the constraints more.
            for (j = 0; j < 1; j++)
            {
                int m;
                for (m = 0; m < 4; m++)
                {
                    // X is held within 0 to levelSize.X; Y only has an upper limit of 3 *
                    // levelSize.Y.
                    float temppos = MathHelper.Clamp(pos[m].X, 0, levelSize.X);
                    float tempposy = MathHelper.Clamp(pos[m].Y, float.MinValue, 3 * levelSize.Y);
                    // Scales vertical velocity by (1 - d), where d is how far the node passed an X
                    // limit: a node 0.5 past the wall keeps half its vertical velocity.
                    prevpos[m].Y = prevpos[m].Y + (pos[m].Y - prevpos[m].Y) * 1 * Math.Abs(temppos - pos[m].X);
                    // Same for horizontal velocity against the Y limit, weighted by friction: with
                    // 0.2 and a depth of 2, 60% of vx remains. Both use the unclamped pos, so they
                    // come before the clamp.
                    prevpos[m].X = prevpos[m].X + (pos[m].X - prevpos[m].X) * frictionCoefficient * Math.Abs(tempposy - pos[m].Y);
                    pos[m].X = pos[m].X + 1 * (temppos - pos[m].X); pos[m].Y = pos[m].Y + 1 * (tempposy - pos[m].Y);
                }
                Vector2 normalVector;
                // Example: edge 0-1 at length 42 with size.X 40 gives scaling 2/42, so each end
                // moves 1 unit inward and the edge becomes 40. The division assumes the two
                // corners do not coincide.
                normalVector = pos[1] - pos[0]; float normalLength = normalVector.Length(); float normalScaling = (normalLength - size.X) / normalLength;
                pos[0] = pos[0] + normalVector * massScaling * normalScaling; pos[1] = pos[1] - normalVector * massScaling * normalScaling;
                normalVector = pos[3] - pos[2]; normalLength = normalVector.Length(); normalScaling = (normalLength - size.X) / normalLength;
                pos[2] = pos[2] + normalVector * massScaling * normalScaling; pos[3] = pos[3] - normalVector * massScaling * normalScaling;
                normalVector = pos[2] - pos[1]; normalLength = normalVector.Length(); normalScaling = (normalLength - size.Y) / normalLength;
                pos[1] = pos[1] + normalVector * massScaling * normalScaling; pos[2] = pos[2] - normalVector * massScaling * normalScaling;
                normalVector = pos[0] - pos[3]; normalLength = normalVector.Length(); normalScaling = (normalLength - size.Y) / normalLength;
                pos[3] = pos[3] + normalVector * massScaling * normalScaling; pos[0] = pos[0] - normalVector * massScaling * normalScaling;
                // Diagonals use diagSize and the weaker hCrossMassScaling.
                normalVector = pos[0] - pos[2]; normalLength = normalVector.Length(); normalScaling = (normalLength - diagSize) / normalLength;
                pos[2] = pos[2] + normalVector * hCrossMassScaling * normalScaling; pos[0] = pos[0] - normalVector * hCrossMassScaling * normalScaling;
                normalVector = pos[1] - pos[3]; normalLength = normalVector.Length(); normalScaling = (normalLength - diagSize) / normalLength;
                pos[3] = pos[3] + normalVector * hCrossMassScaling * normalScaling; pos[1] = pos[1] - normalVector * hCrossMassScaling * normalScaling;
            }
        }
        /// <summary>
        /// The same force on every node moves the block without turning it; Verlet keeps applying
        /// it until it is changed.
        /// </summary>
        public void SetUniformForces(Vector2 force)
        {
            for (int i = 0; i < 4; i++)
            {
                forces[i] = force;
            }
        }
        /// <summary>
        /// Pushes corners of testBlock that lie inside this block out through the face they
        /// penetrate least, moving that face of this block inward to meet them halfway, and applies
        /// friction to both.
        /// </summary>
        public void detectCollisionAndRelax(Block testBlock)
        {
            Vector2[] Normals = new Vector2[4];
            // (-y, x) of each edge is its outward normal for this corner order: at angle 0 edge 0
            // gives (0,1), pointing away from the block's center.
            Normals[0] = pos[1] - pos[0];
            Normals[0] = new Vector2(-Normals[0].Y, Normals[0].X);
            Normals[0].Normalize();
            float[] maxProjection = new float[4];
            // The face's offset along its normal; points inside the block project to less than
            // this on every face.
            maxProjection[0] = Vector2.Dot(Normals[0], pos[0]);
            Normals[1] = pos[2] - pos[1];
            Normals[1] = new Vector2(-Normals[1].Y, Normals[1].X);
            Normals[1].Normalize();
            maxProjection[1] = Vector2.Dot(Normals[1], pos[1]);
            Normals[2] = pos[3] - pos[2];
            Normals[2] = new Vector2(-Normals[2].Y, Normals[2].X);
            Normals[2].Normalize();
            maxProjection[2] = Vector2.Dot(Normals[2], pos[2]);
            Normals[3] = pos[0] - pos[3];
            Normals[3] = new Vector2(-Normals[3].Y, Normals[3].X);
            Normals[3].Normalize();
            maxProjection[3] = Vector2.Dot(Normals[3], pos[3]);

            // For each face, the deepest distance any test corner lies behind it; the face with
            // the smallest such depth is the exit face, as in a minimum-translation choice.
            float minProjection = float.MaxValue; int minProjectionIndex = 0;
            float testProjection;

            for (int i = 0; i < 4; i++)
            {
                testProjection = 0;
                for (int j = 0; j < 4; j++)
                {
                    if (maxProjection[i] - Vector2.Dot(testBlock.pos[j], Normals[i]) > testProjection)
                    {
                        testProjection = maxProjection[i] - Vector2.Dot(testBlock.pos[j], Normals[i]);
                    }
                }
                if (testProjection < minProjection)
                {
                    minProjection = testProjection; minProjectionIndex = i;
                }
            }
            // This block's new positions are gathered in a copy and applied at the end, so every
            // test corner is checked against the unmoved faces; prevpos changes apply at once.
            Vector2[] newTestPos = new Vector2[4];
            pos.CopyTo(newTestPos, 0);
            Vector2[] newTestPrevPos = new Vector2[4];
            prevpos.CopyTo(newTestPrevPos, 0);
            Vector2[] TestBlockNewTestPos = new Vector2[4];
            testBlock.pos.CopyTo(TestBlockNewTestPos, 0);
            Vector2[] TestBlockNewTestPrevPos = new Vector2[4];
            testBlock.prevpos.CopyTo(TestBlockNewTestPrevPos, 0);

            // Tolerance that counts corners lying on a face as inside.
            float errorTerm = 0.0001f;
            float[] BlockProjectionTest = new float[4];
            for (int i = 0; i < 4; i++)
            {
                BlockProjectionTest[0] = Vector2.Dot(TestBlockNewTestPos[i], Normals[0]);
                BlockProjectionTest[1] = Vector2.Dot(TestBlockNewTestPos[i], Normals[1]);
                BlockProjectionTest[2] = Vector2.Dot(TestBlockNewTestPos[i], Normals[2]);
                BlockProjectionTest[3] = Vector2.Dot(TestBlockNewTestPos[i], Normals[3]);
                // A test corner is inside only if it is behind all four faces.
                if (BlockProjectionTest[0] < maxProjection[0] + errorTerm && BlockProjectionTest[1] < maxProjection[1] + errorTerm &&
                    BlockProjectionTest[2] < maxProjection[2] + errorTerm && BlockProjectionTest[3] < maxProjection[3] + errorTerm)
                {
                    float massScaling = 1; //testBlock Mass/(Block Mass + testBlock Mass)

                    // Tangent along the chosen face, pointing from its first corner to its second.
                    Vector2 dirTangent = new Vector2(Normals[minProjectionIndex].Y, -Normals[minProjectionIndex].X);
                    Vector2 oldpos = testBlock.pos[i];
                    // Tangential velocity of the test corner, taken before it is pushed; the push
                    // is along the normal, so this component is unchanged.
                    float tTangent = Vector2.Dot(oldpos - TestBlockNewTestPrevPos[i], dirTangent);
                    float tNormal = Vector2.Dot(oldpos - TestBlockNewTestPrevPos[i], Normals[minProjectionIndex]);

                    // Halfway between the test corner and the face; the corner moves here and the
                    // face will move to meet it.
                    Vector2 contactPoint = TestBlockNewTestPos[i] + (maxProjection[minProjectionIndex] - BlockProjectionTest[minProjectionIndex]) * massScaling * 0.5f * Normals[minProjectionIndex];
                    testBlock.pos[i] += (maxProjection[minProjectionIndex] - BlockProjectionTest[minProjectionIndex]) * massScaling * 0.5f * Normals[minProjectionIndex];

                    Vector2 normal = -Normals[minProjectionIndex];
                    // Cuts the corner's tangential velocity by a factor (1 - friction * depth):
                    // friction 0.2 and depth 1 leave 80%.
                    testBlock.prevpos[i] += 1 * frictionCoefficient * (maxProjection[minProjectionIndex] - BlockProjectionTest[minProjectionIndex]) * tTangent * dirTangent;

                    // Face k runs from pos[k] to pos[(k + 1) % 4].
                    Vector2 A, B;
                    if (minProjectionIndex == 0)
                    {
                        A = pos[0];
                        B = pos[1];
                    }
                    else if (minProjectionIndex == 1)
                    {
                        A = pos[1];
                        B = pos[2];
                    }
                    else if (minProjectionIndex == 2)
                    {
                        A = pos[2];
                        B = pos[3];
                    }
                    else
                    {
                        A = pos[3];
                        B = pos[0];
                    }
                    // Share of the contact belonging to A: 1 when the contact is at A, 0 at B, 0.5
                    // at the midpoint.
                    float partialt = (Vector2.Dot(B - A, dirTangent) - Vector2.Dot(contactPoint - A, dirTangent)) / Vector2.Dot(B - A, dirTangent);
                    // Moving A by partialt*tx and B by (1-partialt)*tx moves the edge point under
                    // the contact by (partialt^2 + (1-partialt)^2)*tx, so dividing by that lands
                    // it on the contact point. At the midpoint with depth d: tx = (d/2)/0.5 = d,
                    // each end moves d/2.
                    float tx = (Vector2.Dot(normal, contactPoint - partialt * A - B + partialt * B)) / (2 * partialt * partialt - 2 * partialt + 1);

                    tx = massScaling * tx;

                    // The same two corner indices as A and B.
                    int negtx; int postx;
                    if (minProjectionIndex == 0)
                    {
                        negtx = 0;
                        postx = 1;
                    }
                    else if (minProjectionIndex == 1)
                    {
                        negtx = 1;
                        postx = 2;
                    }
                    else if (minProjectionIndex == 2)
                    {
                        negtx = 2;
                        postx = 3;
                    }
                    else
                    {
                        negtx = 3;
                        postx = 0;
                    }
                    // normal points into this block, so the face is pushed inward.
                    newTestPos[negtx] += partialt * tx * (normal);
                    newTestPos[postx] += (1 - partialt) * tx * (normal);

                    // Friction on the face corners uses their velocity against the prevpos
                    // snapshot taken before any contact in this call.
                    tNormal = Vector2.Dot(pos[negtx] - newTestPrevPos[negtx], dirTangent);
                    prevpos[negtx] += frictionCoefficient * tx * tNormal * dirTangent;
                    tNormal = Vector2.Dot(pos[postx] - newTestPrevPos[postx], dirTangent);
                    prevpos[postx] += frictionCoefficient * tx * tNormal * dirTangent;
                }
            }
            // Applies all face moves collected for this call at once.
            pos = newTestPos;
        }

            /// <summary>
            /// Same as the block overload, but the peg's corners are only read and never moved, so
            /// this block takes the whole correction and its face moves all the way to each peg
            /// corner inside it.
            /// </summary>
            public void detectCollisionAndRelax(Peg testPeg)
        {
            //main block normals
            Vector2[] Normals = new Vector2[4];
            Normals[0] = pos[1] - pos[0];
            Normals[0] = new Vector2(-Normals[0].Y, Normals[0].X);
            Normals[0].Normalize();
            float[] maxProjection = new float[4];
            maxProjection[0] = Vector2.Dot(Normals[0], pos[0]);
            Normals[1] = pos[2] - pos[1];
            Normals[1] = new Vector2(-Normals[1].Y, Normals[1].X);
            Normals[1].Normalize();
            maxProjection[1] = Vector2.Dot(Normals[1], pos[1]);
            Normals[2] = pos[3] - pos[2];
            Normals[2] = new Vector2(-Normals[2].Y, Normals[2].X);
            Normals[2].Normalize();
            maxProjection[2] = Vector2.Dot(Normals[2], pos[2]);
            Normals[3] = pos[0] - pos[3];
            Normals[3] = new Vector2(-Normals[3].Y, Normals[3].X);
            Normals[3].Normalize();
            maxProjection[3] = Vector2.Dot(Normals[3], pos[3]);

            float minProjection = float.MaxValue; int minProjectionIndex = 0;
            float testProjection;

            // Picks the exit face from the peg's first four corner positions.
            for (int i = 0; i < 4; i++)
            {
                testProjection = 0;
                for (int j = 0; j < 4; j++)
                {
                    if (maxProjection[i] - Vector2.Dot(testPeg.pos[j], Normals[i]) > testProjection)
                    {
                        testProjection = maxProjection[i] - Vector2.Dot(testPeg.pos[j], Normals[i]);
                    }
                }
                if (testProjection < minProjection)
                {
                    minProjection = testProjection; minProjectionIndex = i;
                }
            }
            Vector2[] newTestPos = new Vector2[4];
            pos.CopyTo(newTestPos, 0);
            Vector2[] newTestPrevPos = new Vector2[4];
            prevpos.CopyTo(newTestPrevPos, 0);
            float errorTerm = 0.0001f;
            float[] BlockProjectionTest = new float[4];

            for (int i = 0; i < 4; i++)
            {
                // The peg's current positions are tested directly, since nothing in this method
                // changes them.
                BlockProjectionTest[0] = Vector2.Dot(testPeg.pos[i], Normals[0]);
                BlockProjectionTest[1] = Vector2.Dot(testPeg.pos[i], Normals[1]);
                BlockProjectionTest[2] = Vector2.Dot(testPeg.pos[i], Normals[2]);
                BlockProjectionTest[3] = Vector2.Dot(testPeg.pos[i], Normals[3]);
                if (BlockProjectionTest[0] < maxProjection[0] + errorTerm && BlockProjectionTest[1] < maxProjection[1] + errorTerm &&
                    BlockProjectionTest[2] < maxProjection[2] + errorTerm && BlockProjectionTest[3] < maxProjection[3] + errorTerm)
                {
                    float massScaling = 1; //testBlock Mass/(Block Mass + testBlock Mass)
                    Vector2 testpoint = testPeg.pos[i];
                    Vector2 dirNormal = -Normals[minProjectionIndex];
                    Vector2 dirTangent = new Vector2(Normals[minProjectionIndex].Y, -Normals[minProjectionIndex].X);
                    Vector2 A, B;
                    if (minProjectionIndex == 0)
                    {
                        A = pos[0];
                        B = pos[1];
                    }
                    else if (minProjectionIndex == 1)
                    {
                        A = pos[1];
                        B = pos[2];
                    }
                    else if (minProjectionIndex == 2)
                    {
                        A = pos[2];
                        B = pos[3];
                    }
                    else
                    {
                        A = pos[3];
                        B = pos[0];
                    }
                    // Share of the contact belonging to A, measured at the peg corner itself, not
                    // a halfway point.
                    float partialt = (Vector2.Dot(B - A, dirTangent) - Vector2.Dot(testpoint - A, dirTangent)) / Vector2.Dot(B - A, dirTangent);
                    // Example at the midpoint with depth 2: tx = 2 / 0.5 = 4, so A and B each move
                    // 2 inward and the face reaches the peg corner.
                    float tx = (Vector2.Dot(dirNormal, testpoint - partialt * A - B + partialt * B)) / (2 * partialt * partialt - 2 * partialt + 1);

                    tx = massScaling * tx;

                    int negtx; int postx;
                    if (minProjectionIndex == 0)
                    {
                        negtx = 0;
                        postx = 1;
                    }
                    else if (minProjectionIndex == 1)
                    {
                        negtx = 1;
                        postx = 2;
                    }
                    else if (minProjectionIndex == 2)
                    {
                        negtx = 2;
                        postx = 3;
                    }
                    else
                    {
                        negtx = 3;
                        postx = 0;
                    }
                    // Collected in newTestPos and applied at the end, so later peg corners are
                    // still tested against the unmoved faces.
                    newTestPos[negtx] += partialt * tx * (dirNormal);
                    newTestPos[postx] += (1 - partialt) * tx * (dirNormal);

                    //friction
                    float tTangent = Vector2.Dot(pos[negtx] - newTestPrevPos[negtx], dirTangent);
                    // Only this block gets friction; its face corners' tangential velocity,
                    // measured from the prevpos snapshot, is reduced in proportion to tx.
                    prevpos[negtx] += frictionCoefficient * tx * tTangent * dirTangent;
                    tTangent = Vector2.Dot(pos[postx] - newTestPrevPos[postx], dirTangent);
                    prevpos[postx] += frictionCoefficient * tx * tTangent * dirTangent;
                }
            }
            // All face moves from this call take effect together here.
            pos = newTestPos;
        }

    }
}
