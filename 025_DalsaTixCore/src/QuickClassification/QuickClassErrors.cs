using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.QuickClassification
{
    /// <summary>
    /// Errors of quick classification, numbered as the ErrorCode they stand for.
    /// </summary>
    public enum QuickClassErrors
    {
        /// <summary>
        /// The project's base document type is not in its classification group.
        /// </summary>
        QuickClassificationInconsistent = (int)ErrorCode.QuickClassificationGroupNotValid,
    }
}
