namespace PrototypeGame02
{
    #region Using Statements

    using Microsoft.Xna.Framework;

    #endregion

    /// <summary>
    /// The main menu is the first thing shown when the game starts up.
    /// </summary>
    internal class MainMenuScreen : MenuScreen
    {
        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen()
            : base("Main Menu")
        {
            MenuEntry playGameMenuEntry = new MenuEntry("Play Game");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            // Hook up menu event handlers.
            playGameMenuEntry.Selected += playGameMenuEntrySelected;
            optionsMenuEntry.Selected += optionsMenuEntrySelected;
            exitMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Starts the game at Game1.initialLevel, or the epilogue when the options have set it to
        /// 11.
        /// </summary>
        void playGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            GameScreen screen;
            if (Game1.initialLevel == 11) screen = new EndingScreen();
            else screen = new GameplayScreen();

            LoadingScreen.Load(ScreenManager, true, false, e.PlayerIndex, new GameState(), new Levels(1), screen);
        }

        void optionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Cancelling the main menu asks before the game ends.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            const string message = "Are you sure you want to exit?";

            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);

            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }

        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        #endregion
    }
}
