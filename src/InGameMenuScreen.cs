/*
 * Pause menu pushed over gameplay with five entries (Controls, Help, Restart Level, Return to Main
 * Menu, Back) in the order they are added to MenuEntries. Controls and Help push further screens
 * on top of this one. Restart and Back close the menu and set GameplayScreen.doNotJump. Return to
 * Main Menu first asks for confirmation, and only an accepted answer reloads into a fresh main
 * menu.
 */
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;

namespace PrototypeGame02
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class InGameMenuScreen : MenuScreen
    {
        MenuEntry controlsMenuEntry;
        MenuEntry helpMenuEntry;
        MenuEntry restartlevelMenuEntry;
        MenuEntry exitMenuEntry;
        PlayerCharacter playercharacter;
        Levels level;

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public InGameMenuScreen(PlayerCharacter Playercharacter, Levels Level)
            : base("Options")
        {
            // The entries are created with empty text and named in SetMenuEntryText, which keeps
            // all the labels in one place.
            controlsMenuEntry = new MenuEntry(string.Empty);
            helpMenuEntry = new MenuEntry(string.Empty);
            restartlevelMenuEntry = new MenuEntry(string.Empty);
            exitMenuEntry = new MenuEntry(string.Empty);

            SetMenuEntryText();
            playercharacter = Playercharacter;
            level = Level;
            // Hook up menu event handlers.
            MenuEntry backMenuEntry = new MenuEntry("Back");
           
            controlsMenuEntry.Selected += controlsMenuEntrySelected;
            helpMenuEntry.Selected += helpMenuEntrySelected;
            restartlevelMenuEntry.Selected += restartlevelMenuEntrySelected;
            exitMenuEntry.Selected += exitMenuEntrySelected;
            backMenuEntry.Selected += OnCancelLocal;

            // Add entries to the menu.
            MenuEntries.Add(controlsMenuEntry);
            MenuEntries.Add(helpMenuEntry);
            MenuEntries.Add(restartlevelMenuEntry);
            MenuEntries.Add(exitMenuEntry);
            MenuEntries.Add(backMenuEntry);
        }


        void SetMenuEntryText()
        {
            controlsMenuEntry.Text = "Controls";
            helpMenuEntry.Text = "Help";
            restartlevelMenuEntry.Text = "Restart Level";
            exitMenuEntry.Text = "Return to Main Menu";
        }


        #endregion

        #region Handle Input


        void controlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            HelpScreen helpScreen = new HelpScreen("Controls");
            ScreenManager.AddScreen(helpScreen, ControllingPlayer);
        }

        void helpMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            HelpTextScreen helpTextScreen = new HelpTextScreen("Help");
            ScreenManager.AddScreen(helpTextScreen, ControllingPlayer);
        }
        
        /// <summary>
        /// Puts the player back at the level's start position. Unlike DeathScreen, it does not
        /// count a death or reset the water spouts.
        /// </summary>
        void restartlevelMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            playercharacter.pos = level.initPos;
            playercharacter.prevpos = level.initPos;
            // Static flag on GameplayScreen, set before leaving this menu on either closing path
            // (here and in OnCancelLocal).
            GameplayScreen.doNotJump = true;
            ExitScreen();
        }

        void exitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Return to Main Menu?";

            // The message box's Cancelled event is not hooked, so cancelling only closes the box
            // and leaves this menu open.
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);

            confirmExitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, ControllingPlayer);
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Replaces the current screens through LoadingScreen with a new GameState, level 1, a
            // BackgroundScreen and the MainMenuScreen, so the progress of the session is not
            // carried over.
            LoadingScreen.Load(ScreenManager, true, false, ControllingPlayer, new GameState(), new Levels(1), new BackgroundScreen(),
                               new MainMenuScreen());
        }

        void OnCancelLocal(object sender, PlayerIndexEventArgs e)
        {
            // Matches the restart path, so that every way of leaving the menu back to play sets
            // doNotJump.
            GameplayScreen.doNotJump = true;
            ExitScreen();
        }

        #endregion
    }
}
