using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Redirect target used on a load error
    /// </summary>
    [DataContract]
    public enum UseRedirectOnLoadErrorForm
    {
        /// <summary>
        /// Default (controls origin).
        /// </summary>
        [EnumMember]
        Origin,

        /// <summary>
        /// Form containing the alerts.
        /// </summary>
        [EnumMember]
        Form,
        [EnumMember] Yes = Form,
        [EnumMember]
        Specific = Form,
    }
}
