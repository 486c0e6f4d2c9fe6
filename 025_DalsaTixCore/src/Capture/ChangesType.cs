namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Which fields a batch of runtime changes touches: none, folder fields, document fields or both.
    /// </summary>
    public enum ChangesType
    {
        NoChanges,
        FolderChanges,
        DocumentChanges,
        FolderAndDocumentChanges
    }
}
