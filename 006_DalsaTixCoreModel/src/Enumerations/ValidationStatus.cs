namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The review status codes a client sends to set the status of a document or folder
    /// (SetDocumentStatus, SetFolderStatus take them as a short).
    /// </summary>
    public static class ValidationStatus
    {
        /// <summary>The document or folder was reviewed as valid.</summary>
        public const short Valid = 0;

        /// <summary>The document or folder was reviewed as invalid.</summary>
        public const short Invalid = 1;

        /// <summary>The problem of the document or folder is overridden.</summary>
        public const short Overridden = 2;

        /// <summary>The overridden problem of the document or folder is restored.</summary>
        public const short Restored = 3;
    }
}
