using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of FieldSystemPropertyIdentity objects.
    /// </summary>
    [CollectionDataContract(Name = "FieldSystemPropertyIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldSystemPropertyIdentityCollection : BaseCollection<FieldSystemPropertyIdentity, DalsaTix.Core.Model.Capture.FieldSystemPropertyIdentity>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the FieldSystemPropertyIdentityCollection object.
        /// </summary>
        public FieldSystemPropertyIdentityCollection()
            : base()
        {
        }

        #endregion
    }
}
