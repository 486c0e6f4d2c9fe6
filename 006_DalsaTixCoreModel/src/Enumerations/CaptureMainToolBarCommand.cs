using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the command that has been raised
    /// </summary>
    [DataContract]
    public enum CaptureMainToolBarCommand
    {
        /// <summary>
        /// Move to First Document
        /// </summary>
        [EnumMember]
        MoveToFirstDocument,
        /// <summary>
        /// Move to First Folder
        /// </summary>
        [EnumMember]
        MoveToFirstFolder,
        /// <summary>
        /// Move to First Page
        /// </summary>
        [EnumMember]
        MoveToFirstPage,
        /// <summary>
        /// Move to Last Document
        /// </summary>
        [EnumMember]
        MoveToLastDocument,
        /// <summary>
        /// Move to Last Folder
        /// </summary>
        [EnumMember]
        MoveToLastFolder,
        /// <summary>
        /// Move to Last Page
        /// </summary>
        [EnumMember]
        MoveToLastPage,
        /// <summary>
        /// Move to Previous Document
        /// </summary>
        [EnumMember]
        MoveToPreviousDocument,
        /// <summary>
        /// Move to Previous Folder
        /// </summary>
        [EnumMember]
        MoveToPreviousFolder,
        /// <summary>
        /// Move to Previous Page
        /// </summary>
        [EnumMember]
        MoveToPreviousPage,
        /// <summary>
        /// Move to Previous Page in rejected Document
        /// </summary>
        [EnumMember]
        MoveToPreviousRejectedDocPage,
        /// <summary>
        /// Move to Next Document
        /// </summary>
        [EnumMember]
        MoveToNextDocument,
        /// <summary>
        /// Move to Next Folder
        /// </summary>
        [EnumMember]
        MoveToNextFolder,
        /// <summary>
        /// Move to Next Page
        /// </summary>
        [EnumMember]
        MoveToNextPage,
        /// <summary>
        /// Move to Next Page in Rejected Doc
        /// </summary>
        [EnumMember]
        MoveToNextRejectedDocPage,
        /// <summary>
        /// Reject the document
        /// </summary>
        [EnumMember]
        RejectDocument,
        /// <summary>
        /// Reject the page
        /// </summary>
        [EnumMember]
        RejectPage,
        /// <summary>
        /// Replace a page
        /// </summary>
        [EnumMember]
        ReplacePage,
        /// <summary>
        /// Force a field to be valid
        /// </summary>
        [EnumMember]
        ForceFieldValid,
        /// <summary>
        /// Go to next invalid field
        /// </summary>
        [EnumMember]
        NextInvalidField,
        /// <summary>
        /// Delete a page
        /// </summary>
        [EnumMember]
        DeletePage,
        /// <summary>
        /// Delete a document
        /// </summary>
        [EnumMember]
        DeleteDocument,
        /// <summary>
        /// Go to next unverified field if exists
        /// </summary>
        [EnumMember]
        NextUnverifiedField,
        /// <summary>
        /// Mark the field as not verified
        /// </summary>
        [EnumMember]
        SetFieldNotVerified,
        /// <summary>
        /// Mark as online trainable
        /// </summary>
        [EnumMember]
        MarkForOnlineLearning,
        /// <summary>
        /// Navigate to previous problem
        /// </summary>
        [EnumMember]
        MoveToPreviousProblem,
        /// <summary>
        /// Navigate to next problem
        /// </summary>
        [EnumMember]
        MoveToNextProblem,
        /// <summary>
        /// Override a problem
        /// </summary>
        [EnumMember]
        OverrideProblem,
        /// <summary>
        /// Restore a Problem
        /// </summary>
        [EnumMember]
        RestoreProblem,
        /// <summary>
        /// Change the document type
        /// </summary>
        [EnumMember]
        ChangeDocumentType,
        /// <summary>
        /// Confirm the document type
        /// </summary>
        [EnumMember]
        ConfirmDocumentType,
        /// <summary>
        /// Change the scan settings
        /// </summary>
        [EnumMember]
        EditScanSettings,
        /// <summary>
        /// Show help
        /// </summary>
        [EnumMember]
        Help,
        /// <summary>
        /// Get the source file
        /// </summary>
        [EnumMember]
        GetSourceFile,
        /// <summary>
        /// Split the selected document
        /// </summary>
        [EnumMember]
        SplitDocument,
        /// <summary>
        /// Merge selected documents
        /// </summary>
        [EnumMember]
        MergeDocuments,
        /// <summary>
        /// Swap front and back sides
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702", MessageId = "BackSides", Justification = "Everything is okay")]
        [EnumMember]
        SwapFrontAndBackSides,
        /// <summary>
        /// Download as pdf
        /// </summary>
        [EnumMember]
        Download,
        /// <summary>
        /// Print as pdf
        /// </summary>
        [EnumMember]
        Print,

        /// <summary>
        /// Apply Permanent redaction
        /// </summary>
        [EnumMember]
        ApplyPermanentRedaction,

        /// <summary>
        /// Back to the previous step
        /// </summary>
        [EnumMember]
        Back
    }
}
