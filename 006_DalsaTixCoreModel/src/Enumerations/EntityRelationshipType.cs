/*
 * Entity 0 and Collection 1 carry DescriptionAttribute texts. FieldToEntity 2 and
 * FieldToEntityList 3 carry none, so a description lookup on them finds no attribute.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations 
{
    [DataContract]
    public enum EntityRelationshipType 
    {
        [Description("Entity")]
        [EnumMember]
        Entity = 0,
        [Description("Collection")]
        [EnumMember]
        Collection,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        FieldToEntity = 2,
        [EnumMember]
        FieldToEntityList = 3,
    }
}
