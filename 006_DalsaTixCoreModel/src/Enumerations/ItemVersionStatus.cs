namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Version status of an integration item (checked in or checked out).
    /// </summary>
    [DataContract]
    public enum ItemVersionStatus
    {
        [EnumMember]
        CheckIn = 0,

        [EnumMember]
        Checkout = 1,
    }
}
