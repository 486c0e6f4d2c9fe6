namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Kind of product item a reference points to (REF_TYPE column).
    /// </summary>
    [DataContract]
    public enum AgilityType
    {
        /// <summary>
        /// A process referenced by a config setting (the reporting server's process reference).
        /// </summary>
        [EnumMember]
        Process = (int)ProcessReferenceType.ConfigSettingProcess,

        [EnumMember]
        Form = 1,
    }
}
