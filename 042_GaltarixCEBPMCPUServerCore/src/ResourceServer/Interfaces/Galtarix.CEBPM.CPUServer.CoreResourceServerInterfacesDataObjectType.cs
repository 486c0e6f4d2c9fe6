namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces
{
    /// <summary>
    /// Specifies types of data objects that can be processed by activities.
    /// </summary>
    public enum DataObjectType
    {
        /// <summary>
        /// ID refers to a folder object.
        /// </summary>
        Folder = 0,

        /// <summary>
        /// ID refers to a document object.
        /// </summary>
        Document = 1
    }
}
