/*
 * Shows a red "You are dead!" notice over the gameplay screen, waits a fixed number of updates
 * once it has fully faded in, then puts the level back to its start and closes itself. Update
 * counts frames only while TransitionAlpha is above 254, and HandleInput, which ignores the
 * player's buttons, does the reset once that count passes 100. The reset increments
 * gameState.Deaths, moves the player to level.initPos and resets the water on every spout, so the
 * constructor that takes the level and player must be used.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace PrototypeGame02
{
    class DeathScreen : GameScreen
    {
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        /// <summary>
        /// Chains to the two-argument constructor for the popup and transition setup, then keeps
        /// the level and player that HandleInput resets.
        /// </summary>
        public DeathScreen(GameState gamestate, Levels Level, PlayerCharacter playerCharacter)
            : this(gamestate, true)
        {
            level = Level;
            playercharacter = playerCharacter;
        }


        InputState previousInputState = new InputState();
        GameState gameState;
        Levels level;
        PlayerCharacter playercharacter;
        GamePadState previousgamePadState;
        /// <summary>
        /// Number of Update calls made since the screen became fully opaque; HandleInput reads it
        /// as a timer.
        /// </summary>
        int count = 0;
        public DeathScreen(GameState gamestate, bool includeUsageText)
        {
            gameState = gamestate;
            IsPopup = true;

            // One second to fade in; the 100-frame wait in HandleInput only starts after this fade
            // finishes.
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (TransitionAlpha > 254)
            {
                count++;
            }
        }
        public override void HandleInput(InputState input)
        {
            {
                // ControllingPlayer.Value throws if the screen was added without a controlling
                // player.
                GamePadState gamePadState =
                       input.CurrentGamePadStates[(int)ControllingPlayer.Value];

                previousInputState = input;
                previousgamePadState = gamePadState;
                // Fires on the 101st counted update; ExitScreen starts the fade-out, and Update
                // does not raise count again during it, so the reset is not repeated.
                if (count > 100)
                {
                    gameState.Deaths++;
                    // Both the current and previous positions are set so that the player does not
                    // carry the movement from the death point into the respawn.
                    playercharacter.pos = level.initPos;
                    playercharacter.prevpos = level.initPos;
                    foreach (WaterSpout w in level.waterspout)
                    {
                        w.WaterChunk.ResetWater(true);
                    }
                    ExitScreen();
                }
            }
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darkens the screens beneath to two thirds of the current alpha, so gameplay stays
            // faintly visible.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            const string message = "You are dead!";

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // The centring uses the size of the unwrapped string, not the size of the text that
            // parseText returns.
            Vector2 textPosition = (viewportSize - textSize) / 2;

            Color color = new Color(255, 0, 0,
                                    (int)TransitionAlpha);

            spriteBatch.Begin();
            spriteBatch.DrawString(font, parseText(message, font, viewport.Width/2), textPosition, color);
            spriteBatch.End();
        }

        /// <summary>
        /// Greedy word wrap. Each word is added with a trailing space, and the current line is
        /// ended with '\n' as soon as adding the next word would make it wider than width. For
        /// example, if "You are " fits but "You are dead!" does not, the result is "You are \ndead!
        /// ". A word wider than width still gets a line of its own; when it is the first word, an
        /// empty line comes before it.
        /// </summary>
        private string parseText(string text, SpriteFont font, int width)
        {
            string line = string.Empty;
            string returnString = string.Empty;

            foreach (string word in text.Split(' '))
            {
                if (font.MeasureString(line + word).X > width)
                {
                    returnString += line + '\n';
                    line = string.Empty;
                }

                line += word + ' ';
            }

            return returnString + line;

        }
    }
}
