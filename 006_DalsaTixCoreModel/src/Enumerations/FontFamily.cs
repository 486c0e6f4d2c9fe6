/*
 * Font families are numbered implicitly in declared order from Arial at 0 to Verdana at 9, so
 * adding or moving a name renumbers the ones after it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum FontFamily
    {
        [EnumMember]
        Arial = 0,
        [EnumMember]
        ArialBlack,
        [EnumMember]
        ComicSansMS,
        [EnumMember]
        CourierNew,
        [EnumMember]
        Georgia,
        [EnumMember]
        LucidaGrande,
        [EnumMember]
        LucidaGrandeUnicode,
        [EnumMember]
        TimesNewRoman,
        [EnumMember]
        Trebuchet,
        [EnumMember]
        Verdana
    }
}
