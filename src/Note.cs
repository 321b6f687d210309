/*
 * Stores a note's message and identifier text along with a sprite placed by its center and size.
 * The sprite is drawn only while visible is true, at a layer depth the caller passes in each
 * frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace PrototypeGame02
{
    class Note : GameObject
    {
        #region Fields

        public Vector2 center;
        public Vector2 size;
        public int age;
        public string message;
        public string identifier;
        Texture2D spriteSheet;
        Rectangle spritesheetRectangle;
        #endregion
        Rectangle viewportRect;
        public bool visible = true;
        #region Methods
        public Note(Vector2 position, Viewport viewport, Texture2D inputSheet, Rectangle inputsheetRectangle, Vector2 Size, string Message, string Identifier)
        {
            message = Message;
            age = 1;
            identifier = Identifier;
            size = Size;
            center = position;
            spriteSheet = inputSheet;      
            viewportRect = new Rectangle(0, 0, viewport.Width, viewport.Height);
            spritesheetRectangle = inputsheetRectangle;
        }

        public void Draw(BasicEffect renderer, GraphicsDevice GD, SpriteBatch spritebatch, float depth)
        {
            // Clearing visible hides the note but leaves its position, message and identifier
            // unchanged.
            if (visible)
            {
                // Centering works as in Doorway: center (60,60) and size (21,21) give a 21x21
                // rectangle at (50,50), because 21/2 is 10 in integer division.
                spritebatch.Draw(spriteSheet, new Rectangle(((int)(center.X) - (int)size.X / 2),
                    ((int)(center.Y) - (int)size.Y / 2), (int)size.X, (int)size.Y), spritesheetRectangle, Color.White, 0, new Vector2(0, 0), SpriteEffects.None,depth);
            }
        }
        #endregion
    }


}
