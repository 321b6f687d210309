using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace PrototypeGame02
{
    /// <summary>
    /// Plays the epilogue and credits over a mural and lets the player replay them or return to the
    /// main menu.
    /// </summary>
    class EndingScreen : GameScreen
    {
        // Level Data
        ContentManager content;
        SpriteFont gameFont;
        BasicEffect renderer;
        int lastTime;
        int position;
        bool creditsComplete;
        string message = "";
        string outputString = "";
        List<String> messages = new List<String>();


        // Content Textures
        Texture2D endscreenTexture;
        Texture2D AButton;
        Texture2D BButton;
        public GameState gamestate = new GameState();
        //input data
        KeyboardState previousKeyboardState;
        GamePadState previousGamepadState;

        //Sound data
        Cue backgroundMusic;
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;


        #region Initialization

        /// <summary>
        /// Constructor for the EndingScreen class
        /// </summary>
        public EndingScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // Leading blank lines make the text start below the top of the clipping area before it
            // scrolls in.
            messages.Add("\n\n\n\n\n\n\n\n\n\n");
            messages.Add("The journalist escaped the Eternal Prison after discovering that it was he, himself, who was secretly aiding his own rescue.  His head reeled with questions. How did he manage to arrange his own escape? Why didn't he allow himself to know who was aiding him? How did he obtain this time manipulation device?\n\nThere was much to do.  He was determined to find the answers and to publicize the fact that the galactic oligarchy had been perpetuating an endless war, a war that didn't exist.\n\nBut where -and when- to begin?\n\n\n\n\n\n\n\n\n");
            messages.Add("\n\nConcept & Programming\nAlex Rowan\n\nArtwork\nJordan Blake\n\nBox Art\nCasey Lund\n\n");
            messages.Add("Music\nMorgan Hale\nhttp://music.example/\n\n");
            messages.Add("Sound Effects\nThis game uses the following sound files from Freesound\nhttp://www.freesound.org\ndorm door opening from soundfan01\nfootstep-concrete from soundfan02\nu_chimes_short3 from soundfan03\nbuttonchime02up from soundfan04\nEchopop from soundfan05\nDun dun dun from soundfan06\nSounds For Earthquakers - Radiator Metal Rumbling (www.sounds.example) from soundfan07\n\n"); 
            messages.Add("Special Thanks To\nTaylor Reed and Sam Reed\n");

            //compounding the array into one string
            for (int i = 0; i < messages.Count; i++)
            {
                message += messages[i];
            }

        }

        /// <summary>
        /// Load the graphics content for the level.
        /// </summary>
        public override void LoadContent()
        {
            //Create a new Content Manager if there isn't one already
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            //Create a new graphics effect and turn on vertex coloring
            renderer = new BasicEffect(ScreenManager.Game.GraphicsDevice);
            renderer.VertexColorEnabled = true;

            //Set-up the view to match the game-world
            renderer.Projection = Matrix.CreateOrthographicOffCenter(0, ScreenManager.Game.GraphicsDevice.Viewport.Width, ScreenManager.Game.GraphicsDevice.Viewport.Height, 0, 0, 1);

            // Audio comes from XACT project files loaded by path, not through the ContentManager.
            audioEngine = new AudioEngine("Content\\Audio\\MyGameAudio.xgs");
            waveBank = new WaveBank(audioEngine, "Content\\Audio\\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, "Content\\Audio\\Sound Bank.xsb");
            backgroundMusic = soundBank.GetCue("Disco Lounge");
            backgroundMusic.Play();

            endscreenTexture = content.Load<Texture2D>(@"Sprites\EndMural");

            BButton = content.Load<Texture2D>(@"Sprites//xboxControllerButtonB");
            AButton = content.Load<Texture2D>(@"Sprites//xboxControllerButtonA");

            gameFont = content.Load<SpriteFont>(@"Fonts\GameFont");

            Viewport ViewPort = ScreenManager.Game.GraphicsDevice.Viewport; //keeping track of the graphicsdevice

            // Wraps to the same width as the scissor rectangle in Draw, 5/8 of the viewport, so no
            // line is clipped sideways.
            outputString = parseText(message, gameFont, ((ViewPort.Width * 5) / 8));

            previousGamepadState = new GamePadState();

            Game1.completed = true; // fixes the logo at main menu glitch
        }

        /// <summary>
        /// Unload any resources that were specifically created for this level
        /// </summary>
        public override void UnloadContent()
        {
            // Get rid of all content to save memory, and stop the music
            content.Unload();
            backgroundMusic.Stop(AudioStopOptions.Immediate);
            soundBank.Dispose();
            waveBank.Dispose();
            audioEngine.Dispose();
            renderer.Dispose();
        }

        #endregion

        #region Update

        /// <summary>
        /// Update the background screen's contents
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {// Update the base class
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            audioEngine.Update();

            //incrementing the time variable
            lastTime++;

            //scrolls the credits up the screen
            if (lastTime >= 7)
            {
                lastTime = 0;

                // Stops once the text offset exceeds its full measured height, so the last line
                // has left the top of the clipping area.
                if (position > -gameFont.MeasureString(outputString).Y)  //stop scrolling once the whole text has moved up past the top of the credits area
                    position--;
                else
                    creditsComplete = true;
            }
        }
                #endregion

        #region Input



        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamepadState = input.CurrentGamePadStates[playerIndex];
            bool gamepadDisconnected = !gamepadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            // Input is ignored while the pause button is pressed or the active
            // gamepad has been unplugged.
            if (input.IsPauseGame(ControllingPlayer) || gamepadDisconnected)
            {
            }
            else
            {
                // A restarts the scroll only after the credits finish, matching when the A prompt
                // is drawn.
                if (creditsComplete)
                {
                    if (gamepadState.Buttons.A == ButtonState.Pressed)
                    {
                        position = 0;
                        creditsComplete = false;
                    }
                   
                }
                   // B works at any time, even mid-scroll; the button is read as held, not as a
                   // new press.
                   if (gamepadState.Buttons.B == ButtonState.Pressed)
                    {
                        LoadingScreen.Load(ScreenManager, true, false, ControllingPlayer, gamestate, new Levels(1), new BackgroundScreen(), new MainMenuScreen());
                    }

            }



            // Save the previous state of the game pad so we can determinesingle button presses
            previousGamepadState = gamepadState;
        }
        #endregion

        #region Draw

        /// <summary>
        /// Draws the Level screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0); // Clears all the graphics to just black

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch; //defines the sprite batch for rendering

            Viewport ViewPort = ScreenManager.GraphicsDevice.Viewport; //keeping track of the graphicsdevice

            Rectangle screenRect = new Rectangle(0, 0, ViewPort.Width, ViewPort.Height); //rectangle encompassing all of the graphics device
            Matrix identityMatrix = Matrix.Identity;

            // BackToFront with depth 1 keeps the mural at the back layer of this batch.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, identityMatrix); //begin the drawing process

            spriteBatch.Draw(endscreenTexture, new Rectangle(0, 0, (screenRect.Width), (screenRect.Height)), null, Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 1);//draw the full background/title

            spriteBatch.End(); //end the sprite batch

            // Credit Scrolling
            Rectangle rectangle = new Rectangle((ViewPort.Width * 3) / 16, ViewPort.Height / 16, (ViewPort.Width * 5) / 8, ViewPort.Height / 2);
            Vector2 origin = new Vector2(rectangle.X, rectangle.Y);

            // Limits text drawing to the credits box; the rasterizer state below turns the test on
            // for that batch only.
            ScreenManager.GraphicsDevice.ScissorRectangle = rectangle;
            RasterizerState rasterizerState = new RasterizerState();
            rasterizerState.ScissorTestEnable = true;
            
            //scrolls text
            origin += new Vector2(0, position);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, rasterizerState);
            spriteBatch.DrawString(gameFont, outputString, origin, Color.White);
            spriteBatch.End();

            spriteBatch.Begin();
            // The leading spaces push "Main Menu" right of the B icon drawn at Width/4 + 230.
            spriteBatch.DrawString(gameFont, ("                                     Main Menu"), new Vector2((ViewPort.Width / 4) + 40, (ViewPort.Height  - 35)), Color.White);
            spriteBatch.Draw(BButton, new Rectangle((ViewPort.Width / 4) + 230, (ViewPort.Height - 40), 30, 30), Color.White);
            spriteBatch.End();

            if (creditsComplete == true)
            {
                spriteBatch.Begin();

                spriteBatch.DrawString(gameFont, ("Replay Epilogue"), new Vector2((ViewPort.Width / 4) + 40, (ViewPort.Height - 35)), Color.White);
                spriteBatch.Draw(AButton, new Rectangle((ViewPort.Width / 4), (ViewPort.Height - 40), 30, 30), Color.White);

                spriteBatch.End();
            }



            // Fades the whole frame in and out during transitions.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }
         #endregion
        
        #region AdditionalStuff


        /// <summary>
        /// This takes a string of text and adds newlines ("\n") into it whenever it gets longer than
        /// the given width.
        /// </summary>
        /// <returns>Formatted text with newlines added so no line is wider than the given width.</returns>
        private string parseText(string text, SpriteFont font, int width)
        {
            int iter = 0;

            string line = string.Empty; //uses to measure how wide a current line is before inserting newline
            string returnString = string.Empty; //returns

            //Go through the wordArray, adding to the line string until it gets too long

            string[] parsedWords = text.Split(' ');
            // Splitting only on spaces leaves the embedded newlines inside words, so width is
            // measured across them and lines with explicit breaks may wrap early.
            foreach (string word in parsedWords)
            {
                //add clause: if the length of the line at the current character iteration is longer than the width
                if (font.MeasureString(line + word).X > width)
                {
                    //append a newline and reset the string to blank so the next line can be accumulated
                    returnString += line + '\n';
                    line = string.Empty;

                    //increment the line counter
                    iter++;
                }
                // Each word keeps a trailing space, including the last one returned.
                line += word + ' '; //adding the current word to the accumulator
            }
            return returnString + line;
        }

        #endregion
    }
}
