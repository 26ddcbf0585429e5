using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// Game component for the devices a game uses; the screens reach it through the screen
    /// manager.
    /// </summary>
    public class DeviceManager : GameComponent
    {
        public DeviceManager(Game game)
            : base(game)
        {
        }
    }
}
