using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace PrototypeGame02
{
    /// <summary>
    /// Pop-up help screen that draws the help picture over a faded copy of the screen beneath it,
    /// with a B button glyph and a "Return" label.
    /// </summary>
    class HelpTextScreen : GameScreen
    {
        #region Title Resources
        string message;
        Texture2D gradientTexture;
        Texture2D AButton;
        Texture2D BButton;
        Texture2D Help;
        #endregion

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        /// <summary>
        /// Raised when the help screen is cancelled
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        /// <summary>
        /// Constructs a HelpTextScreen
        /// </summary>
        public HelpTextScreen(string message) : this(message, true)
        {
        }

        /// <summary>
        /// Constructs a HelpTextScreen
        /// </summary>
        public HelpTextScreen(string message, bool includeUsageText)
        {
            // With usage text on, a "Return" line is appended after a blank line; the stored
            // message is not drawn by Draw, which writes its own fixed strings.
            if (includeUsageText)
            {
                this.message = message +
                               "\n\n" +
                               "      Return";
            }
            else
            {
                this.message = message;
            }


            // As a popup, the screens beneath stay visible and are dimmed rather than replaced.
            IsPopup = true;

            // Both transitions last 0.2 seconds, so TransitionAlpha ramps over that time when the
            // screen opens and closes.
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            // Textures load through the game's shared ContentManager, so they are owned by it and
            // not unloaded by this screen.
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>("Sprites//gradient");
            AButton = content.Load<Texture2D>("Sprites//xboxControllerButtonA");
            BButton = content.Load<Texture2D>("Sprites//xboxControllerButtonB");
            Help = content.Load<Texture2D>("Sprites//help");
        }

        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Filled by whichever of the two checks succeeds and passed on to the raised event.
            PlayerIndex PlayerIndex;

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            if (input.IsMenuSelect(ControllingPlayer, out PlayerIndex))
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(PlayerIndex));

                // The screen exits after a select even when nobody subscribes to Accepted.
                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out PlayerIndex))
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(PlayerIndex));

                // Cancel closes the screen the same way, with or without a Cancelled subscriber.
                ExitScreen();
            }
        }


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darkens what lies beneath to 90% of the current transition alpha, so the fade
            // follows the transition in and out.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 9 / 10);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            // The background includes a border somewhat larger than the text itself.
            Vector2 textSize = font.MeasureString("Return");

            // Centres the measured "Return" text; the result only feeds backgroundRectangle, which
            // is never drawn.
            Vector2 textPosition = (viewportSize - textSize) / 2;

            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32,
                                                          (int)textPosition.Y - 16,
                                                          (int)textSize.X + 64,
                                                          (int)textSize.Y + 32);

            // White tint with the transition alpha fades every sprite and string together.
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);

            spriteBatch.Begin();

            // Help picture is drawn at 7/8 of its size and centred: half the scaled width is 7/16
            // of the original, so a 512-wide picture becomes 448 wide and starts 224 left of
            // centre.
            spriteBatch.Draw(Help, new Rectangle(viewport.Width / 2 - 7*Help.Width / 16, viewport.Height / 2 - (7* Help.Height) / 16, 7 * Help.Width / 8, 7 * Help.Height / 8), color);

            // The B glyph and the "Return" label share the same anchor; the label's leading spaces
            // push its text to the right of the 30x30 glyph.
            spriteBatch.Draw(BButton, new Rectangle(viewport.Width / 4 + 400, (2 * viewport.Height) / 3 + 85, 30, 30), color);

            spriteBatch.DrawString(font, "Help", new Vector2(viewport.Width / 2 - 50, viewport.Height / 4 - 100), color);
    
            spriteBatch.DrawString(font, "       Return", new Vector2(viewport.Width / 4 + 400, (2 * viewport.Height) / 3 + 85), color);

            spriteBatch.End();
        }
    }
}
