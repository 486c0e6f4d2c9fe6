namespace DalsaTix.Core.MessageConnector
{
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Error codes of the Message Connector import.
    /// </summary>
    internal static class ExceptionMessage
    {
        public const ErrorCode MessageConnectorFailedToGetResponse = ErrorCode.MessageConnectorFailedToGetResponse;

        public const ErrorCode MessageConnectorErrorCombiningPageFiles = ErrorCode.MessageConnectorErrorCombiningPageFiles;
    }

    /// <summary>
    /// Types of the variables generated for a capture process.
    /// </summary>
    internal enum GeneratedVariableType
    {
        DocumentVariable = VariableType.Document,
        FolderVariable = VariableType.Folder,
    }
}
