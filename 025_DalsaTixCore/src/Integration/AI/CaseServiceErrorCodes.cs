using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Integration.AI
{
    /// <summary>
    /// Error codes raised by the case data calls of the AI integration.
    /// </summary>
    internal static class CaseServiceErrorCodes
    {
        /// <summary>Neither a case id nor a case reference was given.</summary>
        public const ErrorCode InvalidCaseUsingCaseReference = ErrorCode.CaseIdOrReferenceCannotBeNullOrEmpty;
    }
}
