#region File Description
//-----------------------------------------------------------------------------
// TimeTravelScreen.cs
//
//-----------------------------------------------------------------------------
#endregion

namespace PrototypeGame02
{
    /// <summary>
    /// The screen a time warp runs under. TimeSelectScreen and IllegalWarpScreen each make one
    /// for the level and player of the warp, and exit it once the warp is done.
    /// </summary>
    class TimeTravelScreen : GameScreen
    {
        public TimeTravelScreen(Levels level, PlayerCharacter player)
        {
        }
    }
}
