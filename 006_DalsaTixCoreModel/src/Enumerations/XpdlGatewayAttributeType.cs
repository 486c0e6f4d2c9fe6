namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Gateway attribute type
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public enum XpdlGatewayAttributeType
    {
        /// <summary>
        /// The Gateway at the end of a number of flows 
        /// </summary>
        [EnumMember]
        Join,

        /// <summary>
        /// The Gateway at the beginning of a number of flows
        /// </summary>
        [EnumMember]
        Split,

        /// <summary>
        /// Not a Split or Join
        /// </summary>
        [EnumMember]
        None
    }
}
