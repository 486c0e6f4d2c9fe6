/*
 * Defines the numeric failure codes that the document service reports. The data contract
 * attributes let each code cross the service boundary when serialized. Numbering starts at 600 and
 * each later member takes the next integer, so INTERNAL_ERROR is 601 and SYSTEM_PROBLEMS is 602.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices.Service
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Only members marked with EnumMember belong to the contract, so a new code needs the
    /// attribute as well or serializing that value fails.
    /// </summary>
    [DataContract]
    public enum ErrorCode
    {
        /// <summary>
        /// This explicit 600 is the base for every implicit value below, so inserting a member
        /// anywhere shifts the number of each member after it.
        /// </summary>
        [EnumMember]
        SESSION_NOT_VALID = 600,
        [EnumMember]
        INTERNAL_ERROR,
        [EnumMember]
        SYSTEM_PROBLEMS,
        [EnumMember]
        CANNOT_AUTHENTICATE,
        [EnumMember]
        LICENSE_ACTIVATION_ERROR,
        [EnumMember]
        CANNOT_COMMIT,
        [EnumMember]
        CANNOT_REJECT,
        [EnumMember]
        CANNOT_UNREJECT,
        [EnumMember]
        DOCUMENT_REJECTION_ERROR,
        [EnumMember]
        DOC_RECLASSIFICATION_ERROR,
        [EnumMember]
        DOCUMENT_REVIEW_CONFIRM_ERROR,
        [EnumMember]
        FIELDS_VALIDATION_ERROR,
        [EnumMember]
        FIELDS_VERIFICATION_ERROR,
        [EnumMember]
        UPDATE_FIELD_ERROR,
        [EnumMember]
        CONFIRM_FIELD_ERROR,
        [EnumMember]
        FORCE_FIELD_VALID_ERROR,
        [EnumMember]
        COMBOBOX_GETCONTENT_ERROR,
        [EnumMember]
        TABLE_INSERTROW_ERROR,
        [EnumMember]
        TABLE_DELETEROW_ERROR,
        [EnumMember]
        TABLE_INTERPOLATE_ERROR,
        [EnumMember]
        DBLOOKUP_ERROR,
        [EnumMember]
        DBPOPULATE_ERROR,
        [EnumMember]
        CANNOT_SAVE_FOLDER_HIERARCHY,
        [EnumMember]
        CANNOT_CREATE_FOLDER,
        [EnumMember]
        CANNOT_SAVE_FOLDER,
        [EnumMember]
        CANNOT_MOVE_FOLDER,
        [EnumMember]
        CANNOT_DELETE_FOLDER,
        [EnumMember]
        CANNOT_MERGE_FOLDERS,
        [EnumMember]
        CANNOT_SPLIT_FOLDER,
        [EnumMember]
        CANNOT_GET_DOCUMENT,
        [EnumMember]
        CANNOT_CREATE_DOCUMENT,
        [EnumMember]
        CANNOT_CREATE_DOCUMENT_SOURCE,
        [EnumMember]
        CANNOT_DELETE_DOCUMENT,
        [EnumMember]
        CANNOT_MOVE_DOCUMENT,
        [EnumMember]
        CANNOT_MERGE_DOCUMENT,
        [EnumMember]
        CANNOT_SPLIT_DOCUMENT,
        [EnumMember]
        CANNOT_GET_SOURCE_FILE,
        [EnumMember]
        CANNOT_CHANGE_DOCUMENT_TYPE,
        [EnumMember]
        CANNOT_GET_PAGE,
        [EnumMember]
        CANNOT_CREATE_PAGE,
        [EnumMember]
        CANNOT_DELETE_PAGES,
        [EnumMember]
        CANNOT_MOVE_PAGES,
        [EnumMember]
        CANNOT_GET_IMAGE,
        [EnumMember]
        CANNOT_CREATE_IMAGE,
        [EnumMember]
        CANNOT_DELETE_IMAGE,
        [EnumMember]
        CANNOT_ROTATE_IMAGE,
        [EnumMember]
        CANNOT_SAVE_CHUNK,
        [EnumMember]
        CANNOT_CREATE_ANNOTATION,
        [EnumMember]
        CANNOT_SAVE_ANNOTATION,
        [EnumMember]
        CANNOT_DELETE_ANNOTATION,
        [EnumMember]
        CANNOT_SAVE_FIELD_CHANGES,
        [EnumMember]
        CANNOT_CREATE_JOB,
        [EnumMember]
        CANNOT_SWAP_FRONT_AND_BACK_SIDES,
        [EnumMember]
        CANNOT_OVERRIDE_DOCUMENT_PROBLEM,
        [EnumMember]
        CANNOT_RESTORE_DOCUMENT_PROBLEM,
        [EnumMember]
        CANNOT_OVERRIDE_FOLDER_PROBLEM,
        /// <summary>
        /// With 57 members from 600, this one falls at 656.
        /// </summary>
        [EnumMember]
        CANNOT_RESTORE_FOLDER_PROBLEM,

        /// <summary>
        /// Placed after the folder problem codes, so it takes 657, and the page replacement code
        /// below takes 658.
        /// </summary>
        [EnumMember]
        DOCUMENT_UNREJECTION_ERROR,

        [EnumMember]
        CANNOT_REPLACE_PAGE_ERROR,
        /// <summary>
        /// As the last member this is 659; any code added above it changes that number, and any
        /// client that compares raw integers would then misread it.
        /// </summary>
        [EnumMember]
        UnknownError,
    }
}
