using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of FieldSystemProperty objects.
    /// </summary>
    [CollectionDataContract(Name = "FieldSystemPropertyCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldSystemPropertyCollection : BaseCollection<FieldSystemProperty, DalsaTix.Core.Model.Capture.FieldSystemProperty>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the FieldSystemPropertyCollection object.
        /// </summary>
        public FieldSystemPropertyCollection()
            : base()
        {
        }

        #endregion
    }
}
