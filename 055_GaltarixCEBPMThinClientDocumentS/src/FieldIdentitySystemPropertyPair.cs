/*
 * Pairs a field identity with an untyped value, serialized under the contract names "identity" and
 * "value". The field-id constructor forwards to the two-argument one, which just stores both.
 */
using System.Runtime.Serialization;
using System.Text;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [DataContract]
    public class FieldIdentitySystemPropertyPair
    {
        [DataMember(Name = "identity")]
        public FieldIdentity FieldIdentity { get; set; }

        [DataMember(Name = "value")]
        public object Value { get; set; }

        public FieldIdentitySystemPropertyPair() { }

        /// <summary>
        /// Row and column default to -1, and that is what is passed to FieldIdentity when a field
        /// is addressed by id alone.
        /// </summary>
        public FieldIdentitySystemPropertyPair(
             string fieldId,
             int row = -1, 
             int col = -1,
             object value = null
        )
            : this(new FieldIdentity(fieldId, row, col), value)
        {
        }

        public FieldIdentitySystemPropertyPair(
             FieldIdentity fieldIdentity,
             object value = null
        )
        {
            this.FieldIdentity = fieldIdentity;
            this.Value = value;
        }

        /// <summary>
        /// Reads through the identity, so FieldIdentity must be set first; the parameterless
        /// constructor leaves it unset.
        /// </summary>
        public string GetId()
        {
            return FieldIdentity.FieldId;
        }

        public override string ToString()
        {
            // StringBuilder appends nothing for a null identity or value, so those parts print
            // empty.
            return new StringBuilder()
                .Append("[FieldIdentitySystemPropertyPair: identity=").Append(FieldIdentity)
                .Append(" : value=").Append(Value)
                .Append(" : FieldIdentitySystemPropertyPair]")
                .ToString();
        }
    }
}
