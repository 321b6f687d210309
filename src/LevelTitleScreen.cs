#region File Description
//-----------------------------------------------------------------------------
// LevelTitleScreen.cs
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


#endregion

namespace PrototypeGame02
{
    /// <summary>
    /// Shows a black title card with "Level N" from GameState.Level above the levelTitle of the
    /// given Levels object. Both lines fade in over a count of Draw calls rather than over elapsed
    /// time. Input and updates are ignored, and the class never calls ExitScreen itself, so
    /// whatever adds the card decides when it goes away.
    /// </summary>
    class LevelTitleScreen : GameScreen
    {
        #region Fields

        GameState gameState;
        Levels level;
        /// <summary>
        /// Counts the frames drawn so far and drives both fades. It is public, so code outside the
        /// class can read or reset it.
        /// </summary>
        public int inc = 0;
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor for the level title card.
        /// </summary>
        public LevelTitleScreen(GameState gamestate, Levels Level)
            : this(gamestate, Level, true)
        {
        }

        /// <summary>
        /// Constructor for the level title card.
        /// </summary>
        public LevelTitleScreen(GameState gamestate, Levels Level, bool includeUsageText)
        {
            gameState = gamestate;
            level = Level;
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
        }


        /// <summary>
        /// Responds to user input; the title card ignores it.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
           

           
        }


        

        // Simple draw routine which uses the standard SpriteFont.
        // Used as appropriate in the game code.
        //
        public override void Draw(GameTime gameTime)
        {
            inc++;
            // The render target is cleared to black every frame, which hides whatever screens were
            // drawn underneath before the fade runs.
            this.ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the Level text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            string levelText = "Level " + gameState.Level.ToString();
            string titleText = level.levelTitle;
             Vector2 textSize = font.MeasureString(levelText);
             // Both strings are centred, then the level line is moved 25 pixels up and the title
             // 25 pixels down, so they sit 50 pixels apart around the middle.
             Vector2 position = (viewportSize - textSize) / 2.0f;
             position.Y = position.Y - 25.0f;
             Vector2 textSize2 = font.MeasureString(titleText);
             Vector2 position2 = (viewportSize - textSize2) / 2.0f;
             position2.Y = position2.Y + 25.0f;

             Color levelColor;
             // The level text's alpha rises linearly over the first 100 draws, e.g. inc = 50 gives
             // 50 * 255 / 100 = 127, and then stays opaque.
             if (inc < 100)
             {
                 levelColor = new Color(255, 255, 255, inc * 255 / 100);
             }
             else
             {
                 levelColor = new Color(255, 255, 255, 255);
              }
             Color titleColor;
             // The title stays invisible until draw 100, then fades in over the next 155 draws.
             // For example, inc = 177 gives 77 * 255 / 155 = 126, and from inc = 255 on the title
             // is opaque.
             if (inc < 100) { titleColor = new Color(255, 255, 255, 0); }
             else if (inc < 255) {titleColor = new Color(255, 255, 255, (inc-100) * 255 / 155);}
             else { titleColor = new Color(255, 255, 255, 255); }
        
            spriteBatch.Begin();
            spriteBatch.DrawString(font, levelText, new Vector2((int)position.X, (int)position.Y), levelColor);
            spriteBatch.DrawString(font, titleText, new Vector2((int)position2.X, (int)position2.Y), titleColor);
            spriteBatch.End();
        }

        #endregion

    }
}
