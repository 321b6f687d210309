#region File Description
//-----------------------------------------------------------------------------
// PlayerIndexEventArgs.cs
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace PrototypeGame02
{
    /// <summary>
    /// Custom event argument which includes the index of the player who
    /// triggered the event. This is used by the MenuEntry.Selected event.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor. It tells handlers which controller raised
        /// MenuEntry.Selected or JournalBoxScreen.Cancelled.
        /// </summary>
        PlayerIndex playerIndex;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }


        #region Properties

        /// <summary>
        /// Gets the index of the player who triggered this event.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        #endregion
    }
}
