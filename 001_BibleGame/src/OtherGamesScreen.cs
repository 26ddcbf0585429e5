using XNALibrary;

namespace BibleGame
{
    /// <summary>
    /// Registered as "Other"; no menu swaps to it.
    /// </summary>
    public class OtherGamesScreen : Screen
    {
        public OtherGamesScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
        }
    }
}
