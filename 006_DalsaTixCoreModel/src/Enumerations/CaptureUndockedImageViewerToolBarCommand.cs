using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the command that has been raised
    /// </summary>
    [DataContract]
    public enum CaptureUndockedImageViewerToolBarCommand
    {
        /// <summary>
        /// Goto first page
        /// </summary>
        [EnumMember]
        MoveToFirstPage,
        /// <summary>
        /// Goto previous page
        /// </summary>
        [EnumMember]
        MoveToPreviousPage,
        /// <summary>
        /// Goto to next page
        /// </summary>
        [EnumMember]
        MoveToNextPage,
        /// <summary>
        /// Goto last page
        /// </summary>
        [EnumMember]
        MoveToLastPage,
        /// <summary>
        /// Reject the page
        /// </summary>
        [EnumMember]
        RejectPage,
        /// <summary>
        /// Delete a page
        /// </summary>
        [EnumMember]
        DeletePage,
        /// <summary>
        /// Goto first document
        /// </summary>
        [EnumMember]
        MoveToFirstDocument,
        /// <summary>
        /// Goto previous document
        /// </summary>
        [EnumMember]
        MoveToPreviousDocument,
        /// <summary>
        /// Goto next document
        /// </summary>
        [EnumMember]
        MoveToNextDocument,
        /// <summary>
        /// Goto last document
        /// </summary>
        [EnumMember]
        MoveToLastDocument

    }
}
