namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This enum holds supported Keywords in DataSlot value. 
    /// </summary>
    [DataContract]
    public enum Keyword
    {
        /// <summary>
        /// Null is the only member, and it is 0, so default(Keyword) is Null.
        /// </summary>
        [EnumMember]
        Null = 0,
    }
}
