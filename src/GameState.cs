#region File Description
//-----------------------------------------------------------------------------
// GameState.cs
//
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
#endregion

namespace PrototypeGame02
{ 
    /// <summary>
    /// Holds the shared, mutable state of a run: current and previous year, level, death count, the
    /// journal messages, and boolean flags that screens set and clear to signal each other.
    /// JournalBoxScreen reads Messages and clears showJournalHelp, and LevelTitleScreen reads
    /// Level. A new state starts on level 1 in year 2400.
    /// </summary>
    class GameState
    {
        public const int minYear = -3000;
        public const int maxYear = 10000;
        public const int maxLevel = 10;

        public int Year;
        public int Level;
        public int PreviousYear;
        public int Deaths;
        public List<String> Messages = new List<String>();

        public bool increaseLevel;
        public bool notePickup;
        public bool showJournalHelp;
        public bool killPlayer;
        public bool hasMachine;
        public bool JustCameOutOfWarp;
        public bool wait;
        public bool newDrip;
        public bool willFire;
        
        public GameState()
        {
            Level = 1;
            Year = 2400;
        }            
        
    }
}
