namespace DalsaTix.Common.Html
{
    /// <summary>
    /// Presents indent level for html.
    /// </summary>
    public enum IndentLevel
    {
        /// <summary>
        /// Level 1, i.e 2 space
        /// </summary>
        Level1,

        /// <summary>
        /// Level 2, i.e 4 space
        /// </summary>
        Level2 = 2,

        /// <summary>
        /// Level 3, i.e 6 space
        /// </summary>
        Level3,
        ContentValue,
        Indent0,
        Indent2,
        Indent3,
        Level0,
        Level4,
        Level5,
        None,
        One,
        Two,
        Zero,
    }
}
