namespace DalsaTix.Core.MessageConnector
{
    /// <summary>
    /// How the fields of an imported XML file are mapped onto the folders and documents; the
    /// stored error handling option (a short) is cast to it.
    /// </summary>
    public enum GaltarixXmlImportMode : short
    {
        NoFieldMapping = 0,
        DoNotMapFields = NoFieldMapping,
        MapFieldsAndRejectOnMismatch = 1,
        MapFieldsAndIgnoreMismatch = 2,
        InsertDocumentOnly = 3,
    }
}
