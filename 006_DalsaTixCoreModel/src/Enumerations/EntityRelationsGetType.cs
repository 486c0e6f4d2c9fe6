/*
 * Selects which entity relations to read. The first four members count from 0 to 3 and carry a
 * DescriptionAttribute equal to their names. The later members alias those four, except
 * GetRelationsNotInDb.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations 
{
    [DataContract]
    public enum EntityRelationsGetType 
    {
        [Description("All")]
        [EnumMember]
        All = 0,
        [Description("UsedByEntity")]
        [EnumMember]
        UsedByEntity,
        [Description("UsedInEntities")]
        [EnumMember]
        UsedInEntities,
        [Description("UsedInEntitiesExceptSelf")]
        [EnumMember]
        UsedInEntitiesExceptSelf,

        // The names the entity repository gives them; GetRelationsNotInDb reads every relation.
        [EnumMember]
        Both = All,
        [EnumMember]
        FromEntity = UsedByEntity,
        [EnumMember]
        ToEntity = UsedInEntities,
        [EnumMember]
        UsedInEntity = UsedInEntitiesExceptSelf,
        /// <summary>
        /// GetRelationsNotInDb follows UsedInEntity (3) implicitly and so is 4.
        /// </summary>
        [EnumMember]
        GetRelationsNotInDb
    }
}
