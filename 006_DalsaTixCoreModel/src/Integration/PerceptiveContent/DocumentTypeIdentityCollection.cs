using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// Defines a collection of document type identities
    /// </summary>
    [CollectionDataContract]
    public class DocumentTypeIdentityCollection : BaseCollection<DocumentTypeIdentity>
    {
        #region Constructor

        /// <summary>
        /// Initializes DocumentTypeIdentityCollection class
        /// </summary>
        public DocumentTypeIdentityCollection() : base()
        {

        }

        #endregion
    }
}
