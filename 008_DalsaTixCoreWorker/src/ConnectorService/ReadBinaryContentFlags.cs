namespace DalsaTix.Core.Worker.ConnectorService
{
    /// <summary>
    /// A boolean of the message connector's SOAP messages, sent as 0 or 1 (for example
    /// ReadBinaryContent.CloseReferenceAfterRead).
    /// </summary>
    public enum DataBoolean
    {
        False = 0,
        True = 1
    }

    /// <summary>
    /// ReadBinaryContent.CloseReferenceAfterRead as the chunked readers set it: DataRead while more
    /// chunks follow, NoMoreData on the last read, after which the connector closes the reference.
    /// </summary>
    public enum ReadBinaryOutputType
    {
        DataRead = 0,
        NoMoreData = 1
    }
}
