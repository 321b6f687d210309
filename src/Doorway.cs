/*
 * Holds a fixed door sprite and draws it centered on center at the given size. The constructor
 * only stores values, so to move or resize the door, change center or size before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace PrototypeGame02
{
    class Doorway : GameObject
    {
        #region Fields

        public Vector2 center;
        public Vector2 size;
        public int age;
        Texture2D spriteSheet;
        Rectangle spritesheetRectangle;
        #endregion
        Rectangle viewportRect;
        #region Methods
        public Doorway(Vector2 position, Viewport viewport, Texture2D inputSheet, Rectangle inputsheetRectangle, Vector2 Size)
        {
            age = 1;
            size = Size;
            center = position;
            spriteSheet = inputSheet;
            viewportRect = new Rectangle(0, 0, viewport.Width, viewport.Height);
            spritesheetRectangle = inputsheetRectangle;
        }

        public void Draw(BasicEffect renderer, GraphicsDevice GD, SpriteBatch spritebatch)
        {
            // Subtracts half of the truncated size from the center: center (100,50) with size
            // (40,20) gives a 40x20 rectangle at (80,40). The layer depth is always 0.99.
            spritebatch.Draw(spriteSheet, new Rectangle(((int)(center.X) - (int)size.X / 2),
                    ((int)(center.Y) - (int)size.Y / 2), (int)size.X, (int)size.Y), spritesheetRectangle, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0.99f);
        }       
        #endregion
    }


}
