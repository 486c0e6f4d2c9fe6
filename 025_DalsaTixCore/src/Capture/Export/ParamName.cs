namespace DalsaTix.Core.Capture.Export
{
    /// <summary>
    /// The parameter names that the export connector writer reports when an argument is missing.
    /// </summary>
    internal enum ParamName
    {
        exportConnector,
        exportConnectorConfiguration,
        exportConnectorIdentity,
        mappingCollection,
        processIdentity,
    }
}
