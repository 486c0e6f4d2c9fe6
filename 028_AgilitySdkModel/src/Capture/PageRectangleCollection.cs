using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of PageRectangle objects.
    /// </summary>
    [CollectionDataContract(Name = "PageRectangleCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PageRectangleCollection : BaseCollection<PageRectangle, DalsaTix.Core.Model.Capture.PageRectangle>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the PageRectangleCollection class.
        /// </summary>
        public PageRectangleCollection()
            : base()
        {
        }

        #endregion
    }
}
