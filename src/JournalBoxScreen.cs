#region File Description
//-----------------------------------------------------------------------------
// JournalBoxScreen.cs
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace PrototypeGame02
{
    /// <summary>
    /// A popup screen that shows the journal entries one at a time.
    /// </summary>
    class JournalBoxScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Shows the journal held in GameState.Messages as a popup, one entry at a time, with
        /// paging, scrolling and a cancel action. The constructor opens on the newest entry.
        /// HandleInput pages with the Right/Left keys or the triggers and scrolls with the left
        /// thumbstick by changing messageNumber and position. Draw wraps the current entry with
        /// parseText, which also sets lines, the count HandleInput uses to bound scrolling on the
        /// next frame. The text is drawn in a second sprite batch that is clipped to the bubble by
        /// a scissor rectangle, so lines scrolled outside it are hidden.
        /// </summary>
        const string usageText = "\nRT = Forward, LT = Back, B button = cancel";

        string message;

        Texture2D gradientTexture;
        Texture2D BButton;
        Texture2D LTrigger;
        Texture2D RTrigger;
        Texture2D LThumb;

        GameState gameState;
        /// <summary>
        /// messageNumber is 1-based, and 0 only when the journal was empty at construction, so the
        /// shown entry is Messages[messageNumber - 1]. position is the vertical text offset in
        /// pixels: 0 at the top, negative when scrolled. lines is the number of wrap breaks from
        /// the last parseText call.
        /// </summary>
        int messageNumber, position, lines;

        /// <summary>
        /// Last frame's pad state; comparing against it lets a held trigger page only once, on the
        /// frame it leaves zero.
        /// </summary>
        GamePadState previousgamePadState;
        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization


        private InputState previousInputState = new InputState();

        /// <summary>
        /// Constructor showing the most recent journal entry.
        /// </summary>
        public JournalBoxScreen(GameState gamestate)
            : this(gamestate, true)
        { 
        }

        /// <summary>
        /// Constructor showing the most recent journal entry, or a notice
        /// when there are no entries yet.
        /// </summary>
        public JournalBoxScreen(GameState gamestate, bool includeUsageText)
        {
            gameState = gamestate;
            int count = gamestate.Messages.Count;

            // Opens on the newest entry: with 3 messages, message is Messages[2] and messageNumber
            // is 3, so only Previous is offered.
            if (count > 0)
            {
                message = string.Copy(gamestate.Messages[count - 1]);
                messageNumber = count;
            }
            else
            { 
                message = "No entries."; 
                messageNumber = 0;
            }

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent JournalBoxScreen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            gradientTexture = content.Load<Texture2D>("Sprites//gradient");

            BButton = content.Load<Texture2D>("Sprites//xboxControllerButtonB");
            LTrigger = content.Load<Texture2D>("Sprites//xboxControllerLeftTrigger");
            RTrigger = content.Load<Texture2D>("Sprites//xboxControllerRightTrigger");
            LThumb = content.Load<Texture2D>("Sprites//xboxControllerLeftThumbstick");


        }


        /// <summary>
        /// Responds to user input, paging through the entries or closing the journal.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            // ControllingPlayer must be set when this screen is added, because .Value throws on a
            // null index.
            GamePadState gamePadState = input.CurrentGamePadStates[(int)ControllingPlayer.Value];

            // The help popup fires once: the flag is cleared before the help screen is added, so
            // it is not added again on later frames.
            if (gameState.showJournalHelp == true) // show help screen ?
            {
                gameState.showJournalHelp = false; // don't do this again
                JournalHelpScreen journalHelpScreen = new JournalHelpScreen("");
                ScreenManager.AddScreen(journalHelpScreen, ControllingPlayer);
            }

            int count = gameState.Messages.Count;

            if (input.IsNewKeyPress(Keys.Right, ControllingPlayer, out playerIndex))
            { 
                // Paging forward is allowed only while a later entry exists, which also keeps
                // messageNumber - 1 a valid index. Every page change scrolls back to the top.
                if(count > messageNumber)
                { 
                    messageNumber++;
                     message = string.Copy(gameState.Messages[messageNumber - 1]); 
                    position = 0; // reset to top
                }
            }

            if (input.IsNewKeyPress(Keys.Left, ControllingPlayer, out playerIndex))
            {
                // Paging back stops at entry 1, so the 0 used for an empty journal is never
                // reached this way.
                if (messageNumber > 1)
                {
                    messageNumber--;
                    message = string.Copy(gameState.Messages[messageNumber - 1]);
                    position = 0; // reset to top
                }
            }
            if (gamePadState.Triggers.Right > 0)
            {
                // Acts only if the trigger was fully released last frame, so holding it pages once
                // rather than every frame.
                if (previousgamePadState.Triggers.Right == 0)
                {
                    if (count > messageNumber)
                    { 
                        messageNumber++;
                        message = string.Copy(gameState.Messages[messageNumber - 1]);
                        position = 0; // reset to top
                    }
                }
            }

            if (gamePadState.Triggers.Left > 0)
            {
                if (previousgamePadState.Triggers.Left == 0)
                {
                    if (messageNumber > 1)
                    {
                        messageNumber--;
                        message = string.Copy(gameState.Messages[messageNumber - 1]);
                        position = 0; // reset to top
                    }
                }
            }
            

            if (gamePadState.ThumbSticks.Left.Y > 0.75f)// move text down
            {
                // The stick scrolls 10 pixels per frame while held, and this step never lets
                // position rise above 0.
                if (position <= -10) position += 10;
            }

            if (gamePadState.ThumbSticks.Left.Y < -0.75f)// move text up
            {
                // The bound uses lines from the last Draw. With lines = 3 the check passes down to
                // -60, so position can reach -70.
                if (position >= -lines * 20) position -= 10;
            }
           
            


            // Listeners are notified before the screen starts exiting.
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
                
            }

            previousInputState = input;
            previousgamePadState = gamePadState;
        }


        #endregion

        #region Draw


        /// <summary>
        /// Draws the journal box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // Worked layout for a 1280x720 viewport: bubblesize is (320, 180) and the bubble is
            // (288, 164, 704, 392). The button row sits at y = 180 + 360 + 32 = 572, just under
            // the bubble's bottom edge at 556.
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);

            Vector2 bubblesize = viewportSize / 4f;
            Rectangle bubblerect = new Rectangle(
                                        (int)bubblesize.X - 32,
                                        (int)bubblesize.Y - 16,
                                        (int)viewportSize.X / 2 + 64,
                                        (int)viewportSize.Y / 2 + 32);

            // Fade the popup alpha during transitions.
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);

            // Begin the sprite batch effect.
            if (TransitionAlpha < 255)
            {
                // During a transition, non-premultiplied blending lets the alpha in color fade the
                // gradient, icons and labels. Once the screen is fully on, the default batch
                // settings are used.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            }
            else
            {
                spriteBatch.Begin();
            }

            spriteBatch.Draw(gradientTexture, bubblerect, color);

            // The Previous and Next hints appear only when paging that way is possible, matching
            // the limits in HandleInput.
            if (messageNumber > 1)
            {
                spriteBatch.Draw(LTrigger, new Rectangle((int)bubblesize.X - 32 + 10,
                                                           (int)bubblesize.Y + (int)viewportSize.Y/2 + 32, 40, 40),color);
                spriteBatch.DrawString(font, "Previous", new Vector2((int)bubblesize.X - 32 + 50, (int)bubblesize.Y + 5 + (int)viewportSize.Y / 2 + 32), color);
            }
            
            if (messageNumber < gameState.Messages.Count)
            {
                spriteBatch.Draw(RTrigger, new Rectangle((int)bubblesize.X - 32 + 165,
                                                           (int)bubblesize.Y + (int)viewportSize.Y / 2 + 32, 40, 40),color);
                // The Next and Return labels share the Previous label's x position and are pushed
                // right by leading spaces to sit beside their icons.
                spriteBatch.DrawString(font, "                          Next", new Vector2((int)bubblesize.X - 32 + 50, (int)bubblesize.Y + 5 + (int)viewportSize.Y / 2 + 32), color);
            }

            spriteBatch.Draw(BButton, new Rectangle((int)bubblesize.X - 32 + 285,
                                                           (int)bubblesize.Y + (int)viewportSize.Y / 2 + 32, 30, 30), color);
            spriteBatch.DrawString(font, "                                             Return", new Vector2((int)bubblesize.X - 32 + 50, (int)bubblesize.Y + 5 + (int)viewportSize.Y / 2 + 32), color);

            // The thumbstick icon appears whenever either scroll arrow below does. With lines = 0
            // and position 0 neither condition holds, so single-line entries show no scroll hints.
            if (position > -lines * 20 || position < -10)// if we need to scroll
            {

                spriteBatch.Draw(LThumb, new Rectangle((int)viewportSize.X / 4 - 32 - 45,
                                                       (int)(viewportSize.Y / 2), 30, 30), color);
            }

            // A ">" rotated +90 degrees points down and is shown while more text lies below. The
            // -90 degree one points up and is shown once position is below -10.
            if (position > -lines * 20) // scroll down?
            {
                spriteBatch.DrawString(font, ">",
                new Vector2((int)viewportSize.X / 4 - 32 - 10, (int)viewportSize.Y / 2 + 40),
                Color.White, (float)(90 * Math.PI / 180), new Vector2(.5f, .5f), 1.5f, SpriteEffects.None, 1);
            }
            if (position < -10)// scroll up?
            {
                spriteBatch.DrawString(font, ">",
               new Vector2((int)viewportSize.X / 4 - 32 - 50, (int)viewportSize.Y / 2 - 10),
               Color.White, (float)(-90 * Math.PI / 180), new Vector2(.5f, .5f), 1.5f, SpriteEffects.None, 1);
            }

            

            // The first batch ends before the scissor state changes, because the scissor rectangle
            // and rasterizer state apply to a whole batch.
            spriteBatch.End();

            // Text is clipped to the bubble shrunk by 10 pixels on each side, e.g. (298, 174, 684,
            // 372) for 1280x720.
            bubblerect.Inflate(-10, -10);
            this.ScreenManager.GraphicsDevice.ScissorRectangle = bubblerect;

            // Offsetting the text origin by position scrolls it, and whatever moves outside the
            // scissor rectangle is not drawn.
            bubblesize = bubblesize + new Vector2(0, position);

            RasterizerState rs = new RasterizerState() { ScissorTestEnable = true };
            spriteBatch.Begin(SpriteSortMode.Deferred,
                                BlendState.AlphaBlend,
                                SamplerState.LinearClamp,
                                DepthStencilState.None,
                                rs);

            // The wrap width is half the viewport width. This call also refreshes lines for the
            // next HandleInput.
            spriteBatch.DrawString(font, parseText(message, font, (viewport.Width / 2)) , bubblesize, color);

            spriteBatch.End();
            // The rasterizer state is created every frame and disposed once its batch has ended.
            rs.Dispose();
        }

        /// <summary>
        /// Greedy word wrap over words split on single spaces. A word is added to the current line
        /// while line plus word fits in width; otherwise the line is flushed with a newline and
        /// lines is incremented. Five words with room for two per line give three lines and lines =
        /// 2. Each line keeps a trailing space, which the width check does not count.
        /// </summary>
        private string parseText(string text, SpriteFont font, int width)
        {
            lines = 0;
            string line = string.Empty;
            string returnString = string.Empty;
            string[] wordArray = text.Split(' ');

            foreach (string word in wordArray)
            {
                if (font.MeasureString(line + word).X > width)
                {
                    returnString = returnString + line + '\n';
                    line = string.Empty;
                    lines++;
                }

                line = line + word + ' ';
            }

            return returnString + line;
        }

        #endregion
    }
}
