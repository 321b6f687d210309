using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace PrototypeGame02
{
    /// <summary>
    /// A peg is a fixed rectangular block placed at an angle.
    /// </summary>
    class Peg : GameObject
    {
        #region Fields

        public Vector2 center;
        public Vector2 size;
        public float initialAngle;
        protected Texture2D spriteSheet;
        protected Rectangle spritesheetRectangle;

        public Vector2[] pos = new Vector2[4];   // positions of the four particles at the current time step

        float frictionCoefficient = .2f;
        #endregion
        Rectangle viewportRect;
        #region Methods

        public Peg()
        { }

        public Peg(Vector2 position, float Angle, Viewport viewport, Texture2D inputSheet, Rectangle inputsheetRectangle, Vector2 Size, bool Interacts)
            : this(position, Angle, viewport, inputSheet, inputsheetRectangle, Size)
        {
            interacts = Interacts;
        }
        // Angle is in radians
        public Peg(Vector2 position, float Angle, Viewport viewport, Texture2D inputSheet, Rectangle inputsheetRectangle, Vector2 Size)
        {
            size = Size;
            center = position;
            spriteSheet = inputSheet;
            initialAngle = Angle;
            viewportRect = new Rectangle(0, 0, viewport.Width, viewport.Height);
            pos[0] = position + new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2 - new Vector2((float)Math.Cos(initialAngle), -(float)Math.Sin(initialAngle)) * size.X / 2;
            pos[1] = position + new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2 + new Vector2((float)Math.Cos(initialAngle), -(float)Math.Sin(initialAngle)) * size.X / 2;
            pos[2] = position - new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2 + new Vector2((float)Math.Cos(initialAngle), -(float)Math.Sin(initialAngle))*size.X / 2;
            pos[3] = position - new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2 - new Vector2((float)Math.Cos(initialAngle), -(float)Math.Sin(initialAngle))*size.X / 2;
            spritesheetRectangle = inputsheetRectangle;
        }

        public Rectangle Rectangle()
        {
            int minx = int.MaxValue;
            int miny = int.MaxValue;
            int maxx = int.MinValue;
            int maxy = int.MinValue;
            for (int i = 0; i < 4; i++)
            {
                if (pos[i].X < minx)
                    minx = (int)pos[i].X;
                if (pos[i].X > maxx)
                    maxx = (int)pos[i].X;
                if (pos[i].Y < miny)
                    miny = (int)pos[i].Y;
                if (pos[i].Y > maxy)
                    maxy = (int)pos[i].Y;
            }


            return new Rectangle(minx, miny, maxx - minx, maxy - miny);
        }


        public void detectCollisionAndRelax(Block testBlock)
        {

            Vector2[] normal = new Vector2[4];
            normal[0] = pos[1] - pos[0];
            normal[0] = new Vector2(-normal[0].Y, normal[0].X);
            normal[0].Normalize();
            float[] rhsInequality = new float[4];
            rhsInequality[0] = Vector2.Dot(normal[0], pos[0]);

            normal[1] = pos[2] - pos[1];
            normal[1] = new Vector2(-normal[1].Y, normal[1].X);
            normal[1].Normalize();
            rhsInequality[1] = Vector2.Dot(normal[1], pos[1]);

            normal[2] = pos[3] - pos[2];
            normal[2] = new Vector2(-normal[2].Y, normal[2].X);
            normal[2].Normalize();
            rhsInequality[2] = Vector2.Dot(normal[2], pos[2]);

            normal[3] = pos[0] - pos[3];
            normal[3] = new Vector2(-normal[3].Y, normal[3].X);
            normal[3].Normalize();
            rhsInequality[3] = Vector2.Dot(normal[3], pos[3]);

            float minPenetration = float.MaxValue;
            int minipen = 0;
            float pen;
            for (int i = 0; i < 4; i++)
            {
                pen = 0;
                for (int j = 0; j < 4; j++)
                {
                    if (rhsInequality[i] - Vector2.Dot(testBlock.pos[j], normal[i]) > pen)
                    { pen = rhsInequality[i] - Vector2.Dot(testBlock.pos[j], normal[i]); }
                }
                if (pen < minPenetration)
                {
                    minPenetration = pen;
                    minipen = i;
                }
            } // minipen is now the index of the normal along which projecting the polygon produces smallest penetration, minPenetration is that distance.

            Vector2[] x = new Vector2[4];
            for (int i = 0; i < 4; i++)
                x[i] = testBlock.pos[i];
            Vector2[] u = new Vector2[4];
            for (int i = 0; i < 4; i++)
                u[i] = testBlock.prevpos[i];
#if !(PROJECTED)

            float slop = .0001f;
            float[] projections = new float[4];
            for (int j = 0; j < 4; j++)
            {
                projections[0] = Vector2.Dot(x[j], normal[0]);
                projections[1] = Vector2.Dot(x[j], normal[1]);
                projections[2] = Vector2.Dot(x[j], normal[2]);
                projections[3] = Vector2.Dot(x[j], normal[3]);
                if (projections[0] < rhsInequality[0] + slop && projections[1] < rhsInequality[1] + slop && projections[2] < rhsInequality[2] + slop && projections[3] < rhsInequality[3] + slop)
                {
                    float positioncorrectionpercentage = 1;
  
                    Vector2 tangent = new Vector2(normal[minipen].Y, -normal[minipen].X);
                    float tangentialdisplacement   = Vector2.Dot(x[j] - u[j], tangent);// tangential displacement
                    float normaldisplacement = Vector2.Dot(x[j] - u[j], normal[minipen]);// normal displacement

                    testBlock.pos[j] = testBlock.pos[j] + (rhsInequality[minipen] - projections[minipen]) * positioncorrectionpercentage * 1 * normal[minipen];
                    testBlock.prevpos[j] = x[j] + normaldisplacement * normal[minipen] * 0.01f;

                    testBlock.prevpos[j] = testBlock.prevpos[j] + this.frictionCoefficient * (rhsInequality[minipen] - projections[minipen]) * tangentialdisplacement * tangent;

                }

            }
#endif
        }
        #endregion

        public void Draw(BasicEffect renderer, GraphicsDevice GD, SpriteBatch spritebatch, float depth)
        {
            spritebatch.Draw(spriteSheet, new Rectangle((int)pos[3].X, (int)pos[3].Y, (int)size.X, (int)size.Y)
                , spritesheetRectangle, Color.White, -initialAngle, new Vector2(0, 0), SpriteEffects.None, depth);
        }
    }


}
