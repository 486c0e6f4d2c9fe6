/*
 * Error display locations with explicit values 0 to 4. DefaultLocation is a second name for
 * Default, so Enum.ToString on 0 may give either name.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ErrorLocation
    {
        [EnumMember]
        Default = 0,
        [EnumMember]
        Top = 1, 
        [EnumMember]
        Bottom = 2,
        [EnumMember]
        Popup = 3,
        [EnumMember]
        Field = 4,

        /// <summary>
        /// DefaultLocation (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        DefaultLocation = Default,
    }
}
