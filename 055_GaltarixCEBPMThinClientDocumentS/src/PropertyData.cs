using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// The value of a system property or field of a folder or document, as read for the client.
    /// </summary>
    [DataContract]
    public class PropertyData
    {
        public PropertyData()
        {
        }

        public PropertyData(FieldIdentity fieldIdentity)
        {
            FieldIdentity = fieldIdentity;
        }

        [DataMember(Name = "identity", Order = 1)]
        public FieldIdentity FieldIdentity { get; set; }

        [DataMember(Name = "name", Order = 2)]
        public string Name { get; set; }

        [DataMember(Name = "value", Order = 3)]
        public object Value { get; set; }

        /// <summary>Gets or sets the type of the value.</summary>
        public Type Type { get; set; }
    }
}
