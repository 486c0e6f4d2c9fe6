using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of PageProperties objects.
    /// </summary>
    [CollectionDataContract(Name = "PagePropertiesCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PagePropertiesCollection : BaseCollection<PageProperties, DalsaTix.Core.Model.Capture.PageProperties>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the PagePropertiesCollection class.
        /// </summary>
        public PagePropertiesCollection()
            : base()
        {
        }

        #endregion
    }
}
