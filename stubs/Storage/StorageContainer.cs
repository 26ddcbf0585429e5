// Stand-in for XNA 3.1's StorageContainer.TitleLocation: the folder the game runs from.
using System;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }
    }
}
