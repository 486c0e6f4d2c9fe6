/*
 * Data contract carrying a single required Component value as a short, serialized under a fixed
 * contract name and namespace at order 1.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [DataContract(Name = "ValidationExecutionContext", Namespace = "http://www.vendor.example/agility/services/core")]
    public class ValidationExecutionContext
    {

        #region Constructors

        public ValidationExecutionContext()
        {
        }

        #endregion Constructors

        #region Exposed properties

        /// <summary>
        /// IsRequired makes data contract deserialization fail when Component is absent from the
        /// message.
        /// </summary>
        [DataMember(
            Name = "Component",
            Order = 1,
            IsRequired = true)]
        public short Component { get; set; }

        #endregion Exposed Properties
    }
}
