using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Integration.RagAI
{
    /// <summary>
    /// Error codes raised by the knowledge base (RAG) storage calls.
    /// </summary>
    internal static class SystemErrorCodes
    {
        public const ErrorCode AzureIndexDimensionsAreDifferentThanConfiguration = ErrorCode.AzureIndexDimensionsAreDifferentThanConfiguration;
        public const ErrorCode DocumentAlreadyExists = ErrorCode.DocumentAlreadyExists;
        public const ErrorCode FailedAzureAnalyzingDocumentWithError = ErrorCode.FailedAzureAnalyzingDocumentWithError;
        public const ErrorCode FailedAzureSearch = ErrorCode.FailedAzureSearch;
        public const ErrorCode FailedEmbeddingDocumentWithError = ErrorCode.FailedEmbeddingDocumentWithError;
        public const ErrorCode InvalidAIRagIndexDimensions = ErrorCode.InvalidAIRagIndexDimensions;
        public const ErrorCode UnableToRetrieveAIRagIndex = ErrorCode.UnableToRetrieveAIRagIndex;
        public const ErrorCode UnableToUpdateNonEmptyAIRagIndexField = ErrorCode.UnableToUpdateNonEmptyAIRagIndexField;
    }
}
