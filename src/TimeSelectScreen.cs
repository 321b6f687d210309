/*
 * Popup screen where the player picks a year on a timeline bar, using the arrow keys, the D-pad,
 * or the left thumbstick with a step size that grows while the stick is held. Every change keeps
 * gameState.Year between GameState.minYear and maxYear and at once applies the level's nearest
 * initial conditions through FindNearestIC and SetICForIndex, so the level underneath shows the
 * chosen year. Accepting keeps the year and raises Accepted; cancelling restores the year the
 * screen opened with and raises Cancelled. Draw shows the bar, a slider with the year label, and
 * on level 1 a wrapped help text with controller icons.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System.Threading;

namespace PrototypeGame02
{
    /// <summary>
    /// This is a popup screen, used to select the year to travel to.
    /// </summary>
    class TimeSelectScreen : GameScreen
    {
        #region Fields
        string message = "";
        
        const string usageText = "\nRT,Rt-Arrow = Forward\nLT, Lt-Arrow = Back\nB button, Esc = cancel";

        Texture2D gradientTexture;
        Texture2D timelineTexture;

        Texture2D AButton;
        Texture2D BButton;
        Texture2D XButton;
        Texture2D LThumb;
        Texture2D DPad;

        GameState gameState;
        Levels level;
        InputState previousInputState = new InputState();
        /// <summary>
        /// Year when the screen was built; restored on cancel and stored as PreviousYear on accept.
        /// </summary>
        int initialYear;
        GamePadState previousgamePadState;
        public Thread backgroundThread;
        /// <summary>
        /// Thumbstick step multiplier: 1 when the stick is idle, growing by 0.1 on each frame the
        /// stick moves the year; its integer part times 100 is the step in years.
        /// </summary>
        float momentum = 1f;
        /// <summary>
        /// Created in the constructor; both worker methods call ExitScreen on it once their
        /// simulation ends.
        /// </summary>
        GameScreen ttScreen;
    
        #endregion
        #region Events
        /// <summary>
        /// Event raised when the user makes a year selection.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;


        /// <summary>
        /// Event raised when the user cancels the year selection.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;
        #endregion

        /// <summary>
        /// The year is read here, so initialYear is the year when the screen is constructed, not
        /// when it is first shown.
        /// </summary>
        public TimeSelectScreen(GameState gamestate, Levels Level, PlayerCharacter PLAYER)
        {
            gameState = gamestate;
            level = Level;
            initialYear = gamestate.Year;
            
            ttScreen = new TimeTravelScreen(level, PLAYER);

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(.2);
            TransitionOffTime = TimeSpan.FromSeconds(.2);
        }


        #region Initialization
        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            
            gradientTexture = content.Load<Texture2D>("Sprites//gradient");
            timelineTexture = content.Load<Texture2D>("Sprites//timeline");
            BButton = content.Load<Texture2D>("Sprites//xboxControllerButtonB");
            AButton = content.Load<Texture2D>("Sprites//xboxControllerButtonA");
            XButton = content.Load<Texture2D>("Sprites//xboxControllerButtonX");
            LThumb = content.Load<Texture2D>("Sprites//xboxControllerLeftThumbstick");
            DPad = content.Load<Texture2D>("Sprites//xboxControllerDPad");
            
            // A default GamePadState has the sticks at zero and the D-pad released, so on the
            // first frame any stick tilt or held D-pad direction counts as a new input.
            previousgamePadState = new GamePadState();
        }

        #endregion



        #region Handle Input
        /// <summary>
        /// Responds to user input, accepting or cancelling the year selection.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // ControllingPlayer must be set: reading Value on an empty nullable PlayerIndex throws
            // InvalidOperationException.
            GamePadState gamePadState = input.CurrentGamePadStates[(int)ControllingPlayer.Value];

            // Each step is checked against the bound before it is applied, so a year inside the
            // range stays inside; e.g. with Year at maxYear - 50 the Right key does nothing.
            // Keyboard, stick and D-pad are checked separately, so several can move the year in
            // one frame.
            if ((GameState.maxYear >= gameState.Year + 100)
                && input.IsNewKeyPress(Keys.Right, ControllingPlayer, out playerIndex))
            {
                gameState.Year += 100;
                // After every change the nearest initial-condition index is looked up and applied,
                // so the level matches the new year at once.
                int index = level.FindNearestIC(gameState.Year);
                level.SetICForIndex(index);
            }

            if ((GameState.minYear <= gameState.Year - 100)
                && input.IsNewKeyPress(Keys.Left, ControllingPlayer, out playerIndex))
            {
                gameState.Year -= 100;
                int index = level.FindNearestIC(gameState.Year);
                level.SetICForIndex(index);
            }

            // The bound uses (int)(momentum + .1f) * 100, the step this frame takes after momentum
            // grows. A tilt past 0.75 moves the year on every frame, but a lighter tilt only on
            // the frame the stick leaves exactly zero, which gives a single 100-year step.
            if ((GameState.maxYear >= gameState.Year + ((int)(momentum + .1f) * 100))
                && (gamePadState.ThumbSticks.Left.X > .75f || (gamePadState.ThumbSticks.Left.X > 0 && previousgamePadState.ThumbSticks.Left.X == 0)))
            {
                // Starting from 1, momentum climbs by 0.1 per frame, so the step stays 100 until
                // momentum reaches 2, then becomes 200, then 300 at 3; holding the stick makes the
                // year move faster and faster.
                momentum += .1f;
                gameState.Year += ((int)momentum) * 100;
                int index = level.FindNearestIC(gameState.Year);
                level.SetICForIndex(index);
            }
            else if ((GameState.minYear <= gameState.Year - ((int)(momentum + .1f) * 100))
                && (gamePadState.ThumbSticks.Left.X < -.75f || (gamePadState.ThumbSticks.Left.X < 0 && previousgamePadState.ThumbSticks.Left.X == 0)))
            {
                momentum += .1f;
                gameState.Year -= ((int)momentum) * 100;
                int index = level.FindNearestIC(gameState.Year);
                level.SetICForIndex(index);
            }
            else
            {
                // Reached when the stick is idle, lightly held after its first frame, or blocked
                // by a bound; the step size goes back to 100.
                momentum = 1;
            }
           
            
            // D-pad moves act only on the frame the direction changes from released to pressed, so
            // holding it steps once.
            if ((GameState.maxYear >= gameState.Year + 100)
                && (gamePadState.DPad.Right == ButtonState.Pressed && previousgamePadState.DPad.Right == ButtonState.Released))
            {
                gameState.Year += 100;
                int index = level.FindNearestIC(gameState.Year);
                level.SetICForIndex(index);
            }

            if ((GameState.minYear <= gameState.Year - 100)
                && (gamePadState.DPad.Left == ButtonState.Pressed && previousgamePadState.DPad.Left == ButtonState.Released))
            {
                gameState.Year -= 100;
                int index = level.FindNearestIC(gameState.Year);
                level.SetICForIndex(index);
            }
            
            // JustCameOutOfWarp is set only when the year actually changed, while PreviousYear is
            // set on every accept.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                if (gameState.Year != initialYear)
                    gameState.JustCameOutOfWarp = true;
                gameState.PreviousYear = initialYear;
                // Raise the accepted event, then exit the screen.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));


                ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // Cancel undoes the whole selection: the year and the level's initial conditions
                // return to those of initialYear.
                gameState.Year = initialYear;
                int index = level.FindNearestIC(initialYear);
                level.SetICForIndex(index);

                // Raise the cancelled event, then exit the screen.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }

            // Saved for the edge checks on the next call; these lines run even after ExitScreen.
            previousInputState = input;
            previousgamePadState = gamePadState;
        }
        /// <summary>
        /// Keeps gameState.wait true for the whole run. It simulates the span from initialYear to
        /// the chosen year, which is negative when going back, then marks the warp and closes
        /// ttScreen.
        /// </summary>
        private void BackgroundWorkerThreadA()
        {
            gameState.wait = true;
            level.SeveralYearSim((gameState.Year) - initialYear, gameState.Year);
            gameState.JustCameOutOfWarp = true;
            ttScreen.ExitScreen();
            gameState.wait = false;
            }
        /// <summary>
        /// Like BackgroundWorkerThreadA, but the span is measured from the ICYear of the last
        /// initial condition of block 0, and gameState.wait is not touched.
        /// </summary>
        private void BackgroundWorkerThreadB()
        {
            level.SeveralYearSim((gameState.Year) - (level.blocks[0].InitialCoditions[level.blocks[0].InitialCoditions.Count - 1].ICYear), gameState.Year);
            gameState.JustCameOutOfWarp = true;
            ttScreen.ExitScreen();
        }
        #endregion


        #region Draw
        /// <summary>
        /// Draws the year selection screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn before this screen.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha / 3);

            
            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            string topMessage = "Select Year:\n\nTravel past year 7,300 A.D. and an exit will reveal itself. " +
                "\n\nWarning: You can't warp into a solid object! \n\nUse Left -       or       to select year. During gameplay, press       to access this menu. Press       to accept year or       to cancel.";
                                  

            Vector2 textSize = font.MeasureString(topMessage);
            // Help text origin: X at one sixth of the width and Y at 0.3 of a quarter of the
            // height, e.g. (142, 36) for an 853x480 viewport.
            Vector2 textPosition = viewportSize/4;
            textPosition.Y = textPosition.Y*0.3f;
            textPosition.X = ((int)viewportSize.X)/6;
            //measuring text, seeing where the slider should be drawn:
            float yearSliderXPosition = (gameState.Year - GameState.minYear) / (float)(GameState.maxYear - GameState.minYear);
            // The slider moves linearly from W/4 + 12 to 3W/4 - 18 pixels as the year goes from
            // minYear to maxYear; for W = 853 and a year exactly midway this gives Lerp(225.25,
            // 621.75, 0.5) = 423.5, cast to 423.
            int xpos = (int)MathHelper.Lerp(viewportSize.X / 4f + 12f, viewportSize.X / 4f + (viewportSize.X / 2f) - 18f, yearSliderXPosition);

            //year text above time bar
            string yearSelectText;
            // Negative years are shown as their absolute value with "B.C." beneath. Year 0 also
            // takes the B.C. branch below, because only years above zero get "A.D.". "n0" with the
            // invariant culture adds thousands separators, e.g. 3000 becomes "3,000".
            if (gameState.Year < 0)
                yearSelectText = (-(gameState.Year)).ToString("n0", CultureInfo.InvariantCulture);
            else
                yearSelectText = gameState.Year.ToString("n0", CultureInfo.InvariantCulture);
            
            Vector2 yearSelectTextSize = font.MeasureString(yearSelectText);
            // The label is centred on the slider's x and sits 25 pixels plus its own height above
            // the top of the bar at 3H/4.
            Vector2 yearSelectTextPosition = new Vector2(xpos - (int)yearSelectTextSize.X / 2, ((int)viewportSize.Y) * 3 / 4 - 25 - yearSelectTextSize.Y);
            string yearSelectTextYear;
            Vector2 yearSelectTextSizeYear;
            Vector2 yearSelectTextPositionYear;
            if (gameState.Year > 0)
            {
               yearSelectTextYear = "A.D.";
               yearSelectTextSizeYear = font.MeasureString(yearSelectTextYear);
               yearSelectTextPositionYear = new Vector2(xpos - (int)yearSelectTextSizeYear.X / 2, yearSelectTextPosition.Y + yearSelectTextSize.Y);
            }
            else
            {
               yearSelectTextYear = "B.C.";
               yearSelectTextSizeYear = font.MeasureString(yearSelectTextYear);
               yearSelectTextPositionYear = new Vector2(xpos - (int)yearSelectTextSizeYear.X /2, yearSelectTextPosition.Y + yearSelectTextSize.Y);
            }

            //time bar endpoint text
            string BCText = (-GameState.minYear).ToString("n0", CultureInfo.InvariantCulture) + "\n   B.C.";
            Vector2 BCTextSize = font.MeasureString(BCText);
            // The B.C. endpoint label ends at the bar's left edge (W/4), and the A.D. label below
            // starts at its right edge (3W/4).
            Vector2 BCTextPosition = new Vector2((int)viewportSize.X / 4 - (int)BCTextSize.X, ((int)viewportSize.Y) * 3 / 4);

            string ADText = GameState.maxYear.ToString("n0", CultureInfo.InvariantCulture) + "\n   A.D.";
            Vector2 ADTextSize = font.MeasureString(ADText);
            Vector2 ADTextPosition = new Vector2((int)(viewportSize.X / 4 + (int)viewportSize.X / 2), ((int)viewportSize.Y) * 3 / 4);

            // Alpha follows the transition so the texts fade; with the default Begin used at full
            // alpha, the value is 255 anyway.
            Color textColor = new Color(255, 255, 255, (int)TransitionAlpha);

            // The texts are drawn with the transition fade:
            if(TransitionAlpha < 255)
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            else spriteBatch.Begin();

                // The help text and its controller icons appear only on level 1.
                if (gameState.Level == 1)
                {
                    // Wrapped to two thirds of the viewport width before it is measured, so the
                    // backdrop fits the wrapped text.
                    topMessage = parseText(topMessage, font, ((int)viewportSize.X) * 2 / 3);                    
                    // The backdrop extends 15 pixels past the text on every side.
                    Rectangle backDrop = new Rectangle((int)(textPosition.X-15), (int)(textPosition.Y - 15), (int)(font.MeasureString(topMessage).X + 30),
                                                                (int)(font.MeasureString(topMessage).Y + 30));
                    Color backdropColor = new Color(255, 255, 255, (int)TransitionAlpha);
                    // The backdrop gets three quarters of the transition alpha, e.g. 191 when
                    // TransitionAlpha is 255.
                    backdropColor.A = (byte)((TransitionAlpha * 3)/4);
                    spriteBatch.Draw(gradientTexture, backDrop, backdropColor);
                    spriteBatch.DrawString(font, topMessage, textPosition, textColor);
                    // These icon positions are fixed pixel offsets from textPosition and are not
                    // derived from the measured text, so editing the message, the font or the wrap
                    // width does not move them.
                    spriteBatch.Draw(LThumb, new Rectangle((int)textPosition.X + 105, (int)textPosition.Y + 165, 30, 30), textColor);
                    spriteBatch.Draw(DPad, new Rectangle((int)textPosition.X + 170, (int)textPosition.Y + 165, 30, 30), textColor);
                    spriteBatch.Draw(XButton, new Rectangle((int)textPosition.X + 58, (int)textPosition.Y + 190, 30, 30), textColor);
                    spriteBatch.Draw(AButton, new Rectangle((int)textPosition.X + 372, (int)textPosition.Y + 190, 30, 30), textColor);
                    spriteBatch.Draw(BButton, new Rectangle((int)textPosition.X + 31, (int)textPosition.Y + 215, 30, 30), textColor);
                }
                // Scales the 720x80 source region into a box W/2 wide and H/8 tall at (W/4, 3H/4);
                // layerDepth 0.99 changes nothing because neither Begin call sorts by depth.
                spriteBatch.Draw(timelineTexture,
                                new Rectangle((int)viewportSize.X / 4, ((int)viewportSize.Y) * 3 / 4, (int)viewportSize.X / 2, (int)viewportSize.Y / 8),
                                new Rectangle(44, 44, 720, 80),
                                Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0.99f);
            
                // The 7x56 slider region is squeezed into 7x40 at xpos, starting 10 pixels below
                // the top of the bar.
                spriteBatch.Draw(timelineTexture, //timeslider
                                new Rectangle(xpos, ((int)viewportSize.Y) * 3 / 4 + 10, 7, 40),
                                new Rectangle(45, 132, 7, 56),
                                Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0.99f);

                spriteBatch.DrawString(font, yearSelectText, yearSelectTextPosition, textColor);
                spriteBatch.DrawString(font, yearSelectTextYear, yearSelectTextPositionYear, textColor);

                // The A and B icons sit beside the "Accept" and "Cancel" words drawn next, 55
                // pixels above the bottom edge.
                spriteBatch.Draw(AButton, new Rectangle(viewport.Width/4, (int)viewportSize.Y - 55, 30, 30), textColor);
                spriteBatch.Draw(BButton, new Rectangle(viewport.Width / 4 + 135, (int)viewportSize.Y - 55, 30, 30), textColor);
                spriteBatch.DrawString(font, "Accept          Cancel",
                                        new Vector2(viewport.Width / 4 + 40, (int)viewportSize.Y - 50), textColor);
                spriteBatch.DrawString(font, BCText, BCTextPosition, textColor);
                spriteBatch.DrawString(font, ADText, ADTextPosition, textColor);
                
           spriteBatch.End();

         }
        #endregion
        /// <summary>
        /// Greedy word wrap: words are split on single spaces only and added to the current line
        /// until the line plus the next word would be wider than width.
        /// </summary>
        private string parseText(string text, SpriteFont font, int width)
            
        {
            string line = String.Empty;
            string returnString = String.Empty;
            string[] wordArray = text.Split(' ');

            foreach (string word in wordArray)
            {
                // A word that would overflow starts a new line. A first word wider than width
                // still emits an empty line, e.g. "abc" with width 1 returns "\nabc ".
                if (font.MeasureString(line + word).X > width)
                {
                    returnString = returnString + line + '\n';
                    line = String.Empty;
                }

                // Every word gets a trailing space, so the result ends with one, and runs of
                // spaces survive as empty words.
                line = line + word + ' ';
            }

            return returnString + line;
        }
    }
}
