/*
 * Export storage kinds, Pdf as 0 and so the default, and Image as 1.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
     [DataContract]
    public enum ExportStorageType
    {
        [EnumMember]
        Pdf = 0,
        [EnumMember]
        Image = 1
    }
}
