namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The values of FileSourceSettings.TriggerFileHandling: what happens to a watched folder's
    /// trigger file once its files are imported.
    /// </summary>
    public enum TriggerFileHandlingMode
    {
        TriggerFileDelete = 0,
        TriggerFileRenameExtension = 1
    }
}
