/*
 * Models a rectangular mountain that turns and drifts over time, with its four corners worked out
 * from a center, an angle and a size, plus plain snapshot records for mountains and blocks. The
 * constructors chain down to the eight-argument one, which stores the motion rates and records a
 * starting snapshot in InitialCoditions. UpdatePositions rebuilds the corners at the current
 * angle. The aging methods first advance the angle by rotationRate degrees per year, rebuild the
 * corners, then shift center and corners by moveRate times moveDirection per year. Rectangle reads
 * the corners, so it reflects whichever of these ran last.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PrototypeGame02
{
    class Mountain : Peg
    {
        /// <summary>
        /// Distance moved per year along moveDirection; moveDirection is not normalized here, so
        /// its length also scales each step.
        /// </summary>
        float moveRate;
        /// <summary>
        /// Degrees turned per year, converted to radians when aging; stays 0 unless a constructor
        /// taking rotationrate is used.
        /// </summary>
        float rotationRate;
        Vector2 moveDirection;
        /// <summary>
        /// Holds one entry after construction, taken from the constructor arguments.
        /// </summary>
        public List<MountainIC> InitialCoditions = new List<MountainIC>();

        /// <summary>
        /// The other constructors chain into this one, so its snapshot and rates are always set up
        /// first.
        /// </summary>
        public Mountain(Vector2 position, float Angle, Viewport viewport, Texture2D inputSheet, Rectangle inputsheetRectangle, Vector2 Size, float moverate, Vector2 movedirection)
            : base(position, Angle, viewport, inputSheet, inputsheetRectangle, Size)
        {
            rotationRate = 0f;
            moveRate = moverate;
            moveDirection = movedirection;
            // The snapshot stores the position and Angle arguments as given, tagged with
            // GameState.minYear.
            MountainIC initCondition = new MountainIC(GameState.minYear, position, Angle);
            InitialCoditions.Add(initCondition);
        }
        /// <summary>
        /// Runs after the chained constructors, so Interacts replaces whatever value interacts had
        /// at that point.
        /// </summary>
        public Mountain(Vector2 position, float Angle, Viewport viewport, Texture2D inputSheet, Rectangle inputsheetRectangle, Vector2 Size, float moverate, Vector2 movedirection, float rotationrate, bool Interacts)
            : this(position, Angle, viewport, inputSheet, inputsheetRectangle, Size, moverate, movedirection, rotationrate)
        {
            interacts = Interacts;
        }
        public Mountain(Vector2 position, float Angle, Viewport viewport, Texture2D inputSheet, Rectangle inputsheetRectangle, Vector2 Size, float moverate, Vector2 movedirection, float rotationrate)
            :this(position, Angle, viewport, inputSheet, inputsheetRectangle, Size, moverate, movedirection)
        {
            rotationRate = rotationrate;
        }

        /// <summary>
        /// Corners are center ± u·size.Y/2 ± v·size.X/2, where u = (sin a, cos a) and v = (cos a,
        /// −sin a) are perpendicular unit vectors; at a = 0 this gives pos[0] = center + (−w/2,
        /// h/2), pos[1] = (+w/2, +h/2), pos[2] = (+w/2, −h/2), pos[3] = (−w/2, −h/2), going round
        /// the rectangle.
        /// </summary>
        public void UpdatePositions()
        {
            pos[0] = center + new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2
                - new Vector2((float)Math.Cos(initialAngle), (float)-Math.Sin(initialAngle)) * size.X / 2;
            pos[1] = center + new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2
                + new Vector2((float)Math.Cos(initialAngle), (float)-Math.Sin(initialAngle)) * size.X / 2;
            pos[2] = center - new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2
                + new Vector2((float)Math.Cos(initialAngle), (float)-Math.Sin(initialAngle)) * size.X / 2;
            pos[3] = center - new Vector2((float)Math.Sin(initialAngle), (float)Math.Cos(initialAngle)) * size.Y / 2
                - new Vector2((float)Math.Cos(initialAngle), (float)-Math.Sin(initialAngle)) * size.X / 2;

        }

        /// <summary>
        /// Axis-aligned box around the four corners, so a rotated mountain yields a box larger than
        /// its size.
        /// </summary>
        public Microsoft.Xna.Framework.Rectangle Rectangle()
        {
            // Starting from the opposite extremes lets the first corner set all four bounds.
            int minx = int.MaxValue, miny = int.MaxValue, maxx = int.MinValue, maxy = int.MinValue;
            for (int row = 0; row < 4; row++)
            {
                // Bounds are cast to int, which truncates toward zero: 3.9 becomes 3 and −1.5
                // becomes −1.
                if (pos[row].X < minx) { minx = (int)pos[row].X; }
                if (pos[row].X > maxx) { maxx = (int)pos[row].X; }
                if (pos[row].Y < miny) { miny = (int)pos[row].Y; }
                if (pos[row].Y > maxy) { maxy = (int)pos[row].Y; }
            }
            // Width and height come from the truncated bounds, e.g. corners spanning x 2.7 to 10.2
            // give X 2 and Width 8.
            return (new Microsoft.Xna.Framework.Rectangle(minx, miny, maxx - minx, maxy - miny));
        }

        /// <summary>
        /// Ten single steps; in exact arithmetic this equals AgeXYears(10), with float rounding
        /// differing slightly.
        /// </summary>
        public void AgeTenYears()
        {
            for (int i = 0; i < 10; i++)
            {
                AgeOneYear();
            }
        }

        public void AgeOneYear()
        {
            float initialangle = initialAngle;
            // Degrees to radians, e.g. rotationRate 90 adds π/2.
            initialangle += rotationRate * (float)Math.PI / 180;
            // Corners are rebuilt around the old center; the translation below moves center and
            // corners by the same amount, giving the same result as rebuilding around the new
            // center.
            pos[0] = center + new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                - new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            pos[1] = center + new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                + new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            pos[2] = center - new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                + new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            pos[3] = center - new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                - new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            initialAngle = initialangle;
            // The same displacement is applied to center and each corner so the shape stays rigid.
            center += moveRate * moveDirection;
            pos[0] += moveRate * moveDirection;
            pos[1] += moveRate * moveDirection;
            pos[2] += moveRate * moveDirection;
            pos[3] += moveRate * moveDirection;

        }

        public void AgeHundredYears()
        {
            float initialangle = initialAngle;
            // Scales the one-year turn and move by 100 and applies them in a single step.
            initialangle += rotationRate * 100 * (float)Math.PI / 180;
            pos[0] = center + new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                - new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            pos[1] = center + new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                + new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            pos[2] = center - new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                + new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            pos[3] = center - new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                - new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            initialAngle = initialangle;
            center += moveRate * 100 * moveDirection;
            pos[0] += moveRate * 100 * moveDirection;
            pos[1] += moveRate * 100 * moveDirection;
            pos[2] += moveRate * 100 * moveDirection;
            pos[3] += moveRate * 100 * moveDirection;

        }

        /// <summary>
        /// Turn and move scale linearly with x: x = 0 only rebuilds the corners at the current
        /// angle, and a negative x turns and moves backward.
        /// </summary>
        public void AgeXYears(int x)
        {
            float initialangle = initialAngle;
            initialangle += rotationRate * x * (float)Math.PI / 180;
            pos[0] = center + new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                - new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            pos[1] = center + new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                + new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            pos[2] = center - new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                + new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            pos[3] = center - new Vector2((float)Math.Sin(initialangle), (float)Math.Cos(initialangle)) * size.Y / 2
                - new Vector2((float)Math.Cos(initialangle), (float)-Math.Sin(initialangle)) * size.X / 2;
            initialAngle = initialangle;
            center += moveRate * x * moveDirection;
            pos[0] += moveRate * x * moveDirection;
            pos[1] += moveRate * x * moveDirection;
            pos[2] += moveRate * x * moveDirection;
            pos[3] += moveRate * x * moveDirection;

        }
    }


    /// <summary>
    /// Plain record of a mountain's year, center and angle.
    /// </summary>
    class MountainIC
    {
        public float initAngle;
        public Vector2 center;
        public int year;
        public MountainIC(int Year, Vector2 Center, float angle)
        {
            year = Year;
            initAngle = angle;
            center = Center;
        }
    }


    /// <summary>
    /// Plain record of a block's state in a year: four corners, previous positions, previous
    /// velocities, size and an active flag.
    /// </summary>
    class BlockIC
    {
        public int ICYear;
        public Vector2 size;
        public float diagSize;
        /// <summary>
        /// Chains to the five-argument constructor and then sets active; without this overload
        /// active stays true.
        /// </summary>
        public BlockIC(int year, Vector2[] Pos, Vector2[] Prevpos, Vector2[] Prevvel, Vector2 Size, bool Active) : this(year, Pos, Prevpos, Prevvel, Size) { active = Active; }
        public Vector2[] pos = new Vector2[4];
        public Vector2[] prevpos = new Vector2[4];
        public Vector2[] prevvel = new Vector2[4];
        public bool active = true;
        public BlockIC(int year, Vector2[] Pos, Vector2[] Prevpos, Vector2[] Prevvel, Vector2 Size)
        {
            ICYear = year;
            // The arrays are stored by reference, replacing the initializer arrays, so later
            // changes the caller makes to them show up here.
            pos = Pos;
            prevpos = Prevpos;
            prevvel = Prevvel;
            size = Size;
            // Length of the rectangle's diagonal, e.g. size (3, 4) gives 5.
            diagSize = (float)Math.Sqrt(size.X * size.X + size.Y * size.Y);
        }

    }

}
