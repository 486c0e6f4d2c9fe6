/*
 * Import connector features. Apart from None at 0, the values run contiguously from 86 to 91, so
 * any value from 1 to 85 has no name.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ImportConnectorFeature
    {
        [EnumMember]
        None = 0,
        /// <summary>
        /// Each Description holds display text that can be read through DescriptionAttribute and
        /// differs from the member name; Local's text, for example, ends in VRS.
        /// </summary>
        [Description("KIC - Electronic Documents - Email Integration")]
        [EnumMember]
        Email = 86,
        [Description("KIC - Electronic Documents - Fax Server Integration")]
        [EnumMember]
        Fax = 87,
        [Description("KIC - Electronic Documents - FOIP Integration")]
        [EnumMember]
        FaxInternet = 88,
        [Description("KIC - Electronic Documents - File Interface")]
        [EnumMember]
        File = 89,
        [Description("KIC - Electronic Documents - Web Service Interface")]
        [EnumMember]
        WebService = 90,
        [Description("KIC - Electronic Documents - VRS")]
        [EnumMember]
        Local = 91,
    }
}
