/*
 * Data-contract enum of OpenAPI definition formats: JSON (0) or YAML (1).
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OpenAPIDefinitionType
    {
        [EnumMember]
        JSON,

        [EnumMember]
        YAML
    }
}
