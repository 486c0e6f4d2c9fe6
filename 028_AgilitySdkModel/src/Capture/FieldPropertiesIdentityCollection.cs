using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of FieldPropertiesIdentity objects.
    /// </summary>
    [CollectionDataContract(Name = "FieldPropertiesIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldPropertiesIdentityCollection : BaseCollection<FieldPropertiesIdentity, DalsaTix.Core.Model.Capture.FieldPropertiesIdentity>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the FieldPropertiesIdentityCollection class.
        /// </summary>
        public FieldPropertiesIdentityCollection()
            : base()
        {
        }

        #endregion
    }
}
