using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PrototypeGame02
{
    /// <summary>
    /// Pop-up that lists the controls the game reads, over a faded copy of the screen beneath it,
    /// with a B button glyph and a "Return" label. Select or cancel closes it.
    /// </summary>
    class HelpScreen : GameScreen
    {
        const string controlsText =
            "Move: Left / Right arrows or left stick\n" +
            "Jump: Space or A\n" +
            "Journal: Enter or Y\n" +
            "Time select: T or X\n" +
            "Pause: Escape or Start\n" +
            "\n" +
            "Journal: Left / Right arrows or triggers to page,\n" +
            "left stick to scroll\n" +
            "Year select: Left / Right arrows, left stick or D-pad";

        string title;
        Texture2D BButton;

        public HelpScreen(string title)
        {
            this.title = title;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            BButton = content.Load<Texture2D>("Sprites//xboxControllerButtonB");
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex) ||
                input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darkens what lies beneath to 90% of the current transition alpha.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 9 / 10);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            Vector2 textSize = font.MeasureString(controlsText);
            Vector2 textPosition = (viewportSize - textSize) / 2;

            Color color = new Color(255, 255, 255, (int)TransitionAlpha);

            spriteBatch.Begin();

            spriteBatch.DrawString(font, title, new Vector2(viewport.Width / 2 - font.MeasureString(title).X / 2, textPosition.Y - 50), color);

            spriteBatch.DrawString(font, controlsText, textPosition, color);

            // The label's leading spaces push its text to the right of the 30x30 glyph.
            spriteBatch.Draw(BButton, new Rectangle(viewport.Width / 4 + 400, (2 * viewport.Height) / 3 + 85, 30, 30), color);

            spriteBatch.DrawString(font, "       Return", new Vector2(viewport.Width / 4 + 400, (2 * viewport.Height) / 3 + 85), color);

            spriteBatch.End();
        }
    }
}
