using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace PrototypeGame02
{
    /// <summary>
    /// Soft-body droplet: point 0 is the center and points 1 to NUMPOINTS-1 form a ring, all moved
    /// by Verlet integration with implicit velocity pos minus prevpos.
    /// </summary>
    class Waterdrop
    {

        private int callsPerFrame = 15;
        private int callCount;
        private Vector2 forces;
        public Vector2[] pos;
        public Vector2[] prevpos;
        private int animCount;
        private Vector2 initPos;
        private Vector2 gravityForce = new Vector2(0, 0.098f);
        private float frictionCoefficient = 1;
        private int NUMPOINTS = 10;
        private int initRadius = 15;
        private int dropLife = 400;
        private bool onSurface;
        private Vector2 surfaceNormal = new Vector2(0, 0);


        public Waterdrop(Vector2 POSITION)
        {
            initPos = POSITION;
            pos = new Vector2[NUMPOINTS];
            prevpos = new Vector2[NUMPOINTS];

            pos[0] = POSITION;
            prevpos[0] = POSITION;

            for (int i = 1; i < NUMPOINTS; i++)
            {
                // Angles step by 2π/(NUMPOINTS-1), so with 10 points the 9 ring points sit 40
                // degrees apart at radius 15; pos and prevpos match, so the drop starts at rest.
                pos[i] = pos[0] + initRadius * new Vector2((float)Math.Sin(2 * Math.PI * i / (NUMPOINTS - 1)), (float)Math.Cos(2 * Math.PI * i / (NUMPOINTS - 1)));
                prevpos[i] = prevpos[0] + initRadius * new Vector2((float)Math.Sin(2 * Math.PI * i / (NUMPOINTS - 1)), (float)Math.Cos(2 * Math.PI * i / (NUMPOINTS - 1)));
            }
        }

        public void reset()
        {
            pos[0] = initPos;
            prevpos[0] = initPos;

            for (int i = 1; i < NUMPOINTS; i++)
            {
                // Restores the same ring as the constructor, zeroing all velocity.
                pos[i] = pos[0] + initRadius * new Vector2((float)Math.Sin(2 * Math.PI * i / (NUMPOINTS - 1)), (float)Math.Cos(2 * Math.PI * i / (NUMPOINTS - 1)));
                prevpos[i] = prevpos[0] + initRadius * new Vector2((float)Math.Sin(2 * Math.PI * i / (NUMPOINTS - 1)), (float)Math.Cos(2 * Math.PI * i / (NUMPOINTS - 1)));
            }
        }

        public Rectangle rectangle()
        {
            return new Rectangle();
        }

        public void Verlet()
        {
            Vector2 temp;
            for (int cC = 0; cC < 1; cC++)
            {
                for (int i = 0; i < NUMPOINTS; i++)
                {
                    temp = pos[i];

                    // Velocity is pos minus prevpos, so gravity adds 0.098 to the per-step Y
                    // velocity each call.
                    pos[i] += pos[i] - prevpos[i] + gravityForce;

                    prevpos[i] = temp;
                }
            }
        }

        public void updateWaterdrop(Levels level, GameState gamestate)
        {
            List<Block> blocks = level.blocks;
            List<Peg> pegs = level.pegs;
            List<Mountain> mountains = level.mountains;

            // After dropLife (400) updates the drop respawns at its start position, giving a
            // repeating drip.
            if (animCount > dropLife)
            {
                reset();
                animCount = 0;
            }

            // Order matters: integrate, then restore shape, then resolve collisions, so collision
            // pushes are the last word for this step.
            Verlet();//Uses verlet intregation on all the points
            SatisfyConstraints(level, gamestate);

            for (int i = 0; i < 1; i++)
            {
                for (int j = 0; j < blocks.Count; j++)
                {
                    detectAndRelax(blocks[j].pos);
                }
                for (int j = 0; j < pegs.Count; j++)
                {
                    detectAndRelax(pegs[j].pos);
                }
                for (int j = 0; j < mountains.Count; j++)
                {
                    detectAndRelax(mountains[j].pos);
                }
            }

            animCount++;
        }

        //Makes sure each pair of points are within a certain distance of each other
        public void SatisfyConstraints(Levels level, GameState gamestate)
        {
            // 0.5 splits each correction evenly between the two points of a pair.
            float direction = 0.5f;
            float stiffness = 0.5f;

            int iterations = 2;

            for (int i = 0; i < iterations; i++)
            {
                for (int j = 0; j < NUMPOINTS; j++)
                {
                    float clampx = MathHelper.Clamp(pos[j].X, 0, level.levelSize.X);//Clamp the pos within the level boundaries
                    float clampy = MathHelper.Clamp(pos[j].Y, 0, level.levelSize.Y);//Clamp the pos within the level boundaries
                    // Damping grows with how far the point lies outside the level, so points far
                    // off the map lose velocity faster.
                    prevpos[j].Y += (pos[j].Y - prevpos[j].Y) * 0.01f * Math.Abs(clampy - pos[j].Y);// Applies friction to the y axis
                    prevpos[j].X += (pos[j].X - prevpos[j].X) * 0.01f * Math.Abs(clampx - pos[j].X);// Applies friction to the x axis
                    // Only 1% of the overshoot is removed per iteration, so points drift back
                    // rather than snap to the edge.
                    pos[j].X += 0.01f * (clampx - pos[j].X);// Pushes the points back onto the map if they are off
                    pos[j].Y += 0.01f * (clampy - pos[j].Y);
                }

                Vector2 delta = new Vector2();// temp variable

                //Applies the external shape constraint between the center and outer points
                for (int j = 1; j < NUMPOINTS; j++)
                {
                    delta = pos[0] - pos[j];
                    float deltalength = delta.Length();
                    // Fraction of the gap to correct; if a ring point coincides with the center,
                    // deltalength is zero and this yields NaN.
                    float diff = (deltalength - initRadius) / deltalength;
                    pos[j] += delta * stiffness * diff;
                    pos[0] -= delta * stiffness * diff;
                }

                //Determines spacing between each outer point
                float dist = 2 * initRadius * (float)Math.Sin(Math.PI * 2 / ((NUMPOINTS - 1) * 2));

                // Applies the internal shape constraint
                for (int j = 1; j < NUMPOINTS - 1; j++)
                {
                    delta = pos[j] - pos[j + 1];
                    float deltalength = delta.Length();
                    // As above, coincident neighbours divide by zero.
                    float diff = (deltalength - dist) / deltalength;
                    pos[j + 1] += delta * direction * diff;
                    pos[j] -= delta * direction * diff;
                }

                //Last pair of points.  This could have been written as a for loop instead
                delta = pos[NUMPOINTS - 1] - pos[1];
                float deltalength1 = delta.Length();
                float diff1 = (deltalength1 - dist) / deltalength1;
                pos[1] += delta * direction * diff1;
                pos[NUMPOINTS - 1] -= delta * direction * diff1;
            }

        }

        //detects collisions between points and line segments. if there is a collision, push the point out of the segment and apply friction along it
        public void detectAndRelax(Vector2[] points)
        {
            // Only ring points collide; the center is carried along by the shape constraints.
            for (int i = 1; i < NUMPOINTS; i++)
            {
                float tangentialMotion;
                Vector2 center = pos[i];
                Vector2 prevcenter = prevpos[i];
                Vector2 force = pos[i] - prevpos[i];

                Vector2[] normal = new Vector2[4];//Normal vector for each line segment

                // Each obstacle is treated as a quad; edge normals are the edges rotated 90
                // degrees, and points must hold at least four corners. A zero-length edge gives
                // NaN normals.
                normal[0] = points[1] - points[0];
                normal[0] = new Vector2(-normal[0].Y, normal[0].X);
                normal[0].Normalize();
                float[] n0 = new float[4];
                n0[0] = Vector2.Dot(normal[0], points[0]);//Calculate normal constant

                normal[1] = points[2] - points[1];
                normal[1] = new Vector2(-normal[1].Y, normal[1].X);
                normal[1].Normalize();
                n0[1] = Vector2.Dot(normal[1], points[1]);

                normal[2] = points[3] - points[2];
                normal[2] = new Vector2(-normal[2].Y, normal[2].X);
                normal[2].Normalize();
                n0[2] = Vector2.Dot(normal[2], points[2]);

                normal[3] = points[0] - points[3];
                normal[3] = new Vector2(-normal[3].Y, normal[3].X);
                normal[3].Normalize();
                n0[3] = Vector2.Dot(normal[3], points[3]);

                // Find the minimum distance to any of the four line segments
                float mindifference = float.MaxValue;
                int index = 0;
                for (int j = 0; j < 4; j++)
                {
                    float difference = 0;
                    // Penetration depth per edge, clamped at zero; the edge with the smallest
                    // depth is the one the point leaves through.
                    if (n0[j] - Vector2.Dot(center, normal[j]) > difference)
                    {
                        difference = n0[j] - Vector2.Dot(center, normal[j]);
                    }

                    if (difference < mindifference)
                    {
                        mindifference = difference;
                        index = j;
                    }
                }

                //Used to keep the point from getting to close to the line segment
                float sufaceBoundary = 0.001f;
                float floaterBoundary = -3;
                float[] sufaceFloater = new float[4];
                sufaceFloater[0] = floaterBoundary;
                sufaceFloater[1] = floaterBoundary;
                sufaceFloater[2] = floaterBoundary;
                sufaceFloater[3] = floaterBoundary;
                // Only the exit edge gets the tight 0.001 margin; the others use -3, so a point
                // must be over 3 units inside them to count as a hit.
                sufaceFloater[index] = sufaceBoundary;

                float[] n = new float[4];// Calculated normal for each of the four line segments:
                n[0] = Vector2.Dot(center, normal[0]);
                n[1] = Vector2.Dot(center, normal[1]);
                n[2] = Vector2.Dot(center, normal[2]);
                n[3] = Vector2.Dot(center, normal[3]);

                // Checks whether the point is inside the polygon

                if (n[0] < n0[0] + sufaceFloater[0] && n[1] < n0[1] + sufaceFloater[1] && n[2] < n0[2] + sufaceFloater[2] && n[3] < n0[3] + sufaceFloater[3])
                {
                    center += mindifference * normal[index];//Push the point out of the line segment

                    // Tangential component of the velocity along the exit edge.
                    tangentialMotion = Vector2.Dot(new Vector2(normal[index].Y, -normal[index].X), force);

                    // Rebuilding prevpos from only the tangent scaled by frictionCoefficient (1)
                    // keeps sliding motion and removes motion into the surface.
                    prevcenter = center - tangentialMotion * frictionCoefficient * new Vector2(normal[index].Y, -normal[index].X);//Change prevPoints to point back outside of the line segment

                    pos[i] = center;
                    prevpos[i] = prevcenter;
                }
            }

        }
    }
}
