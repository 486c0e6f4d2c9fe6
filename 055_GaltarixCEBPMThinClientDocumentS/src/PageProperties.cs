/*
 * Holds a page id together with its field identity and value pairs. The second constructor stores
 * both as given, and ToString shows only the id, not the properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [DataContract]
    public class PageProperties
    {
        public string Id { get; set; }
        public IEnumerable<FieldIdentitySystemPropertyPair> Properties { get; set; }

        public PageProperties() { }

        public PageProperties(
             string id,
             IEnumerable<FieldIdentitySystemPropertyPair> properties = null
        )
        {
            this.Id = id;
            this.Properties = properties;
        }

        public override string ToString()
        {
            return new StringBuilder()
                .Append("[PageProperties: identity=").Append(Id)
                .Append(" : PageProperties]")
                .ToString();
        }
    }
}
