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
        ActiveXQuick = Rest,
        /// <summary>
        /// The communicator that the REST communicator hands its robot server calls (projects,
        /// robots, signatures, execution) to: the robot server's .NET client.
        /// </summary>
        [EnumMember]
        REST = DotNet,
        [EnumMember]
        Soap = Rest,
        [EnumMember]
        SOAP = Soap,
    }
}
