namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The values of FileSourceSettings.TriggerFileMode: when a watched folder's trigger files are
    /// evaluated against its file mask (the watched folder file detection modes of the message connector).
    /// </summary>
    public enum TriggerFileMode
    {
        PostProcessingTriggerFiles = 0,
        PreProcessingTriggerFiles = 1,
        NoTriggerFiles = 2
    }
}
