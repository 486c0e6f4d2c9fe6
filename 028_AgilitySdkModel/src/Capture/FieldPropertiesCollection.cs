using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of FieldProperties objects.
    /// </summary>
    [CollectionDataContract(Name = "FieldPropertiesCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldPropertiesCollection : BaseCollection<FieldProperties, DalsaTix.Core.Model.Capture.FieldProperties>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the FieldPropertiesCollection class.
        /// </summary>
        public FieldPropertiesCollection()
            : base()
        {
        }

        #endregion
    }
}
