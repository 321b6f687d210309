#region File Description
//-----------------------------------------------------------------------------
// LoadingScreen.cs
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace PrototypeGame02
{
    /// <summary>
    /// Moves between the menu, the levels and the ending. Every screen now shown exits; once they
    /// are gone this screen adds the screens to load. A GameplayScreen is shown under the title
    /// card of its level, which this screen removes once the title has faded in.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        #region Fields

        bool loadingIsSlow;
        bool otherScreensAreGone;

        GameScreen[] screensToLoad;
        LevelTitleScreen titleScreen;

        /// <summary>
        /// The finished level's state, whose journal and deaths the next level carries on; null
        /// for any other load.
        /// </summary>
        GameState finishedLevelState;

        #endregion

        #region Initialization

        private LoadingScreen(bool loadingIsSlow, GameState finishedLevelState, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.finishedLevelState = finishedLevelState;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// With nextLevel, the level after gamestate.Level is loaded, carrying on its journal and
        /// deaths, and played by the player of the GameplayScreen it replaces.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow, bool nextLevel,
                                PlayerIndex? controllingPlayer, GameState gamestate, Levels level,
                                params GameScreen[] screensToLoad)
        {
            GameState finishedLevelState = null;

            if (nextLevel)
            {
                // GameplayScreen.LoadContent builds the level that Game1.initialLevel names.
                Game1.initialLevel = gamestate.Level + 1;
                finishedLevelState = gamestate;
                screensToLoad = new GameScreen[] { new GameplayScreen() };

                if (controllingPlayer == null)
                    controllingPlayer = screenManager.GetScreens().OfType<GameplayScreen>()
                                                     .Select(screen => screen.ControllingPlayer).FirstOrDefault();
            }

            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, finishedLevelState, screensToLoad), controllingPlayer);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (otherScreensAreGone && screensToLoad != null)
            {
                foreach (GameScreen screen in screensToLoad)
                {
                    ScreenManager.AddScreen(screen, ControllingPlayer);

                    GameplayScreen gameplay = screen as GameplayScreen;
                    if (gameplay != null)
                    {
                        if (finishedLevelState != null)
                        {
                            gameplay.gamestate.Messages = finishedLevelState.Messages;
                            gameplay.gamestate.Deaths = finishedLevelState.Deaths;
                        }

                        titleScreen = new LevelTitleScreen(gameplay.gamestate, gameplay.level);
                        ScreenManager.AddScreen(titleScreen, ControllingPlayer);
                    }
                }

                screensToLoad = null;

                // Loading took long; the next frame should not try to catch up on it.
                ScreenManager.Game.ResetElapsedTime();
            }

            // The card never exits itself; it goes once its title has fully faded in.
            if (titleScreen != null && titleScreen.inc >= 255)
            {
                ScreenManager.RemoveScreen(titleScreen);
                titleScreen = null;
            }

            if (screensToLoad == null && titleScreen == null)
                ScreenManager.RemoveScreen(this);
        }

        public override void Draw(GameTime gameTime)
        {
            // The other screens are gone once this is the only one left, and it is drawn, so the
            // load does not start before the "Loading..." line has been shown.
            if ((ScreenState == ScreenState.Active) &&
                (ScreenManager.GetScreens().Length == 1))
            {
                otherScreensAreGone = true;
            }

            if (loadingIsSlow && screensToLoad != null)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                const string message = "Loading...";

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString(message);
                Vector2 textPosition = (viewportSize - textSize) / 2;

                Color color = new Color(255, 255, 255, (int)TransitionAlpha);

                spriteBatch.Begin();
                spriteBatch.DrawString(font, message, textPosition, color);
                spriteBatch.End();
            }
        }

        #endregion
    }
}
