namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Status of a scan module form (its ScanStatus form variable).
    /// </summary>
    public enum ModuleStatus
    {
        /// <summary>
        /// Scanning has started.
        /// </summary>
        Started = 1,
    }
}
