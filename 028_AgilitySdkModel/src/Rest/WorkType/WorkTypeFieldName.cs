/*
 * Pairs a work type field's name with its display name.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Rest.WorkType
{
    public class WorkTypeFieldName
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
    }
}
