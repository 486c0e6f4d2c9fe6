using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// What the classification of a batch falls back to.
    /// </summary>
    internal static class TaldeRoClassificationClient
    {
        /// <summary>
        /// Gets the name of the document type given to documents that classification cannot sort:
        /// the default document type of the session.
        /// </summary>
        internal static string GatherUnsortableDocType(SessionData sessionData)
        {
            return sessionData.DefaultDocTypeName;
        }
    }
}
