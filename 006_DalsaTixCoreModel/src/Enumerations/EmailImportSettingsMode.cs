/*
 * Email import instance mode, SingleInstance as 0 and MultipleInstance as 1, which makes single
 * instance the default.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    public enum EmailImportSettingsMode
    {
        [EnumMember]
        SingleInstance = 0,
        [EnumMember]
        MultipleInstance = 1
    }
}
