// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net: the game's files only import the
// namespace, so it holds nothing but this marker, which lets the namespace exist.
namespace Microsoft.Xna.Framework.Net
{
    internal static class NetworkingStandIn
    {
    }
}
