using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace XNALibrary
{
    /// <summary>
    /// The one player: the pad that started the game on the title screen.
    /// </summary>
    public class Player
    {
        public PlayerIndex Index { get; set; }

        /// <summary>
        /// True only when a gamer signed in on that pad may buy content.
        /// </summary>
        public bool IsAbleToPurchaseContent(PlayerIndex playerIndex)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[playerIndex];
            return gamer != null && gamer.Privileges.AllowPurchaseContent;
        }
    }
}
