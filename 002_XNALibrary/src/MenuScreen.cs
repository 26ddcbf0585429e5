using System.Collections.Generic;

namespace XNALibrary
{
    /// <summary>
    /// A screen holding a list of entries, one of them selected.
    /// </summary>
    public class MenuScreen : Screen
    {
        protected List<MenuEntry> menuEntries = new List<MenuEntry>();
        protected int selectedEntry;

        /// <summary>
        /// Moves the selection and acts on it; each menu reads its own buttons.
        /// </summary>
        public virtual void HandleMenuInput()
        {
        }
    }
}
