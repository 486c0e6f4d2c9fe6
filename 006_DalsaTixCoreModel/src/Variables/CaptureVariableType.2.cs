namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Enum for capture variable type.
    /// </summary>
    public enum CaptureVariableType
    {
        /// <summary>
        /// Not a capture variable.
        /// </summary>
        None = 0,

        /// <summary>
        /// Capture document variable.
        /// </summary>
        Document = 1,

        /// <summary>
        /// Capture folder variable.
        /// </summary>
        Folder = 2
    }
}
