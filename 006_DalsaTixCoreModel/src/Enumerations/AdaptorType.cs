namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;


    /// <summary>
    /// Enumeration for adaptor type
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "this is not enum of flag attribute ")]
    [DataContract]
    public enum AdaptorType
    {
        /// <summary>
        /// No adaptor
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// SharePoint adaptor
        /// </summary>
        [EnumMember]
        SharePoint = 32,

        /// <summary>
        /// Dynamics adaptor
        /// </summary>
        [EnumMember]
        Dynamics = 16,

        /// <summary>
        /// Exchange adaptor
        /// </summary>
        [EnumMember]
        Exchange = 8,

        /// <summary>
        /// CMIS adaptor
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "This is valid.")]
        [EnumMember]
        Cmis = 4,

        /// <summary>
        /// Trim adaptor
        /// </summary>
        [EnumMember]
        Trim = 2,

        /// <summary>
        /// Skinning adaptor
        /// </summary>
        [EnumMember]
        Skinning = 1
    }
}
