namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// The kinds of item in <see cref="LockedItemIdentity.ItemType"/>: a job (capture document) or
    /// a batch (capture folder).
    /// </summary>
    public static class LockedItemType
    {
        public const short Job = 0;

        public const short Batch = 1;
    }
}
