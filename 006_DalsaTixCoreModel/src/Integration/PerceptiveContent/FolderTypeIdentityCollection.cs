using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// Defines a collection of folder type identities
    /// </summary>
    [CollectionDataContract]
    public class FolderTypeIdentityCollection : BaseCollection<FolderTypeIdentity>
    {
        #region Constructor

        /// <summary>
        /// Initializes FolderTypeIdentityCollection class
        /// </summary>
        public FolderTypeIdentityCollection() : base()
        {

        }

        #endregion
    }
}
