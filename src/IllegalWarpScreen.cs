namespace PrototypeGame02
{
    #region Using Statements

    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Input;


    #endregion

    /// <summary>
    /// A popup screen that tells the player a warp is not allowed,
    /// then returns to the previous year.
    /// </summary>
    internal class IllegalWarpScreen : GameScreen
    {
        GameState gameState;
        Levels level;
        PlayerCharacter playercharacter;
        GamePadState previousgamePadState;
        #region Events

        /// <summary>
        /// Event raised when the user accepts the message box.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        /// <summary>
        /// Event raised when the user cancels the message box.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public IllegalWarpScreen(GameState gamestate, Levels Level, PlayerCharacter playerCharacter) : this(gamestate, true)
        {
            level = Level;
            playercharacter = playerCharacter;
            ttScreen = new TimeTravelScreen(level, playercharacter);
        }
       

        private InputState previousInputState = new InputState();
        /// <summary>
        /// Constructor.
        /// </summary>
        public IllegalWarpScreen(GameState gamestate, bool includeUsageText)
        {
            gameState = gamestate;
            // flag that there is no need for the game to transition
            // off when the popup is on top
            IsPopup = true;
            
            // Fades in over one second and out quickly.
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


        #endregion

        #region Handle Input

        /// <summary>
        /// Greedy word wrap. Words are added to the current line until adding the next one would
        /// exceed width; the line is then ended with '\n'. Every word keeps a trailing space.
        /// </summary>
        private string parseText(string text, SpriteFont font, int width)
        {
            //split text into single words
            //measure words and build string until to wide, add linebreak

            string line = string.Empty; //current line
            string returnString = string.Empty;
            //measure string, each new word...

            string[] words = text.Split(' ');

            foreach (string word in words)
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

        private void BackgroundWorkerThreadA()
        {
            level.SeveralYearSim(gameState.PreviousYear - gameState.Year, gameState.PreviousYear);
            gameState.Year = gameState.PreviousYear;
            ttScreen.ExitScreen();
        }

        private void BackgroundWorkerThreadB()
        {
            level.SeveralYearSim(gameState.PreviousYear - level.blocks[0].InitialCoditions[level.blocks[0].InitialCoditions.Count - 1].ICYear, gameState.PreviousYear);
            gameState.Year = gameState.PreviousYear;
            ttScreen.ExitScreen();
        }
        #endregion

        /// <summary>
        /// Counts updates made while the popup is fully visible. At 60 updates per second, more
        /// than 100 is about 1.7 seconds.
        /// </summary>
        int count;
        /// <summary>
        /// Waits while the message is shown, then restores the previous year and closes the popup.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            if (TransitionAlpha > 254)
            {
                count++;
            }
            // The flag makes the restore run only once, because Update keeps running while the
            // screen transitions off and count stays above 100.
            if (count > 100 && !timeTravelPerformed)
            {
                timeTravelPerformed = true;
                // Either way the year goes back to PreviousYear, and the level takes the initial
                // conditions nearest that year.
                if (gameState.Year < gameState.PreviousYear)
                {
                    gameState.Year = gameState.PreviousYear;
                    int ICIndex = level.FindNearestIC(gameState.PreviousYear);
                    level.SetICForIndex(ICIndex);
                }
                else
                {
                    gameState.Year = gameState.PreviousYear;
                    int ICIndex = level.FindNearestIC(gameState.PreviousYear);
                    level.SetICForIndex(ICIndex);
                }
                ExitScreen();
                // Gameplay input is turned back on only after the popup starts closing.
                GameplayScreen.readInput = true;
            }
        }
        /// <summary>
        /// Input is ignored, so the player cannot dismiss the popup; it closes on its own timer.
        /// </summary>
        public override void HandleInput(InputState input)
        {
        }
        bool timeTravelPerformed;
        public System.Threading.Thread backgroundThread;
        GameScreen ttScreen;


        public override void Draw(GameTime gameTime)
        {
            // Center the message text in the viewport.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // Wraps at half the viewport width; an 800 px viewport gives lines of at most 400 px.
            string textToDisplay = parseText("You cannot warp to this location & time!", font, viewport.Width / 2);
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(textToDisplay);
            // The position is computed from the size of the wrapped text.
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // Fade the popup alpha during transitions.
            Color color = new Color(255, 0, 0,
                                               (int)TransitionAlpha);

            spriteBatch.Begin();

            spriteBatch.DrawString(font, textToDisplay, textPosition, color);

            spriteBatch.End();
            
            
            
        }

    }
}
