namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the Kapow Communication Type
    /// </summary>
    [DataContract]
    public enum KapowCommunicationType
    {
        /// <summary>
        /// Rest is 0, so it is the default communication type.
        /// </summary>
        [EnumMember]
        Rest,
        [EnumMember]
        DotNet,
        [EnumMember]
        ActiveXQuick,
        [EnumMember]
        REST = Rest,
        [EnumMember]
        Soap = 3,
        [EnumMember]
        SOAP = Soap,
    }
}
