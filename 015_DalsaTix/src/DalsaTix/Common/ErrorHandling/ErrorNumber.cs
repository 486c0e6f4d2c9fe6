/*
 * Gives existing error codes a second name, in nested classes grouped by the area that raises
 * them. Each constant is the ErrorCode member itself, so comparing or throwing it is the same as
 * using that member. ErrorStrings finds the message under the ErrorCode member's name, not under
 * the constant's name.
 */
namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Error numbers grouped by the area that raises them, as their error codes.
    /// </summary>
    public static class ErrorNumber
    {
        /// <summary>General errors.</summary>
        public static class Internal
        {
            public const ErrorCode ObjectNotFound = ErrorCode.ObjectNotFound;
        }

        /// <summary>Errors of the capture configuration.</summary>
        public static class CaptureConfiguration
        {
            public const ErrorCode FolderTypeNotFound = ErrorCode.FolderTypeNotFound;
            public const ErrorCode DocumentGroupNotFound = ErrorCode.DocumentGroupNotFound;
            /// <summary>
            /// This name differs from its member: the message lookup uses
            /// ClassificationGroupDoesNotExist, not ClassificationGroupNotFound.
            /// </summary>
            public const ErrorCode ClassificationGroupNotFound = ErrorCode.ClassificationGroupDoesNotExist;
        }

        /// <summary>Errors of forms.</summary>
        public static class Forms
        {
            public const ErrorCode FormHasCustomerInformation = ErrorCode.FormHasCustomerInformation;
        }

        /// <summary>Errors of solution packages.</summary>
        public static class SpaPackage
        {
            /// <summary>
            /// The lookup key here is SpaPackageDoesNotExists, not PackageNotFound.
            /// </summary>
            public const ErrorCode PackageNotFound = ErrorCode.SpaPackageDoesNotExists;
        }

        /// <summary>Errors of source control.</summary>
        public static class SourceControl
        {
            /// <summary>
            /// These five constants have the same names as their ErrorCode members, so the alias
            /// and the resource key match.
            /// </summary>
            public const ErrorCode ErrorInGetLatestSourceControlItem = ErrorCode.ErrorInGetLatestSourceControlItem;
            public const ErrorCode ErrorInImportSourceControlItem = ErrorCode.ErrorInImportSourceControlItem;
            public const ErrorCode ItemNotInCorrectCheckedOutState = ErrorCode.ItemNotInCorrectCheckedOutState;
            public const ErrorCode ItemVersionAlreadyLatestAfterGetLatest = ErrorCode.ItemVersionAlreadyLatestAfterGetLatest;
            public const ErrorCode ItemVersionAlreadyLatestAfterUndoCheckout = ErrorCode.ItemVersionAlreadyLatestAfterUndoCheckout;
        }
    }
}
