/*
 * Pairs a field identity with a sequence of system properties as a data contract serialized under
 * the keys "identity" and "properties". The convenience constructor builds the identity from a
 * field id and optional row and column.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;

    using Galtarix.CEBPM.DataLayer;


    [DataContract]
    public class FieldProperties
    {
        [DataMember(Name = "identity")]
        public FieldIdentity FieldIdentity { get; set; }

        [DataMember(Name = "properties")]
        public IEnumerable<FieldIdentitySystemPropertyPair> Properties { get; set; }

        public FieldProperties()
        {
        }

        /// <summary>
        /// Row and column default to -1, and properties default to null. All of them pass straight
        /// to FieldIdentity and the main constructor.
        /// </summary>
        public FieldProperties(string fieldId, int row = -1, int col = -1,
            IEnumerable<FieldIdentitySystemPropertyPair> properties = null)
            : this(new FieldIdentity(fieldId, row, col), properties)
        {
        }

        public FieldProperties(FieldIdentity fieldIdentity,
            IEnumerable<FieldIdentitySystemPropertyPair> properties)
        {
            this.FieldIdentity = fieldIdentity;
            this.Properties = properties;
        }

        /// <summary>
        /// Throws NullReferenceException when FieldIdentity is null, as it is after the
        /// parameterless constructor until the property is set.
        /// </summary>
        public string GetId()
        {
            return this.FieldIdentity.FieldId;
        }

        /// <summary>
        /// Shows only the identity, for example "[FieldProperties: identity=X : FieldProperties]";
        /// Properties are left out.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder().Append("[FieldProperties: ").Append("identity=")
                .Append(this.FieldIdentity).Append(" : FieldProperties").Append("]").ToString();
        }
    }
}
