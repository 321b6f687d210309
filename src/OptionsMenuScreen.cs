namespace PrototypeGame02
{
    #region Using Statements

    using Microsoft.Xna.Framework;

    #endregion

    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various ways.
    /// </summary>
    internal class OptionsMenuScreen : MenuScreen
    {
        #region Fields

        private MenuEntry musicMenuEntry;

        private MenuEntry levelMenuEntry;

        /// <summary>
        /// Order matters: the toggle handler works on the integer values and treats 0 as music on.
        /// </summary>
        private enum music
        {
            on,
            off
        }
        
        // The user's music choice, kept while the game runs.
        private static music currentmusic = music.on;
        
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsMenuScreen()
            : base("Options")
        {
            // Both entries start blank; SetMenuEntryText fills them so their text is built in one
            // place.
            musicMenuEntry = new MenuEntry(string.Empty);
            levelMenuEntry = new MenuEntry(string.Empty);            

            SetMenuEntryText();

            MenuEntry backMenuEntry = new MenuEntry("Back");            
            
            // Hook up menu event handlers.
            musicMenuEntry.Selected += musicMenuEntrySelected;
            levelMenuEntry.Selected += levelMenuEntrySelected;            
            backMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(musicMenuEntry);
            MenuEntries.Add(levelMenuEntry);
            MenuEntries.Add(backMenuEntry);
            
        }


        /// <summary>
        /// Fills in the latest values for the options screen menu text.
        /// </summary>
        void SetMenuEntryText()
        {
            musicMenuEntry.Text = "Music: " + currentmusic;
            // While only level 1 has been reached, the level is shown as locked; level 11 is shown
            // as the epilogue.
            if (Game1.furthestLevel == 1) levelMenuEntry.Text = "Initial Level: 1 <Locked>";
            else if (Game1.initialLevel == 11) levelMenuEntry.Text = "Initial Level: Play Epilogue";
            else levelMenuEntry.Text = "Initial Level: " + Game1.initialLevel.ToString();
                       
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Event handler for when the Music menu entry is selected.
        /// </summary>
        void musicMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Stepping past the last value wraps to 0, so repeated selection alternates on and
            // off.
            currentmusic += 1;
            if ((int)currentmusic > 1) currentmusic = 0;
            if ((int)currentmusic == 0) Game1.musicOn = true;
            else Game1.musicOn = false;
            SetMenuEntryText();
        }
        
        void levelMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The level advances only while it is below furthestLevel, then returns to 1. With
            // furthestLevel 3, it goes 1, 2, 3, 1.
            if (Game1.furthestLevel > Game1.initialLevel) 
            {
                Game1.initialLevel++;
                // 12 is past the epilogue (11), so the level wraps to 1.
                if (Game1.initialLevel == 12) Game1.initialLevel = 1;
            }
            else Game1.initialLevel = 1;
            SetMenuEntryText();
        }
        
        #endregion
    }
}
