//-----------------------------------------------------------------------------
// GamerServices.cs
//
// Stand-in for Xbox LIVE's Microsoft.Xna.Framework.GamerServices, which MonoGame does not have
// and which is not rebuilt here: only the members the game calls. Nobody is signed in, the
// marketplace does not open, and the game is always an unpaid trial.
//-----------------------------------------------------------------------------

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The component the game adds to run the gamer services; here it does nothing.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        static bool isTrialMode = true;

        /// <summary>
        /// True: the game has not been bought. Only a test's own call sets it otherwise.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            internal set { isTrialMode = value; }
        }

        /// <summary>
        /// There is no marketplace to open.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public class SignedInGamer
    {
        public bool IsSignedInToLive
        {
            get { return false; }
        }

        public GamerPrivileges Privileges
        {
            get { return new GamerPrivileges(); }
        }
    }

    /// <summary>
    /// The signed-in gamers by controller: nobody is signed in, so every one is null.
    /// </summary>
    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public static class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }
}
