/*
 * Asks a yes/no question in a popup, so the screens beneath it stay drawn. The ScreenManager calls
 * HandleInput only while this screen has focus. A new select press raises Accepted, or else a new
 * cancel press raises Cancelled, and either then calls ExitScreen, which fades the box off over
 * 0.2 seconds before it is removed. Draw dims the back buffer, then draws a padded gradient box
 * with the text centred in the viewport, all at TransitionAlpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PrototypeGame02
{
    /// <summary>
    /// Popup that asks a question over the dimmed screens beneath it. Select raises Accepted,
    /// cancel raises Cancelled; either closes it.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        const string usageText = "\n\n" +
                                 "A button, Space, Enter = Yes\n" +
                                 "B button, Esc = No";

        string message;
        Texture2D gradientTexture;

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public event EventHandler<PlayerIndexEventArgs> Cancelled;


        public MessageBoxScreen(string message)
        {
            // The usage lines are added to every message, so Draw measures and centres them with
            // it; the two leading newlines leave a blank line between the two.
            this.message = message + usageText;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>(@"Sprites//gradient");
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Select is checked first, so if select and cancel are both new this frame, only
            // Accepted is raised.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // With no handler, the event is skipped and the box still closes.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // A 300x100 message in an 800x600 viewport is placed at (250, 250).
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background includes a border somewhat larger than the text itself.
            const int hPad = 32;
            const int vPad = 16;

            // For that message the box is (218, 234, 364, 132): 32 pixels wider on each side and
            // 16 taller above and below.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 2);

            // Fade the popup alpha during transitions.
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);

            spriteBatch.Begin();

            spriteBatch.Draw(gradientTexture, backgroundRectangle, color);

            // The text is drawn after the box so that it lies on top.
            spriteBatch.DrawString(font, message, textPosition, color);

            spriteBatch.End();
        }
    }
}
