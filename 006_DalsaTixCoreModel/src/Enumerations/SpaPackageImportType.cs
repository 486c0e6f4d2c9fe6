/*
 * Import modes for a SPA package; FullImport and ImportData are second names for values 0 and 1,
 * not modes of their own.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SpaPackageImportType
    {
        [EnumMember]
        AllItemsAndPackageDefinition = 0,
        [EnumMember]
        ItemsOnly = 1,
        [EnumMember]
        Configuration = 2,
        [EnumMember]
        FullImport = AllItemsAndPackageDefinition,
        [EnumMember]
        ImportData = ItemsOnly,
    }
}
