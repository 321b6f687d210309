/*
 * Wraps one Water emitter in a Peg body. The constructors set the peg's angle from the initial
 * velocity and build the Water at the same position. The other methods forward collision tests,
 * updates, block reshaping and water drawing to that Water, passing this spout where one is asked
 * for. Draw renders the spout sprite itself and shakes it by about a pixel during a window of the
 * water's cycle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace PrototypeGame02
{
    /// <summary>
    /// A waterSpout is a Peg shape that creates waters at a certain rate
    /// </summary>
    class WaterSpout : Peg
    {
        public Water WaterChunk;
        public WaterSpout(Vector2 position, float Angle, Viewport viewport, Texture2D inputSheet, Rectangle inputsheetRectangle, Vector2 Size, Vector2 levelsize, int numparticles, Vector2 initvelocity, int lifespan, int delay, Texture2D waterSprite)
            : this(position, Angle, viewport, inputSheet, inputsheetRectangle, Size, levelsize, numparticles, initvelocity, lifespan, delay)
        {
            // Replaces the Water built by the chained constructor with one that also gets the
            // sprite.
            WaterChunk = new Water(levelsize, numparticles, position, initvelocity, lifespan, delay, waterSprite);
        }
        /// <summary>
        /// The peg angle is -atan2(vy, vx) - π/2, so (0,-1) gives 0, an unrotated peg, and (1,0)
        /// gives -π/2.
        /// </summary>
        public WaterSpout(Vector2 position, float Angle, Viewport viewport, Texture2D inputSheet, Rectangle inputsheetRectangle, Vector2 Size, Vector2 levelsize, int numparticles, Vector2 initvelocity, int lifespan, int delay)
            : base(position, -(float)Math.Atan2(initvelocity.Y, initvelocity.X) - (float)(Math.PI) / 2, viewport, inputSheet, inputsheetRectangle, Size)
        {
            WaterChunk = new Water(levelsize, numparticles, position, initvelocity, lifespan, delay);
        }

        /// <summary>
        /// Same placement, but the Water is built without a delay.
        /// </summary>
        public WaterSpout(Vector2 position, float Angle, Viewport viewport, Texture2D inputSheet, Rectangle inputsheetRectangle, Vector2 Size, Vector2 levelsize, int numparticles, Vector2 initvelocity, int lifespan)
            : base(position, -(float)Math.Atan2(initvelocity.Y, initvelocity.X) - (float)(Math.PI) / 2, viewport, inputSheet, inputsheetRectangle, Size)
        {
            WaterChunk = new Water(levelsize, numparticles, position, initvelocity, lifespan);
        }


        public bool RectDropletCollision(Rectangle testrect)
        {
            return WaterChunk.RectDropletCollision(testrect);
            
        }

        public void Update(Levels level, GameState gamestate)
        {
            WaterChunk.Update(level, this, gamestate);
        }

        public void SimDetectAndReshapeBlocks(Levels thislevel)
        {
            WaterChunk.SimDetectAndReshapeBlocks(thislevel, this);
        }
        
        public void DrawWater(BasicEffect renderer, GraphicsDevice GD, SpriteBatch spritebatch, Matrix TransMatrix, float depth)
        {
            WaterChunk.Draw(renderer, GD, spritebatch, TransMatrix, depth);

        }
        public void Draw(BasicEffect renderer, GraphicsDevice GD, SpriteBatch spritebatch, Matrix TransMatrix, float depth)
        {
            float amp = 2;
            float frequency = .8f;
            
            int x, y;
            //Vertical Bounce
            int offsetThreshold = 20;
            // With Delay 20 or more, the spout shakes while lifeCount runs from life - Delay to
            // life - Delay + 20; for example, life 100 and Delay 30 give 70 to 90. With a smaller
            // Delay, it shakes while lifeCount is at most 20 - Delay or at least life - Delay.
            if ((WaterChunk.Delay >= offsetThreshold && WaterChunk.lifeCount - offsetThreshold <= WaterChunk.life - WaterChunk.Delay && WaterChunk.lifeCount >= WaterChunk.life - WaterChunk.Delay) || ((WaterChunk.Delay < offsetThreshold && (WaterChunk.lifeCount <= offsetThreshold - WaterChunk.Delay || WaterChunk.lifeCount >= WaterChunk.life - WaterChunk.Delay))))
            {
                // The offset runs along the peg's rotated x axis (cos θ, -sin θ). For whole
                // lifeCount values the sine repeats every 5 ticks, and truncating to int gives
                // steps of 0, -1, -1, 1, 1 pixels at angle 0.
                x = (int)pos[3].X + (int)(amp*Math.Sin((20 - WaterChunk.lifeCount) * 2 * Math.PI * frequency)*Math.Cos(initialAngle));
                y = (int)pos[3].Y - (int)(amp*Math.Sin((20 - WaterChunk.lifeCount) * 2 * Math.PI * frequency)*Math.Sin(initialAngle));
                spritebatch.Draw(spriteSheet, new Rectangle(x, y, (int)size.X, (int)size.Y)
                    , spritesheetRectangle, Color.White, -initialAngle, new Vector2(0, 0), SpriteEffects.None, depth);

            }
            else
                spritebatch.Draw(spriteSheet, new Rectangle((int)pos[3].X, (int)pos[3].Y, (int)size.X, (int)size.Y)
                    , spritesheetRectangle, Color.White, -initialAngle, new Vector2(0, 0), SpriteEffects.None, depth);
        }
 
    }


}
