namespace PrototypeGame02
{
    #region Using Statements

    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;

    #endregion

    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    internal abstract class MenuScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Subclasses fill this through MenuEntries; the order of entries is the order they are
        /// drawn and navigated.
        /// </summary>
        readonly List<MenuEntry> menuEntries = new List<MenuEntry>();
        /// <summary>
        /// Index into menuEntries; the up and down handlers wrap it so it stays within the list.
        /// </summary>
        int selectedEntry;
        string menuTitle;
        // Add definition of the Audio Engine for manu sounds.
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;
        Cue footstepSound;
        Cue chimesSound;
        Cue willFireSound;
        #endregion

        #region Properties

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Each menu screen creates its own audio engine and banks from these files. The banks take
        /// the engine, so the engine must be created first.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            

            // Intialize Audio Engine for MediaScreen.
            audioEngine = new AudioEngine("Content\\Audio\\MyGameAudio.xgs");
           
            waveBank = new WaveBank(audioEngine, "Content\\Audio\\Wave Bank.xwb");
           
            soundBank = new SoundBank(audioEngine, "Content\\Audio\\Sound Bank.xsb");
        }

        /// <summary>
        /// Lets go of the audio engine and banks the constructor made.
        /// </summary>
        public override void UnloadContent()
        {
            soundBank.Dispose();
            waveBank.Dispose();
            audioEngine.Dispose();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Move to the previous menu entry?
            if ((TransitionAlpha < (255)))
                return;

            // The return above ignores all input until the screen has fully transitioned on (alpha
            // 255).
            if (input.IsMenuUp(ControllingPlayer))
            {
                selectedEntry--;
                // Footstep sound.
                footstepSound = soundBank.GetCue("38873__soundcontributor1__footstep_concrete");
                // A cue can be played only once, so a fresh one is fetched on every press.
                footstepSound.Play();

                // Wraps from the top entry to the bottom one; with three entries, up from 0 gives
                // 2.
                if (selectedEntry < 0)
                {
                    selectedEntry = menuEntries.Count - 1;
                }
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry++;
                // Footstep sound.
                footstepSound = soundBank.GetCue("38873__soundcontributor1__footstep_concrete");
                footstepSound.Play();

                // Wraps from the bottom entry back to the top one.
                if (selectedEntry >= menuEntries.Count)
                {
                    selectedEntry = 0;
                }
            }


            // Receives which player pressed select or cancel, so the handlers can act for that
            // player.
            PlayerIndex playerindex;
            // Accept or cancel the menu?
            if (input.IsMenuSelect(ControllingPlayer, out playerindex))
            {
                // Menu option choosen sound for MenuScreen.
                if (chimesSound != null)
                {
                    // Cuts off a chime that is still playing, so quick repeated selections do not
                    // overlap.
                    chimesSound.Stop(AudioStopOptions.Immediate);
                }
                chimesSound = soundBank.GetCue("51715__soundcontributor2__u_chimes_short3");
                chimesSound.Play();
                OnSelectEntry(selectedEntry, playerindex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerindex))
            {
                // Menu cancel sound for MenuScreen.
                willFireSound = soundBank.GetCue("51097__soundcontributor3__Sounds_For_Earthquakers_Radiator_Metal_Rum");
                willFireSound.Play();
                // By default this exits the screen; subclasses may override it.
                OnCancel(playerindex);
                
            }
       }


        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();            
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            // Matches the MenuEntry event signature, so OnCancel can be hooked directly to a Back
            // entry.
            OnCancel(e.PlayerIndex);
        }
        
        #endregion

        #region Update and Draw


        /// <summary>
        /// Allows the screen to run logic, such as updating the transition position.
        /// Unlike HandleInput, this method is called regardless of whether the screen
        /// is active, hidden, or in the middle of a transition.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            audioEngine.Update();

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only the active screen shows a highlighted entry, so nothing looks selected
                // while another screen has focus.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }

        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;


            // Entries start here and stack downward by each entry's height.
            Vector2 position = new Vector2(100, 150);

            // Update the position by the transition time.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Squaring the transition position eases the slide. At position 0.5 the offset is
            // 0.25: X is 36 while transitioning on, or 228 while transitioning off.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            // Draw each menu entry in turn.
            spriteBatch.Begin();

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                position.Y += menuEntry.GetHeight(this);
            }

            // Draw the menu title center top of screen
            Vector2 titlePosition = new Vector2(426, 80);
            // With the origin at half the text size, titlePosition is the centre of the title, and
            // the 1.25 scale grows it around that centre.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = new Color(255, 255, 255,
                                                    (int)TransitionAlpha);
            float titleScale = 1.25f;

            // The title rises up to 100 px as it transitions, reaching Y = -20 at position 1.
            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();
        }


        #endregion
    }
}
