using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace PrototypeGame02
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Fields
        
        ContentManager content;
        SpriteFont gameFont;

        public Levels level;

        public PlayerCharacter playerCharacter;

        public GameState gamestate;
        BasicEffect renderer;
        int incNumber = 0;

        Texture2D notesprite;
        
        float lastTime = 0f;
        float thisTime = 0f;

        bool aButtonIsPressed = false;

        KeyboardState previousKeyboardState;
        GamePadState previousGamepadState;

        TimeSelectScreen timeselectMessageBox;

        Cue backgroundMusic;
        Cue pickupSound;
        Cue footstepSound;
        Cue doorSound;
        Cue chimesSound;
        Cue dripSound;
        Cue willFireSound;
        Cue deathSound;
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;

        RenderTarget2D tempRenderTarget;

        EffectParameter parabconstParam;
        EffectParameter centerCoordParam;

        RenderTarget2D ShaderRenderTarget;
        Texture2D ShaderTexture;

        Effect lens;

        public static bool readInput = true;
        public static bool doNotJump = false;

        // Zoom level -- 0.5 zooms out, 2.0 zooms in
        float zoomLevel = 1.0f;

        bool showUpsell = true;

        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // An existing content manager is reused.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            renderer = new BasicEffect(ScreenManager.Game.GraphicsDevice);
            renderer.VertexColorEnabled = true;
            // Top is 0 and bottom is the viewport height, so y grows downward and one unit is one
            // pixel, matching sprite coordinates.
            renderer.Projection = Matrix.CreateOrthographicOffCenter(0, ScreenManager.Game.GraphicsDevice.Viewport.Width, ScreenManager.Game.GraphicsDevice.Viewport.Height, 0, 0, 1);

            audioEngine = new AudioEngine("Content\\Audio\\MyGameAudio.xgs");
            waveBank = new WaveBank(audioEngine, "Content\\Audio\\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, "Content\\Audio\\Sound Bank.xsb");

            backgroundMusic = soundBank.GetCue("One Sly Move");

            if (Game1.musicOn)
                backgroundMusic.Play();

            gameFont = content.Load<SpriteFont>("Fonts\\GameFont");


            // Need game state here to initialize player
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

            Levels.Load(content, viewport);

            int startLevel = Game1.initialLevel;

            level = new Levels(startLevel);
            level.SettleBlocks();

            gamestate = new GameState();
            gamestate.Level = startLevel;


            // gamestate must exist first because the nearest index is looked up from
            // gamestate.Year. The player is created afterwards and reads level.initPos.
            level.SeveralYearSim(GameState.maxYear - GameState.minYear, GameState.maxYear);
            int initIndex = level.FindNearestIC(gamestate.Year);
            level.SetICForIndex(initIndex);

            playerCharacter = new PlayerCharacter(content.Load<Texture2D>("Sprites\\man3"), level.initPos);

            notesprite = content.Load<Texture2D>("Sprites\\box2");

            previousKeyboardState = new KeyboardState();
            previousGamepadState = new GamePadState();


            // Set up the shader
            lens = content.Load<Effect>("metaballshader");


            parabconstParam = lens.Parameters["parabconst"];
            centerCoordParam = lens.Parameters["centerCoord"];

            parabconstParam.SetValue(0.2f);
            centerCoordParam.SetValue(new Vector2(0.5f, 0.5f));

            ShaderRenderTarget = CloneRenderTarget(ScreenManager.Game.GraphicsDevice, 1);
            ShaderTexture = new Texture2D(ScreenManager.Game.GraphicsDevice, ShaderRenderTarget.Width, ShaderRenderTarget.Height, false, ShaderRenderTarget.Format);

            // Create own render target to use
            tempRenderTarget = new RenderTarget2D(ScreenManager.GraphicsDevice, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height);
        }

        /// <summary>
        /// Builds a render target the size of the back buffer.
        /// </summary>
        public static RenderTarget2D CloneRenderTarget(GraphicsDevice device, int numberLevels)
        {
            return new RenderTarget2D(device,
                            device.PresentationParameters.BackBufferWidth,
                            device.PresentationParameters.BackBufferHeight);
        }

        
        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Releases everything loaded through this screen's content manager, and what it made
            // itself.
            content.Unload();
            backgroundMusic.Stop(AudioStopOptions.Immediate);
            soundBank.Dispose();
            waveBank.Dispose();
            audioEngine.Dispose();
            renderer.Dispose();
            ShaderRenderTarget.Dispose();
            ShaderTexture.Dispose();
            tempRenderTarget.Dispose();
        }

        public void showJournal()
        {
            JournalBoxScreen journalBox = new JournalBoxScreen(gamestate);
            ScreenManager.AddScreen(journalBox, ControllingPlayer.Value);
        }

        public void KillPlayer()
        {
            backgroundMusic.Stop(AudioStopOptions.Immediate);

            // A new cue is fetched for each death because an XACT cue that has played cannot be
            // restarted. The music, background cue and sound effects below follow the same rule.
            deathSound = soundBank.GetCue("45654__artist_one__Dun_dun_dun");
            deathSound.Play();

            // Cleared before the death screen is added so the next Update does not open a second
            // one.
            gamestate.killPlayer = false;
            DeathScreen deathscreen = new DeathScreen(gamestate, level, playerCharacter);
            ScreenManager.AddScreen(deathscreen, ControllingPlayer.Value);
        }

        public void showIllegalTimeWarp()
        {
            // Only shown once per warp. Clearing the flag makes repeat calls no-ops.
            if (!gamestate.JustCameOutOfWarp)
                return;

            gamestate.JustCameOutOfWarp = false;
            IllegalWarpScreen illegalWarpBox = new IllegalWarpScreen(gamestate, level, playerCharacter);
            ScreenManager.AddScreen(illegalWarpBox, ControllingPlayer.Value);
        }

        public void showTimeSelect()
        {
            timeselectMessageBox = new TimeSelectScreen(gamestate, level, playerCharacter);
            ScreenManager.AddScreen(timeselectMessageBox, ControllingPlayer.Value);
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            audioEngine.Update();

            // While waiting, everything below is skipped, including the music restart and the
            // queued sound flags.
            if (gamestate.wait)
                return;

            // KillPlayer stops the music immediately. This fetches a fresh cue once the screen is
            // active again, but only while music is enabled.
            if (backgroundMusic.IsStopped && Game1.musicOn && base.IsActive)
            {
                backgroundMusic = soundBank.GetCue("One Sly Move");
                backgroundMusic.Play();
            }

            if (gamestate.newDrip == true)
            {
                dripSound = soundBank.GetCue("50863__artist_two__Echopop");
                dripSound.Play();
                gamestate.newDrip = false;
            }

            thisTime = gameTime.ElapsedGameTime.Milliseconds - lastTime;
            lastTime = gameTime.ElapsedGameTime.Milliseconds;


            // The warp and drip handling above IsActive runs even while another screen covers this
            // one. The simulation and the player below only advance when active.
            if (gamestate.JustCameOutOfWarp)
            {
                chimesSound = soundBank.GetCue("51715__artist_three__u_chimes_short3");
                chimesSound.Play();
                // Suppresses the jump that the still-held A button would otherwise trigger after
                // the warp. It is cleared only once A is read as released in HandleInput.
                aButtonIsPressed = true;
                // Check if player is inside of an object. Assume player took time machine outside ground if
                // the check fails, so the win condition is not triggered wrongly

                if(playerCharacter.IsInsideObject(level)) {
                    // Static, so it also blocks HandleInput. Movement input stays ignored until
                    // something sets it back to true, but pause still works.
                    readInput = false;
                    // Must be called while JustCameOutOfWarp is still true. showIllegalTimeWarp
                    // does nothing unless that flag is set, and it clears the flag itself.
                    showIllegalTimeWarp();
                    return;
                }

                else {
                    // It can't be set in constructor, you have to rip through the levels while simulating
                    // it again to get the tile under the player when it started
                    foreach (WaterSpout ws in level.waterspout) {
                        // After a legal warp every spout's water is reset.
                        ws.WaterChunk.ResetWater(true);
                    }
                }
            }
                // Runs every frame, outside the warp block. By the time it is reached the warp
                // branch has either returned early or finished resetting the water, so the chimes
                // and the water reset happen only once per warp.
                gamestate.JustCameOutOfWarp = false;

                bool previousTimeMachine;

                if (IsActive)
                {
                    // Update the simulation
                    level.Update(gamestate);

                    // Captured before updatePlayer so the time-select screen opens only on the
                    // frame hasMachine changes from false to true, not on every frame afterwards.
                    previousTimeMachine = gamestate.hasMachine;

                    // Update the player
                    playerCharacter.updatePlayer(level, gamestate);

                    // If the player JUST gained time machine status
                    if (previousTimeMachine == false && gamestate.hasMachine == true)
                        showTimeSelect();

                    // If the player got a note this frame, the pickup was set, so they get the note
                    if (gamestate.notePickup)
                    {
                        pickupSound = soundBank.GetCue("80921__artist_four__buttonchime02up");
                        pickupSound.Play();
                        gamestate.notePickup = false;

                        // Initial note pickup, before showing this, the note they got earlier is shown first, yet it should be after.
                        if (!Game1.completed && gamestate.Messages.Count == 1 && gamestate.Level == 1)
                            gamestate.showJournalHelp = true;

                        showJournal();
                    }
                    

                    if (playerCharacter.hitSurface)
                    {
                        footstepSound = soundBank.GetCue("38873__artist_five__footstep_concrete");
                        footstepSound.Play();
                        playerCharacter.hitSurface = false;
                    }

                    incNumber++;

                    if (gamestate.willFire)
                    {
                        willFireSound = soundBank.GetCue("51097__artist_six__Sounds_For_Earthquakers_Radiator_Metal_Rum");
                        willFireSound.Play();
                        gamestate.willFire = false;
                    }

                    // Player wins the level
                    if (gamestate.increaseLevel)
                    {
                        doorSound = soundBank.GetCue("door_opening");
                        doorSound.Play();


                        // Show upsell every other time they go to the next level on trial mode
                        // Can't go past the upsell when at the pyramid for now because it would require adding saving stuff, etc.

                        if (Guide.IsTrialMode && gamestate.Level >= 4)
                        {
                            if (showUpsell == true)
                            {
                                UpsellScreen upsell = new UpsellScreen("");
                                ScreenManager.AddScreen(upsell, ControllingPlayer);
                                showUpsell = false;
                                // Returning here also skips the killPlayer check for this frame.
                                return;
                            }
                            else if (showUpsell == false)
                                showUpsell = true;
                        }
                        

                        if (gamestate.Level > 3 && Guide.IsTrialMode)
                        {
                            GameScreen[] screens = new GameScreen[]
                            {
                                new BackgroundScreen(),
                                new MainMenuScreen(),
                            };

                            // A fresh GameState and Levels(1) are passed, so the trial player's
                            // progress is not carried back to the menu.
                            LoadingScreen.Load(ScreenManager, true, false, ControllingPlayer, new GameState(), new Levels(1), screens);
                            return;
                        }


                        else
                        {

                            // Only ever raised, so furthestLevel keeps the highest level reached.
                            if (Game1.furthestLevel < gamestate.Level + 1)
                                Game1.furthestLevel = gamestate.Level + 1;

                            // Level 10 is the last level here. Finishing it stops the music and
                            // loads the ending instead of the next level.
                            if (gamestate.Level != GameState.maxLevel)
                                LoadingScreen.Load(ScreenManager, false, true, null, gamestate, level, new GameScreen[]{});
                            else
                            {
                                backgroundMusic.Stop(AudioStopOptions.Immediate);
                                // Load win-game screen
                                LoadingScreen.Load(ScreenManager, true, false, ControllingPlayer, gamestate, level, new EndingScreen());
                            }
                        }
                    }

                    if (gamestate.killPlayer)
                    {
                        KillPlayer();
                    }
                }
        }

        private void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            GameScreen[] screens = new GameScreen[]
                            {
                                new BackgroundScreen(),
                                new MainMenuScreen(),
                            };

            // Returns to the main menu with level 1 but keeps the current gamestate.
            LoadingScreen.Load(ScreenManager, true, false, ControllingPlayer, gamestate, new Levels(1), screens);
        }

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // The game pauses either if the user presses the pause button, or if
            // they unplug the active gamepad. This requires us to keep track of
            // whether a gamepad was ever plugged in, because we don't want to pause
            // on PC if they are playing with a keyboard and have no gamepad at all!
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];


            // A gamepad that was connected and then unplugged also pauses. Keyboard-only play
            // without a pad never does.
            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                ScreenManager.AddScreen(new InGameMenuScreen(playerCharacter, level),
                                        ControllingPlayer);
            } 
            else
            {
                if (readInput == false)
                    return;

                // Swallows one frame of input. The gamepad state is recorded before returning so a
                // held A is not seen as a new press next frame, because this return skips the
                // assignment at the end of the method.
                if (doNotJump == true)
                {
                    doNotJump = false;
                    previousGamepadState = gamePadState;
                    return;
                }

                Vector2 movement = Vector2.Zero;

                // Keyboard
                if (keyboardState.IsKeyDown(Keys.Left))
                {
                    playerCharacter.leftRightCommand = -1;
                }

                if (keyboardState.IsKeyDown(Keys.Right))
                {
                    playerCharacter.leftRightCommand = 1;
                }

                // Change to neutral
                if (keyboardState.IsKeyDown(Keys.Left) == false && keyboardState.IsKeyDown(Keys.Right) == false)
                    playerCharacter.leftRightCommand = 0;


                // Keep checking if they're holding it down
                if (keyboardState.IsKeyDown(Keys.Space) && previousKeyboardState.IsKeyDown(Keys.Space) == false)
                {
                    playerCharacter.jumpPressed = true;
                }
                else
                    playerCharacter.jumpPressed = false;
                

                if (keyboardState.IsKeyDown(Keys.Up))
                {
                    movement.Y--;
                }

                if (keyboardState.IsKeyDown(Keys.Down))
                    movement.Y++;

                if(input.IsNewKeyPress(Keys.Enter, ControllingPlayer, out _))
                    showJournal();

                if(keyboardState.IsKeyDown(Keys.T))
                    if((gamestate.Level==1 && gamestate.hasMachine)||(gamestate.Level!=1))
                        showTimeSelect();

                // Save current keyboard state for comparison next update
                previousKeyboardState = keyboardState;

                // Gamepad
                Vector2 thumbstick = gamePadState.ThumbSticks.Left;

                if (thumbstick.X < -0.2f)
                {
                    playerCharacter.leftRightCommand = -1;
                }

                if (thumbstick.X > 0.2f)
                {
                    playerCharacter.leftRightCommand = 1;
                }



                // Manages respond when jump is pressed
                if(gamePadState.Buttons.A == ButtonState.Released)
                    aButtonIsPressed = false;

                // A jump needs a fresh A press and no suppression left over from a warp.
                if(!aButtonIsPressed && gamePadState.Buttons.A == ButtonState.Pressed && previousGamepadState.Buttons.A == ButtonState.Released)
                    playerCharacter.jumpPressed = true;
                


                if (gamePadState.Buttons.Y == ButtonState.Pressed)
                    showJournal();

                // On level 1 the time select opens only after the machine has been picked up. On
                // other levels it always opens.
                if(gamePadState.Buttons.X == ButtonState.Pressed)
                    if((gamestate.Level==1 && gamestate.hasMachine)||(gamestate.Level!=1))
                        showTimeSelect();
            }

            previousGamepadState = gamePadState;
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle viewportVector = new Rectangle(0, 0, viewport.Width, viewport.Height);

            Matrix canvasTranslation = Matrix.Identity;

            // Check if camera is at edge of the level, if it is, set the level to the edge
            int xOffset = 0;
            int yOffset = 0;

            // Translate the canvas to follow the player, unless player is too close to edge, then keep the level on the screen at the edge, don't reveal off level
            if (playerCharacter.pos.X > viewport.Width / 2 && playerCharacter.pos.X < (level.levelSize.X - viewport.Width / 2))
            {
                xOffset = (int)-(playerCharacter.pos.X) + viewport.Width / 2;
            }
            else if (playerCharacter.pos.X >= (level.levelSize.X - viewport.Width / 2))
            {
                xOffset = (int)-(level.levelSize.X) + viewport.Width;
            }
            else
                xOffset = 0;

            if (playerCharacter.pos.Y > viewport.Height / 2 && playerCharacter.pos.Y < (level.levelSize.Y - viewport.Height / 2))
            {
                yOffset = (int)-(playerCharacter.pos.Y) + viewport.Height / 2;
            }
            else if (playerCharacter.pos.Y >= (level.levelSize.Y - viewport.Height / 2))
            {
                yOffset = (int)-(level.levelSize.Y) + viewport.Height;
            }
            else
                yOffset = 0;


            canvasTranslation *= Matrix.CreateTranslation(new Vector3(xOffset, yOffset, 0));
            // Applied after the translation, so at zoom 2 the offsets are doubled on screen.
            canvasTranslation *= Matrix.CreateScale(zoomLevel);

            Color color = Color.White;

            string yearSuffix;
            // Year 0 or below reads as B.C.; Math.Abs drops the sign. Year -3000 shows "Year:
            // 3000B.C.".
            if (gamestate.Year > 0)
                yearSuffix = "A.D.";
            else
                yearSuffix = "B.C.";

                ScreenManager.GraphicsDevice.SetRenderTarget(tempRenderTarget);
                tempRenderTarget.GraphicsDevice.Clear(Color.Black);
                // Additive blending on a black target makes overlapping water sprites sum their
                // colours before the lens shader reads them.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, new SamplerState(), DepthStencilState.None, RasterizerState.CullNone, null, canvasTranslation);
                {
                    level.DrawWater(renderer, ScreenManager.GraphicsDevice, spriteBatch, canvasTranslation, gamestate.Year);
                }
                spriteBatch.End();

                

                // The target must be unset before it can be sampled as a texture and before
                // drawing to the back buffer.
                ScreenManager.GraphicsDevice.SetRenderTarget(null);
                // RenderTarget2D derives from Texture2D, so the water pass output is sampled
                // directly by the lens shader; the texture made at load is let go the first time.
                if (ShaderTexture != tempRenderTarget)
                    ShaderTexture.Dispose();
                ShaderTexture = tempRenderTarget;

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, new SamplerState(), DepthStencilState.None, RasterizerState.CullNone, null, canvasTranslation);
            {
                level.DrawBackground(renderer, viewportVector, gamestate, ScreenManager.GraphicsDevice, spriteBatch, canvasTranslation);
                level.DrawPegs(renderer, ScreenManager.GraphicsDevice, spriteBatch, canvasTranslation, gamestate.Year);
                playerCharacter.drawPlayerCharacter(spriteBatch);
            }
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, new SamplerState(), DepthStencilState.None, RasterizerState.CullNone, null, canvasTranslation);
            {
                level.DrawDoor(renderer, ScreenManager.GraphicsDevice, spriteBatch, canvasTranslation, gamestate.Year);
            }
            spriteBatch.End();

            // Draw texture with shader
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            {
                lens.CurrentTechnique.Passes[0].Apply();
                spriteBatch.Draw(ShaderTexture, Vector2.Zero, Color.White);
            }
            spriteBatch.End();

            // Draw level stuff
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, new SamplerState(), DepthStencilState.None, RasterizerState.CullNone, null, canvasTranslation);
            {
                level.Draw(renderer, ScreenManager.GraphicsDevice, spriteBatch, canvasTranslation, gamestate.Year);
            }
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            {
                // Text foreground
                spriteBatch.DrawString(gameFont, "Level: " + gamestate.Level, new Vector2(50, 15), color);
                // Placed after the width of "Level: 00" plus the 50 left margin and a 20 gap, so
                // two-digit levels do not overlap the death count.
                spriteBatch.DrawString(gameFont, "Deaths: " + gamestate.Deaths, new Vector2(gameFont.MeasureString("Level: 00").X + 20 + 50, 15), color);

                spriteBatch.Draw(notesprite, new Rectangle(viewport.Width - 75, 16, 15, 20), new Rectangle(16, 78 + 0, 307, 168), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0);
                spriteBatch.DrawString(gameFont, "X" + gamestate.Messages.Count, new Vector2(viewport.Width - 60, 15), color);

                spriteBatch.DrawString(gameFont, "Year: " + Math.Abs(gamestate.Year) + yearSuffix, new Vector2(viewport.Width - 250, 15), color);
            }
            spriteBatch.End();

            // If the game is transitioning between screens, draw the transition
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }
        #endregion
    }
}
