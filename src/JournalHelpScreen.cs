/*
 * Popup that explains the journal and draws gamepad button icons over gaps left in its text.
 * LoadContent loads a gradient background and the A, B and Y button textures from the shared
 * content manager. HandleInput closes the popup on menu select or cancel and raises Accepted or
 * Cancelled first. Draw replaces message with a fixed journal text on every frame and places the
 * icons at pixel offsets tuned to that text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace PrototypeGame02
{
    class JournalHelpScreen : GameScreen
    {
        /// <summary>
        /// Adds blank lines and the "Ok" and "Cancel" labels below the message when
        /// includeUsageText is true.
        /// </summary>
        const string usageText = "\n\n" +
                                 "      Ok\n\n" +
                                 "      Cancel";

        string message;
        Texture2D gradientTexture;

        #region buttons
        Texture2D AButton;
        Texture2D BButton;
        Texture2D YButton;
        #endregion


        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public event EventHandler<PlayerIndexEventArgs> Cancelled;


        public JournalHelpScreen(string message)
            : this(message, true)
        { }


        /// <summary>
        /// The text stored here is overwritten by Draw before it is ever drawn.
        /// </summary>
        public JournalHelpScreen(string message, bool includeUsageText)
        {
            if (includeUsageText)
                this.message = message + usageText;
            else
                this.message = message;


            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>(@"Sprites//gradient");
            AButton = content.Load<Texture2D>(@"Sprites//xboxControllerButtonA");
            BButton = content.Load<Texture2D>(@"Sprites//xboxControllerButtonB");
            YButton = content.Load<Texture2D>(@"Sprites//xboxControllerButtonY");
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Select is checked first, so an input that counts as both select and cancel raises
            // only Accepted.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                        
                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
           
            // The runs of spaces leave room for the button icons drawn further down; changing this
            // text or the font means moving those icons too.
            message = "This is your journal.  Press       at any time\nduring gameplay to access the journal.\n" +
                                 "\nPress       or       to continue";

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;
            // Overrides the vertical centring. The text sits at one eighth of the free height, so
            // a viewport 720 high with text 160 high puts it at y = (720 - 160) / 8 = 70.
            textPosition.Y = (viewportSize.Y - textSize.Y)/8;
            // The background includes a border somewhat larger than the text itself.
            const int hPad = 32;
            const int vPad = 16;

            // With the text at (440, 70) and 400 by 160 in size, the background becomes the
            // rectangle at (408, 54) that is 464 by 192.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 2);

            // Fade the popup alpha during transitions.
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);
         
            // During a fade, drawing uses non-premultiplied blending so that the straight alpha in
            // color fades the sprites; once fully shown, the default Begin is used.
            if (TransitionAlpha < 255)
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            else
                spriteBatch.Begin();

            spriteBatch.Draw(gradientTexture, backgroundRectangle, color);

            spriteBatch.DrawString(font, message, textPosition, color);

            // The Y icon is 30 by 30, placed at 65% of the text width on the first line and raised
            // 2 pixels to line up with the gap after "Press".
            spriteBatch.Draw(YButton, new Rectangle((int)textPosition.X + (int)(textSize.X * 0.65), (int)textPosition.Y - 2, 30, 30), color);

            // The A and B icons sit 70 pixels lower, on the "Press ... or ... to continue" line,
            // at fixed offsets of 55 and 125 pixels that match the two gaps.
            spriteBatch.Draw(AButton, new Rectangle((int)textPosition.X + 55, (int)textPosition.Y + 70, 30, 30), color);

            spriteBatch.Draw(BButton, new Rectangle((int)textPosition.X + 125, (int)textPosition.Y + 70, 30, 30), color);

            spriteBatch.End();
        }
    }
}
