// Stand-in for XNA 3.1's GamerServicesComponent: a plain game component, since there is no
// gamer service to pump.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
