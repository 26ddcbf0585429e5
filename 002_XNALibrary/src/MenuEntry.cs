namespace XNALibrary
{
    /// <summary>
    /// One line of a menu: its id and the text shown for it.
    /// </summary>
    public class MenuEntry
    {
        int id;

        public string EntryText { get; set; }

        public MenuEntry(int id, string text)
        {
            this.id = id;
            EntryText = text;
        }
    }
}
