namespace XNALibrary
{
    /// <summary>
    /// One line of a menu: its id and the text shown for it.
    /// </summary>
    public class MenuEntry
    {
        public int Id { get; private set; }

        public string EntryText { get; set; }

        public MenuEntry(int id, string text)
        {
            Id = id;
            EntryText = text;
        }
    }
}
