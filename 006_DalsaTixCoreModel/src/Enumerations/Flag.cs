namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A yes/no value as the database keeps it in a short column (for example whether a job was
    /// assessed or selected for quality checking).
    /// </summary>
    [DataContract]
    public enum Flag
    {
        [EnumMember]
        No = 0,
        [EnumMember]
        Yes = 1,
    }
}
