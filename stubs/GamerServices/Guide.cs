// Stand-in for XNA 3.1's Guide (Microsoft.Xna.Framework.GamerServices): the Xbox LIVE
// marketplace and sign-in service, which does not exist here. It answers "unpaid": the game
// is always in trial mode unless a test's own call sets SimulateTrialMode to false. The
// marketplace sells nothing and the sign-in box signs nobody in.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// True (the trial) unless a test sets it to false.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// There is no marketplace: nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// There is no sign-in service: nobody is signed in.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }
    }
}
