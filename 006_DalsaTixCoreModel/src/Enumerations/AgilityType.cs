namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Kind of product item a reference points to (REF_TYPE column).
    /// </summary>
    [DataContract]
    public enum AgilityType
    {
        [EnumMember]
        Process = 0,

        [EnumMember]
        Form = 1,
    }
}
