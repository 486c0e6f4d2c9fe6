namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// JobVariable.CaptureVariableType maps VariableType to this; None is the zero value and so the
    /// default.
    /// </summary>
    public enum CaptureVariableType
    {
        /// <summary>
        /// Non capture variable
        /// </summary>
        None,
        /// <summary>
        /// Variable of type capture folder
        /// <remarks>This can encapsulate a Session or a Folder</remarks>
        /// </summary>
        Folder,
        /// <summary>
        /// Variable of type document
        /// </summary>
        Document,
        Variable,
        Page,
        // Members the repositories (017, 037, 054) name.
        Capture,
        CapturePendingDocument,
        DocumentData,
        GlobalCaptureVar,
        ProcessCaptureVar,
        SynchronizationModule,
        Unknown,
        VerificationResults,
        DocumentType = Document,
        FolderIdentity = Folder,
        FolderType = Folder,
        InstanceId = Document,
    }
}
