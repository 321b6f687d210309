/*
 * Shows a popup upsell image over the dimmed screens beneath it and waits for menu input. Select
 * raises Accepted, opens the Xbox LIVE Marketplace when the gamer may buy content, then closes the
 * popup. Cancel raises Cancelled and sends the player back to the main menu through LoadingScreen.
 * Both events carry the index of the player who pressed the button.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace PrototypeGame02
{
    class UpsellScreen : GameScreen
    {
        #region Fields

        string message;
        Texture2D upsell;

        #endregion

        #region Events


        public event EventHandler<PlayerIndexEventArgs> Accepted;


        public event EventHandler<PlayerIndexEventArgs> Cancelled;


        #endregion

        #region Initialization


        /// <summary>
        /// Defaults to appending the usage text.
        /// </summary>
        public UpsellScreen(string message)
            : this(message, true)
        { }

        public UpsellScreen(string message, bool includeUsageText)
        {
            if (includeUsageText)
            {
                // Usage text follows a blank line, so "Buy now" becomes "Buy now\n\n      Return".
                this.message = message + "\n\n      Return";
            }
            else
            {
                this.message = message;
            }

            // Marked as a popup, and Draw dims rather than clears what was drawn beneath it.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            // Loaded through the game's shared ContentManager rather than one owned by this
            // screen.
            upsell = content.Load<Texture2D>("Sprites//upsell");
        }
        #endregion

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                {
                    // Subscribers hear about the accept before the marketplace opens and before
                    // the screen exits.
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                }

                // SignedInGamers returns null when no profile is signed in on that controller, so
                // the null check lets an unsigned player just close the popup.
                SignedInGamer gamer = Gamer.SignedInGamers[playerIndex];
                if (gamer != null)
                {
                    // The marketplace opens only for a LIVE-connected profile with purchase
                    // privileges; otherwise select only closes the screen.
                    if (gamer.IsSignedInToLive && gamer.Privileges.AllowPurchaseContent)
                    {
                        Guide.ShowMarketplace(playerIndex);
                    }
                }

                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                {
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));
                }
                // Cancel loads the main menu with a new GameState rather than returning to the
                // screen underneath.
                LoadingScreen.Load(ScreenManager, true, false, ControllingPlayer,
                        new GameState(), new Levels(1), new BackgroundScreen(), new MainMenuScreen());
                ExitScreen();
            }

        }



        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 9 / 10);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            // Center the message text in the viewport.
            Vector2 textSize = font.MeasureString("Return");
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background includes a border somewhat larger than the text itself.
            int hPad = 32;
            int vPad = 16;

            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 2);

            // Fade the popup alpha during transitions.
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);

            spriteBatch.Begin();

            // Draw the background rectangle.
            spriteBatch.Draw(upsell, new Rectangle(viewport.Width / 2 - (upsell.Width / 2),
                (viewport.Height / 2 - (upsell.Height / 2))+15,
                (upsell.Width), (upsell.Height-30)), color);

            spriteBatch.End();
        }
    }
}
