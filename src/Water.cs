/*
 * Simulates a short burst of water as smoothed particles. Each Update computes per-particle
 * density and pressure from neighbour distances, then sums pressure, viscosity, gravity and
 * surface-tension forces and integrates them with half-step velocities. It then pushes particles
 * back inside the level's floor and side edges and out of the four-cornered shapes of blocks,
 * mountains and spouts. All steps share parallel per-particle arrays, so the force passes must run
 * before ComputeAcceleration and the velocity step before the position step. A countdown in
 * lifeCount gives each burst a waiting phase, raises willFire and GameState.newDrip at fixed
 * points, and respawns the particles along the launch line when it reaches zero.
 * SimDetectAndReshapeBlocks reruns a reduced step at a larger timestep to wear down the block
 * sides that particle 0 touches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PrototypeGame02
{
    /// <summary>
    /// Holds one burst of particles; index i in every per-particle array refers to the same
    /// particle.
    /// </summary>
    class Water
    {
        /// <summary>
        /// Only a default: the two-argument constructor overwrites it with nump before sizing every
        /// array, and the arrays are never resized, so raising it later would make the loops run
        /// past their ends.
        /// </summary>
        public int NUM_PARTICLES = 15;
        /// <summary>
        /// Leapfrog state: vel_minushalf and vel_plushalf are the half-step velocities around the
        /// current position, vel is their average, and accel is total force divided by density.
        /// </summary>
        Vector2[] pos, vel, vel_plushalf, vel_minushalf, accel;
        /// <summary>
        /// rho is per-particle density, kept at or above rho_not by ComputeMassDensities, and p is
        /// the pressure derived from it.
        /// </summary>
        float[] rho, p;
        /// <summary>
        /// Filled by the Compute passes and summed in ComputeAcceleration.
        /// </summary>
        Vector2[] fPressure, fViscosity, fGravity, fSurface;
        /// <summary>
        /// Unnormalised surface-normal estimate; its length is compared with l to decide whether
        /// surface tension applies.
        /// </summary>
        Vector2[] nSurface;
        /// <summary>
        /// Threshold on the surface-normal length, set in the constructor as sqrt(rho_not / x),
        /// about 0.0055 with the values below.
        /// </summary>
        float l;
        /// <summary>
        /// Kernel radius: every kernel returns zero for offsets longer than this, and the force
        /// loops skip such neighbours with the same test.
        /// </summary>
        float h = 22.849998f;
        /// <summary>
        /// Read only when computing l.
        /// </summary>
        int x = 20;
        float sigma = 29.12f;
        float mu = 14f;
        /// <summary>
        /// Rest density, which is also the lower clamp on density, so pressure never goes negative.
        /// </summary>
        float rho_not = 0.0006f;
        float k = 64f;
        /// <summary>
        /// Mass of each particle, used in every density and force sum.
        /// </summary>
        float m = 1000f;
        /// <summary>
        /// Timestep of one Update; SimDetectAndReshapeBlocks swaps in 0.2 and restores this value
        /// afterwards.
        /// </summary>
        float delt = 0.1f;
        int maxvel = 150;
        /// <summary>
        /// Padding used twice in detectAndRelax: it grows each particle's 1x1 test box to 21x21 and
        /// moves every block side outward, so particles are held that far from a block.
        /// </summary>
        int growSize = 10;
        /// <summary>
        /// Scales how much normal velocity survives a wall or block contact; DetectCollision has a
        /// worked case.
        /// </summary>
        float returnCoef = 0.8f;
        int willFireInstant = 20; // How much lifeCount increases before trail will fire

        /// <summary>
        /// Field values keyed by integer grid cell, rebuilt from scratch by HashMetaBalls.
        /// </summary>
        Dictionary<Vector2, float> metaBalls = new Dictionary<Vector2, float>();
        /// <summary>
        /// Set only by the seven-argument constructor, and Draw needs it.
        /// </summary>
        Texture2D WaterSprite;
        /// <summary>
        /// X is the right wall; twice Y is the floor used by DetectCollision.
        /// </summary>
        Vector2 LevelSize;


        /// <summary>
        /// Number of updates per cycle; only when positive do the post-step countdown and respawn
        /// run.
        /// </summary>
        public int life;
        /// <summary>
        /// Counts down once per Update, including waiting updates, and drives the spout check and
        /// the sprite fade.
        /// </summary>
        public int lifeCount;
        /// <summary>
        /// Number of updates at the start of each cycle in which Update only counts down and leaves
        /// the particles as they are.
        /// </summary>
        public int Delay;

        /// <summary>
        /// Draw has code only for Sprites, and nothing in this class changes this field.
        /// </summary>
        DrawType RenderType = DrawType.Sprites;
        /// <summary>
        /// Shared by every instance for the spawn jitter in ResetWater.
        /// </summary>
        static Random rand = new Random();
        
        public Vector2 initPosition;
        public Vector2 initVelocity;

        /// <summary>
        /// Selects the drawing path; MetaBalls and Particles have no branch in Draw.
        /// </summary>
        enum DrawType {MetaBalls, Particles, Sprites};
        /// <summary>
        /// Set by Update 20 updates before a simulated phase begins; nothing in this class clears
        /// it.
        /// </summary>
        public bool willFire;

        /// <summary>
        /// Constructor bodies run from the two-argument one outward: arrays are built first, then
        /// life and spawn data are set and ResetWater runs, then Delay, and last the sprite.
        /// </summary>
        public Water(Vector2 levelsize, int nump, Vector2 InitPosition, Vector2 InitVelocity, int Life, int delay, Texture2D waterSprite):this(levelsize,nump,InitPosition,InitVelocity,Life,delay)
        {
            WaterSprite = waterSprite;
        }
        public Water(Vector2 levelsize, int nump, Vector2 InitPosition, Vector2 InitVelocity, int Life, int delay)
            : this(levelsize, nump, InitPosition, InitVelocity, Life)
        {
            // Assigned after ResetWater has already run, which is fine because ResetWater does not
            // read Delay.
            Delay = delay;
        }
        public Water(Vector2 levelsize, int nump, Vector2 InitPosition, Vector2 InitVelocity, int Life)
            : this(levelsize, nump)
        {
            life = Life;
            // life and both spawn values must be set before ResetWater, which reads all three.
            initPosition = InitPosition;
            initVelocity = InitVelocity;
            ResetWater();
        }
        /// <summary>
        /// Force and acceleration arrays start at zero and densities at rho_not, so an early
        /// ComputeAcceleration divides by a positive value. The diagonal positions (300,320),
        /// (302,322) and so on are replaced by ResetWater when a longer constructor is used.
        /// </summary>
        public Water(Vector2 levelsize, int nump)
        {
            l = (float)Math.Sqrt(rho_not / x);
            NUM_PARTICLES = nump;
            pos = new Vector2[NUM_PARTICLES];
            vel = new Vector2[NUM_PARTICLES];
            vel_plushalf = new Vector2[NUM_PARTICLES];
            vel_minushalf = new Vector2[NUM_PARTICLES];
            accel = new Vector2[NUM_PARTICLES];
            fPressure = new Vector2[NUM_PARTICLES];
            fViscosity = new Vector2[NUM_PARTICLES];
            fGravity = new Vector2[NUM_PARTICLES];
            fSurface = new Vector2[NUM_PARTICLES];
            nSurface = new Vector2[NUM_PARTICLES];
            rho = new float[NUM_PARTICLES];
            p = new float[NUM_PARTICLES];
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                rho[i] = rho_not;
                pos[i] = new Vector2(300f + 2f * i, 320f + 2f * i);
                vel[i] = new Vector2(0, 0);
                vel_plushalf[i] = new Vector2(0, 0);
                vel_minushalf[i] = new Vector2(0, 0);
            }
            LevelSize = levelsize;
        }
        public void ResetWater()
        {
            // Uses the jittered layout.
            ResetWater(true);
        }
        /// <summary>
        /// Places the particles on a line through initPosition parallel to initVelocity. With angle
        /// = atan(-vy/vx), the step (cos a, -sin a) points along the velocity line toward positive
        /// X, and particle i lies (i - NUM_PARTICLES/2) steps from initPosition, using integer
        /// division. With 15 particles the offsets run from -7 to +7 unit steps.
        /// </summary>
        public void ResetWater(bool randomPos)
        {
            // Restarting the countdown means every respawn begins with a fresh waiting phase in
            // Update.
            lifeCount = life;
            float angle = (float)Math.Atan(-initVelocity.Y / initVelocity.X);
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                if (randomPos)
                {
                    // rand.Next(5) - 2 adds an independent integer jitter from -2 to +2 on each
                    // axis.
                    pos[i] = initPosition 
                        + new Vector2((float)-(NUM_PARTICLES / 2 * Math.Cos(angle)), (float)(NUM_PARTICLES / 2 * Math.Sin(angle))) 
                        + new Vector2(rand.Next(5) - 2
                         + (float)(i * Math.Cos(angle)), rand.Next(5) - 2
                         - (float)(i * Math.Sin(angle)));
                }
                else
                {
                    pos[i] = initPosition
                        + new Vector2((float)-(NUM_PARTICLES / 2 * Math.Cos(angle)), (float)(NUM_PARTICLES / 2 * Math.Sin(angle)))
                        + new Vector2((float)(i * Math.Cos(angle)), -(float)(i * Math.Sin(angle)));
                }
                // All three velocity arrays get the same value, so vel starts as the exact average
                // of the two half-step velocities.
                vel[i] = initVelocity;
                vel_plushalf[i] = initVelocity;
                vel_minushalf[i] = initVelocity;
            }
        }
        /// <summary>
        /// Works on a copy of the rectangle shrunk by 5 on every side, so width and height drop by
        /// 10, and returns at the first particle whose truncated position falls inside it.
        /// </summary>
        public bool RectDropletCollision(Rectangle testrect)
        {
            testrect.Inflate(-5, -5);
            foreach (Vector2 particle in pos)
            {
                if (testrect.Intersects(new Rectangle((int)particle.X, (int)particle.Y, 1, 1)))
                    return true;
            }
            return false;
        }
        public void SimDetectAndReshapeBlocks(Levels thislevel,WaterSpout thisspout)
        {
            // Holds each (block index, side index) pair once across all 50 steps, so a side
            // shrinks by at most 1 per call however often it is touched. Particle positions and
            // velocities keep the outcome of the steps.
            List<Vector2> errodedBlockedges = new List<Vector2>();

            // Do a number of realtive rapid updates, but without decreasing the lifecount
            float orig_delt = delt;
            int orig_lifeCount = lifeCount;
            // Erosion runs 50 fixed steps at a larger timestep and then restores delt and
            // lifeCount, so the normal Update timestep and life are left unchanged. The density,
            // pressure and force passes are not rerun here, so the forces from the last full
            // Update are reused.
            delt = .2f;
            for (int i = 0; i < 50; i++)
            {  
                UpdateAndNoteEdges(thislevel,thisspout,errodedBlockedges);
            }
            delt = orig_delt;
            lifeCount = orig_lifeCount;

            // Apply the changes to the blocks
            foreach (Vector2 thisedge in errodedBlockedges)
            {
                // The side index is the j from detectAndRelax: the side from corner j to corner
                // j+1, with 3 wrapping to 0. Shrinking waits until all steps are done, so blocks
                // keep their shape during the simulation.
                thislevel.blocks[(int)thisedge.X].ShrinkEdge((int)thisedge.Y, 1);
                // A block narrower or shorter than 10 is switched off, which removes it from later
                // collision passes because they all skip inactive blocks.
                if (thislevel.blocks[(int)thisedge.X].size.X < 10 || thislevel.blocks[(int)thisedge.X].size.Y < 10)
                {
                    thislevel.blocks[(int)thisedge.X].active = false;
                }
            }
        }

        
        /// <summary>
        /// A reduced step: only particle 0's gravity is refreshed, while density, pressure and the
        /// other forces stay as the last full Update left them. Blocks are tested with onePoint
        /// set, so only particle 0 can push against or erode them; mountains and spouts still test
        /// every particle.
        /// </summary>
        public void UpdateAndNoteEdges(Levels level, WaterSpout thisspout, List<Vector2> errodedBlockedges)
        {
            fGravity[0] = new Vector2(0, rho[0] * 9.8f);
            ComputeAcceleration();
            AdvanceVelocity();
            AdvancePosition();
            DetectCollision();
            //Every point will push the mountain away (rigid bodies)
            List<int> edgesHit = new List<int>();
            for (int i = 0; i < level.blocks.Count; i++)
            {
                if (level.blocks[i].active)
                {
                    edgesHit = detectAndRelax(level.blocks[i].pos, true);
                    for (int j = 0; j < edgesHit.Count; j++)
                    {
                        // Pairs are stored as Vector2(block, side) and compared by value, which
                        // skips duplicates across steps.
                        if (!errodedBlockedges.Contains(new Vector2(i, edgesHit[j])))
                        {
                            errodedBlockedges.Add(new Vector2(i, edgesHit[j]));
                        }
                    }
                }
            }

            foreach (Mountain m in level.mountains)
            {
                detectAndRelax(m.pos);
            }
            foreach (WaterSpout m in level.waterspout)
            {
                // Its own spout is skipped while lifeCount is within 40 of life; Update measures
                // the same window from life - Delay.
                if(!m.Equals(thisspout) || this.lifeCount < this.life-40)// Don't let the active water hit its spout
                    detectAndRelax(m.pos);
            }

            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                // Since vel is the average of the half-step velocities, 2*vel - vel_minushalf
                // equals vel_plushalf unless a collision changed vel or vel_minushalf; this
                // carries those changes into the value the next step starts from.
                vel_plushalf[i] = 2f * vel[i] - vel_minushalf[i];
                vel_minushalf[i] = vel_plushalf[i];
            }
            if (life > 0)
            {
                // This also advances the countdown during the erosion pass, which
                // SimDetectAndReshapeBlocks restores afterwards.
                lifeCount--;
                if (lifeCount == 0)
                {
                    ResetWater();
                }
            }
        }
        /// <summary>
        /// Order matters: densities feed pressure, both feed the pressure force, all forces feed
        /// acceleration, and collisions run after the move so they correct the new positions.
        /// </summary>
        public void Update(Levels level, WaterSpout thisspout, GameState gamestate)
        {
            // Sets willFire 20 updates before the first simulated update of a phase. With life 100
            // and Delay 30 it fires at lifeCount 90, and twenty waiting updates follow before
            // simulation starts at 70. With Delay 5 it fires at lifeCount 15: fifteen more updates
            // reach zero and respawn, then five waiting updates follow.
            if ((Delay >= willFireInstant && lifeCount - willFireInstant == life - Delay)
                ||(Delay < willFireInstant && lifeCount == willFireInstant - Delay))
                willFire = true;

            // Waiting phase: while lifeCount is above life - Delay, only the countdown advances.
            if (lifeCount > life - Delay)
            {
                lifeCount--;
                return;
            }
            ComputeMassDensities();
            ComputePressure();
            ComputePressureForce();
            ComputeViscosityForce();
            ComputeGravityForce();
            ComputeSurfaceNormal();
            ComputeSurfaceTensionForce();
            ComputeAcceleration(); 
            AdvanceVelocity();
            AdvancePosition();
            DetectCollision();
            //Every point will push the mountain away (rigid bodies)
            foreach (Block b in level.blocks)
            {
                if (b.active)
                {
                    // The returned side list is ignored here; only SimDetectAndReshapeBlocks
                    // erodes blocks.
                    detectAndRelax(b.pos);
                }
            }
            foreach (Mountain m in level.mountains)
            {
                detectAndRelax(m.pos);
            }
            foreach (WaterSpout m in level.waterspout)
            {
                if (!m.Equals(thisspout) || this.lifeCount < this.life-Delay-40)// Don't let the active water hit its spout
                    detectAndRelax(m.pos);
            }
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                vel_plushalf[i] = 2f * vel[i] - vel_minushalf[i];
                vel_minushalf[i] = vel_plushalf[i];
            }
            if (life > 0)
            {
                lifeCount--;
                if (lifeCount == 0)
                {
                    ResetWater();
                }
                // After the decrement this holds only on the first simulated update of a cycle:
                // with life 100 and Delay 10, the update that starts at lifeCount 90 ends at 89
                // and raises newDrip.
                if (lifeCount == life - Delay - 1)
                {
                    gamestate.newDrip = true;
                }
            }
        }
        /// <summary>
        /// Sums m times W_Default over every other particle, leaving out the particle's own
        /// contribution; the local p hides the pressure array inside this method.
        /// </summary>
        public void ComputeMassDensities()
        {
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                float p = 0;
                for (int j = 0; j < NUM_PARTICLES; j++)
                {
                    if (i != j)
                    {
                        p += m * W_Default(pos[i] - pos[j]);
                    }
                }
                // A floor of rho_not keeps pressure non-negative and every later division by rho
                // away from zero; an isolated particle ends at exactly rho_not and zero pressure.
                rho[i] = MathHelper.Clamp(p, rho_not, float.MaxValue);// Add a clamp here so ZS don't go to negative 
            }
        }
        public void ComputePressure()
        {
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                // Linear in density: with k = 64, a density 0.01 above rest gives pressure 0.64.
                p[i] = k * (rho[i] - rho_not);
            }
        }
        public void ComputePressureForce()
        {
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                Vector2 sum = new Vector2(0, 0);
                for (int j = 0; j < NUM_PARTICLES; j++)
                {
                    if (i != j)//Particles don't interact with themselves
                    {
                        if ((pos[i] - pos[j]).Length() < h)
                        {
                            // Uses m*(p_i/rho_i^2 + p_j/rho_j^2) times the pressure-kernel
                            // gradient, and the total is scaled by -rho_i; coincident particles
                            // get a tiny random push from GradW_Pressure.
                            sum += GradW_Pressure(pos[i] - pos[j]) * (p[i] / (rho[i] * rho[i]) + p[j] / (rho[j] * rho[j]))*m;
                        } 
                    }
                }
                fPressure[i] = -rho[i] * sum;
            }
        }
        public void ComputeViscosityForce()
        {
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                Vector2 sum = new Vector2(0, 0);
                for (int j = 0; j < NUM_PARTICLES; j++)
                {
                    if (i != j)//Particles don't interact with themselves
                    {
                        if ((pos[i] - pos[j]).Length() < h)
                        {
                            // LaplaceW_Viscosity is non-negative inside h, so each neighbour pulls
                            // particle i's velocity toward its own.
                            sum += LaplaceW_Viscosity(pos[i] - pos[j]) * (vel[j] - vel[i])*m / rho[j];
                        } 
                    }
                }
                fViscosity[i] = mu*sum;
            }
        }
        public void ComputeGravityForce()
        {
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                //For this simulation, everything is heavy.
                fGravity[i] = new Vector2(0, rho[i] * 9.8f);
            }
        }
        public void ComputeSurfaceNormal()
        {
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                Vector2 sum = new Vector2(0, 0);
                for (int j = 0; j < NUM_PARTICLES; j++)
                {
                    if (i != j)//Particles don't interact with themselves
                    {
                        if ((pos[i] - pos[j]).Length() < h)
                        {
                            // Sums neighbour-weighted kernel gradients; the vector is long near
                            // the edge of the fluid, where neighbours sit on one side only.
                            sum += (m/rho[j])*GradW_Default(pos[i] - pos[j]);
                        } 
                    }
                }
                nSurface[i] = sum;
            }
        }
        public void ComputeSurfaceTensionForce()
        {
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                // Interior particles have nearly cancelling gradients and a short normal; only
                // those above l get tension, which also avoids dividing by a zero-length normal
                // below.
                if (nSurface[i].Length() > l)
                {
                    float sum = 0;
                    for (int j = 0; j < NUM_PARTICLES; j++)
                    {
                        // Unlike the other sums, this one has no i != j test, so the particle's
                        // own kernel value is included.
                        if ((pos[i] - pos[j]).Length() < h)
                        {
                            sum += (m / rho[j]) * LaplaceW_Default(pos[i] - pos[j]);
                        }
                    }
                    // The force acts along the unit normal, scaled by -sigma times the Laplacian
                    // sum.
                    fSurface[i] = -(sigma * sum)*(nSurface[i] / nSurface[i].Length());
                }
                else
                {
                    fSurface[i] = new Vector2(0, 0);
                }
            }
        }
        public void ComputeAcceleration()
        {
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                accel[i] = (fPressure[i] + fViscosity[i] + fGravity[i] + fSurface[i]) / rho[i];
            }
        }
        public void AdvanceVelocity()
        {
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                //Cap the velocity so there aren't any massive jumps. (Breaks RK)
                if (vel_plushalf[i].Length() > maxvel)
                {
                    // Clamping keeps the direction: (0, 300) becomes (0, 150).
                    vel_plushalf[i].Normalize();
                    vel_plushalf[i] *= maxvel;
                }
                if (vel_minushalf[i].Length() > maxvel)
                {
                    vel_minushalf[i].Normalize();
                    vel_minushalf[i] *= maxvel;
                }

                // With delt 0.1 and only gravity acting, the half-step velocity gains 0.98 per
                // update; vel is the midpoint of the old and new half-step values.
                vel_plushalf[i] = vel_minushalf[i] + delt * accel[i];
                vel[i] = (vel_minushalf[i] + vel_plushalf[i]) / 2f;
            }
        }
        public void AdvancePosition()
        {
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                // A half-step speed of 150 moves a particle 15 units per update.
                pos[i] += delt * vel_plushalf[i];
            }
        }
        /// <summary>
        /// Handles three edges: the floor at twice LevelSize.Y, the right edge at LevelSize.X and
        /// the left edge at 0; there is no top boundary.
        /// </summary>
        public void DetectCollision()
        {
            //Bottom Edge of screen
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                if (pos[i].Y > 2f*LevelSize.Y)
                {
                    // Removes a share of the normal velocity set by depth against distance
                    // travelled: with vel (0, 100), delt 0.1 and depth 5 the factor is 1 -
                    // 0.8*5/10 = 0.6, so vel.Y drops to 40 and X is unchanged.
                    vel[i] += -(1 - returnCoef*
                        (Math.Abs(pos[i].Y - 2f * LevelSize.Y)) / (delt * vel[i].Length()))
                        * Vector2.Dot(vel[i], new Vector2(0, 1))*(new Vector2(0,1));
                        
                    // vel_plushalf is rebuilt from the corrected vel so the half-step sync at the
                    // end of Update keeps the reduced speed; the particle is then placed on the
                    // boundary.
                    vel_plushalf[i] = 2f*vel[i] - vel_minushalf[i];
                    pos[i].Y = 2f * LevelSize.Y;
                }
            }
            //Right Edge of screen
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                if (pos[i].X > LevelSize.X)
                {
                    vel[i] += -(1 - returnCoef*(Math.Abs(pos[i].X - LevelSize.X)/( delt * vel[i].Length())))
                        *Vector2.Dot(vel[i], new Vector2(1, 0))*new Vector2(1,0);
                    
                    vel_plushalf[i] = 2f*vel[i] - vel_minushalf[i];
                    pos[i].X = LevelSize.X;
                }
            }
            //Left Edge of screen
            for (int i = 0; i < NUM_PARTICLES; i++)
            {
                if (pos[i].X < 0f)
                {
                    vel[i] += -(1 - returnCoef * (Math.Abs(pos[i].X - 0f) / (delt * vel[i].Length())))
                        *Vector2.Dot(vel[i], new Vector2(-1, 0))*new Vector2(-1, 0);
                    vel_plushalf[i] = 2f*vel[i] - vel_minushalf[i];
                    pos[i].X = 0f;
                }
            }
        }
        /// <summary>
        /// Axis-aligned box around the first four points, with coordinates truncated; the array
        /// needs at least four entries. For (10.7, 5), (30, 5.2), (30, 20) and (10, 20) the result
        /// is X 10, Y 5, width 20, height 15.
        /// </summary>
        public Rectangle Rectangle(Vector2[] points)
        {
            int x1 = int.MaxValue, y1 = int.MaxValue, x2 = int.MinValue, y2 = int.MinValue;
            for (int j = 0; j < 4; j++)
            {
                if (points[j].X < x1)
                {
                    x1 = (int)points[j].X;
                }
                if (points[j].X > x2)
                {
                    x2 = (int)points[j].X;
                }
                if (points[j].Y < y1)
                {
                    y1 = (int)points[j].Y;
                }
                if (points[j].Y > y2)
                {
                    y2 = (int)points[j].Y;
                }
            }
            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }
        public List<int> detectAndRelax(Vector2[] points)
        {
            // Tests every particle and pushes each one out.
            return detectAndRelax(points, false);
        }
        /// <summary>
        /// Pushes particles out of a four-cornered shape whose corners are given in order, and
        /// returns the sides used. A cheap test comes first: the particle's box, grown to 21x21,
        /// must meet the shape's bounding box.
        /// </summary>
        public List<int> detectAndRelax(Vector2[] points, bool onePoint)
        {
            List<int> edgesHit = new List<int>();
            Vector2 position;
            Rectangle blockrect = Rectangle(points);
            Rectangle waterrect = new Rectangle();
            int numparticle = NUM_PARTICLES;//Would be interesting to alter to see differnces
            if (onePoint)
            {
                numparticle = 1;
            }
            for (int i = 0; i < numparticle; i++)
            {
                waterrect = new Rectangle((int)pos[i].X, (int)pos[i].Y, 1, 1);
                waterrect.Inflate(growSize, growSize);
                if (waterrect.Intersects(blockrect))
                {
                    position = pos[i];
                    //Compute the vectors pointing in the inward normal direction:
                    Vector2[] xn = new Vector2[4];
                    xn[0] = (points[1] - points[0]);
                    // Turning an edge (ex, ey) into (-ey, ex) gives its perpendicular; xn[j]
                    // belongs to the side from corner j to corner j+1, and side 3 closes back to
                    // corner 0.
                    xn[0] = new Vector2(-xn[0].Y, xn[0].X);
                    xn[0].Normalize();
                    float[] c = new float[4];
                    // c[j] puts side j's line at dot(xn[j], corner j), then shifts it growSize
                    // further along xn[j], so the shape acts 10 units larger on every side.
                    c[0] = Vector2.Dot(xn[0], points[0])+growSize;

                    xn[1] = (points[2] - points[1]);
                    xn[1] = new Vector2(-xn[1].Y, xn[1].X);
                    xn[1].Normalize();
                    c[1] = Vector2.Dot(xn[1], points[1])+growSize;

                    xn[2] = (points[3] - points[2]);
                    xn[2] = new Vector2(-xn[2].Y, xn[2].X);
                    xn[2].Normalize();
                    c[2] = Vector2.Dot(xn[2], points[2])+growSize;

                    xn[3] = (points[0] - points[3]);
                    xn[3] = new Vector2(-xn[3].Y, xn[3].X);
                    xn[3].Normalize();
                    c[3] = Vector2.Dot(xn[3], points[3])+growSize;

                    float shortestdist = float.MaxValue; //Which wall is closest
                    int shortestwall = 0;
                    for (int j = 0; j < 4; j++)//Find closest wall
                    {
                        float dist = 0;
                        // dist is how far the particle must move along xn[j] to reach side j's
                        // shifted line, floored at zero, so a side the particle is already beyond
                        // scores 0 and wins; ties keep the lowest index.
                        if (c[j] - Vector2.Dot(position, xn[j]) > dist)
                        {
                            dist = c[j] - Vector2.Dot(position, xn[j]);
                        }

                        if (dist < shortestdist)
                        {
                            shortestdist = dist;
                            shortestwall = j;
                        }
                    }
                    float normalaxis = .001f; // How far away to place it from the wall
                    float otheraxis = -3f; //How far away to place it along the wall
                    float[] aligncoef = new float[4];
                    aligncoef[0] = otheraxis;
                    aligncoef[1] = otheraxis;
                    aligncoef[2] = otheraxis;
                    aligncoef[3] = otheraxis;
                    // The chosen side allows +0.001, while the other three require the particle to
                    // be at least 3 units short of their lines, so a particle grazing a
                    // neighbouring side does not count as inside.
                    aligncoef[shortestwall] = normalaxis;//In the normal direction
                    float[] ws = new float[4];
                    ws[0] = Vector2.Dot(position, xn[0]);
                    ws[1] = Vector2.Dot(position, xn[1]);
                    ws[2] = Vector2.Dot(position, xn[2]);
                    ws[3] = Vector2.Dot(position, xn[3]);
                    if (ws[0] < c[0] + aligncoef[0] && ws[1] < c[1] + aligncoef[1] && ws[2] < c[2] + aligncoef[2] && ws[3] < c[3] + aligncoef[3])//Is it in the block?
                    {
                        position += shortestdist * xn[shortestwall];//Perturb normal to the wall closest to it to push it back out (and a little delta for the other components)
                        // Uses the same damping as DetectCollision, with the push distance as
                        // depth, on both vel and vel_minushalf, so the half-step sync in the
                        // caller keeps the reduced normal speed.
                        vel[i] += -(1 - returnCoef * ((pos[i] - position).Length() / (delt * vel[i].Length())))
                            * Vector2.Dot(vel[i], xn[shortestwall]) *xn[shortestwall];

                        vel_minushalf[i] += -(1 - returnCoef * ((pos[i] - position).Length() / (delt * vel_minushalf[i].Length())))
                            * Vector2.Dot(vel_minushalf[i], xn[shortestwall]) * xn[shortestwall];

                        pos[i] = position;

                        // Each side index appears once, in the order first hit.
                        if (!edgesHit.Contains(shortestwall))
                        {
                            edgesHit.Add(shortestwall);
                        }
                    }
                }
            }
            return edgesHit; // This will return any edges that were hit during the relaxation.
        }
        /// <summary>
        /// The density kernel, 315/(64 pi h^9) times (h^2 - r^2)^3, is largest at r = 0 and falls
        /// to zero at r = h.
        /// </summary>
        public float W_Default(Vector2 x)
        {
            if (x.Length() > h)
            {
                return 0f;
            }
            //Equation in the writeup, not in the simulation because for that one step to count, I'd have to distinguish r == 0 and other cases in here
            //  (Thus making this function useless for anything else)
            return 315f / (64f * (float)Math.PI * (float)Math.Pow(h, 9))
                * (float)Math.Pow(h * h - x.Length() * x.Length(), 3);
            
        }
        public Vector2 GradW_Default(Vector2 x)
        {
            if (x.Length() > h)
            {
                return new Vector2(0f, 0f);
            }
            // -945/(32 pi h^9) times (h^2 - r^2)^2 times the offset; since the offset runs from
            // the neighbour to particle i, the result points toward the neighbour.
            return (-945f * x) / (32f * (float)Math.PI * (float)Math.Pow(h, 9)) *
                (float)Math.Pow(h * h - x.Length() * x.Length(), 2);
        }
        /// <summary>
        /// Negative for r below sqrt(3/7)*h, about 14.96 here, and positive from there out to h.
        /// </summary>
        public float LaplaceW_Default(Vector2 x)
        {
            if (x.Length() > h)
            {
                return 0f;
            }
            return (-945) / (32 * (float)Math.PI * (float)Math.Pow(h, 9))
                * (h * h - x.Length() * x.Length()) * (3 * h * h - 7 * x.Length() * x.Length());
        }
        /// <summary>
        /// 15/(pi h^6) times (h - r)^3, sharply peaked at zero distance.
        /// </summary>
        public float W_Pressure(Vector2 x)
        {
            if (x.Length() > h)
            {
                return 0f;
            }
            return 15f / (float)(Math.PI * Math.Pow(h, 6))
                * (float)Math.Pow(h - x.Length(), 3);
        }
        /// <summary>
        /// -45/(pi h^6) times (h - r)^2 times the unit offset, strongest at close range.
        /// </summary>
        public Vector2 GradW_Pressure(Vector2 x)
        {
            if (x.Length() > h)
            {
                return new Vector2(0f, 0f);
            }
            // Coincident particles have no direction, so a random whole-degree angle with a length
            // from 0 to 0.00009 is returned; a fresh Random is created for each such call.
            if (x.Length() == 0)
            {
                Random rand = new Random();

                double angle = Math.PI * rand.Next(360) / 180;
                return (float)rand.Next(10) / 100000 * new Vector2((float)Math.Sin(angle), (float)Math.Cos(angle));
            }
            return -45f * (float)Math.Pow(h - x.Length(), 2) * x
                / ((x.Length() + float.Epsilon) * (float)Math.PI * (float)Math.Pow(h, 6));
        }
        public float LaplaceW_Pressure(Vector2 x)
        {
            if (x.Length() > h)
            {
                return 0f;
            }
            // -90/(pi h^6 r) times (h - r)(h - 2r); it changes sign at r = h/2.
            return -90 / (x.Length() * (float)(Math.PI * Math.Pow(h, 6)))
                * (h - x.Length()) * (h - 2f * x.Length());
        }
        public float W_Viscosity(Vector2 x)
        {
            if (x.Length() > h)
            {
                return 0f;
            }
            // Viscosity kernel written in r/h terms, with a h/(2r) term that grows without bound
            // as r approaches zero.
            return (15f * (-(float)Math.Pow(x.Length(), 3) / (2f * (float)Math.Pow(h, 3))
                + (float)Math.Pow(x.Length(), 2) / (float)Math.Pow(h, 3) + h / (2f * x.Length()) - 1f))
                / (2f * (float)Math.PI * (float)Math.Pow(h, 3));
        }
        public Vector2 GradW_Viscosity(Vector2 x)
        {
            if (x.Length() > h)
            {
                return new Vector2(0f, 0f);
            }
            // Gradient of W_Viscosity along the offset vector, with the same inverse-distance
            // growth near zero.
            return (15*x * (-3 * x.Length() / (2f * (float)Math.Pow(h, 3)) + 2 / (float)Math.Pow(h, 2)
                - h / (2 * (float)Math.Pow(x.Length(), 3)))) / (2f * (float)Math.PI * (float)Math.Pow(h, 3));
        }
        public float LaplaceW_Viscosity(Vector2 x)
        {
            if (x.Length() > h)
            {
                return 0f;
            }
            // 45(h - r)/(pi h^6), which falls linearly to zero at h and is never negative inside
            // it.
            return (45 * (h - x.Length())) / (float)(Math.PI * Math.Pow(h, 6));
        }
        /// <summary>
        /// Builds a field on integer cells: around each particle's rounded position it visits 19x19
        /// cells, offsets -9 to +9, adding 1/d^2 to the exact particle position. The rounded cell
        /// itself gets a fixed 100. For a particle at (10.4, 5), cell (10, 5) gains 100 and (11, 5)
        /// gains 1/0.36, about 2.78; overlapping particles add into the same cells.
        /// </summary>
        public void HashMetaBalls()
        {
            int gridlength = 19;//Should be odd, this is the side length of the grid overlap
            metaBalls.Clear();
            Vector2 bin;
            Vector2 thiscenter;
            float v;
            foreach (Vector2 thisparticle in pos)
            {
                // For each particle, find the 19x19 metaballs that could effect it
                for (int i = 0; i < gridlength; i++)
				{
                    for (int j = 0; j < gridlength; j++)
                    {
                        // Math.Round sends halves to the even integer, so 2.5 becomes 2.
                        thiscenter = new Vector2((float)Math.Round(thisparticle.X), (float)Math.Round(thisparticle.Y));
                        bin = thiscenter + new Vector2((int)(i - (float)Math.Floor((double)gridlength / 2)), (int)(j - (float)Math.Floor((double)gridlength / 2)));
                        // The metaball will be some function of the distance between the center of the mass and the particle
                        if (bin.X == thiscenter.X && bin.Y == thiscenter.Y)
                        {
                            v = 100;
                        }
                        else
                        {
                            v = (1 / ((bin.X - thisparticle.X) * (bin.X - thisparticle.X) + (bin.Y - thisparticle.Y) * (bin.Y - thisparticle.Y)));
                        }
                        if (metaBalls.ContainsKey(bin))
                        {
                            // Removing and re-adding amounts to adding v to the stored value.
                            float oldparticleval = metaBalls[bin];
                            metaBalls.Remove(bin);
                            metaBalls.Add(bin, oldparticleval + v);
                        }
                        else
                        {
                            metaBalls.Add(bin, v);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each particle is drawn 19x19 with its top-left 9 units up and left of its truncated
        /// position, centring the sprite on it, using the whole texture as source.
        /// </summary>
        public void Draw(BasicEffect renderer, GraphicsDevice GD, SpriteBatch spritebatch, Matrix TransMatrix,float depth)
        {
            Color water_color = Color.White;
            if (RenderType == DrawType.Sprites)
            {
                byte alpha = 255;
                // Opacity stays at 255 while lifeCount is 100 or more and below that falls
                // linearly toward 50: lifeCount 40 gives 50 + 205*0.4 = 132.
                float percent = lifeCount/100f;
                if (lifeCount < 100)
                    alpha = (byte)MathHelper.Lerp(50, alpha, percent);
                water_color.A = alpha;
                for (int i = 0; i < NUM_PARTICLES; i++)
                {

                    spritebatch.Draw(WaterSprite,
                    new Rectangle(
                    (int)pos[i].X - 9,
                    (int)pos[i].Y - 9,
                    19, 19),
                    new Rectangle(0, 0,
                        WaterSprite.Width, WaterSprite.Height),
                        water_color, 0,
                    new Vector2(0, 0),
                    SpriteEffects.None, depth+.01f);
                }
            }

        }
    }
}
