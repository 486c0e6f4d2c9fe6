namespace DalsaTix.Core.Email
{
    /// <summary>
    /// Values of EmailAttachment.AttachmentType. Any other value (0 by default) means the
    /// attachment holds file paths.
    /// </summary>
    public static class AttachmentType
    {
        /// <summary>
        /// The attachment holds capture document ids.
        /// </summary>
        public const short Document = 1;

        /// <summary>
        /// The attachment holds capture folder ids.
        /// </summary>
        public const short Folder = 2;
    }
}
