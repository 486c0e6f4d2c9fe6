using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of PagePropertiesIdentity objects.
    /// </summary>
    [CollectionDataContract(Name = "PagePropertiesIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PagePropertiesIdentityCollection : BaseCollection<PagePropertiesIdentity, DalsaTix.Core.Model.Capture.PagePropertiesIdentity>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the PagePropertiesIdentityCollection class.
        /// </summary>
        public PagePropertiesIdentityCollection()
            : base()
        {
        }

        #endregion
    }
}
