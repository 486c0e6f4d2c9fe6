namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration of <see cref="AggregateFunction"/> types
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Adhoc", Justification = "This spelling is OK")]
    public enum AggregateFunction
    {
        /// <summary>
        /// Counting
        /// </summary>
        [EnumMember]
        Count,

        /// <summary>
        /// Summing
        /// </summary>
        [EnumMember]
        Sum,

        /// <summary>
        /// Average 
        /// </summary>
        [EnumMember]
        Average,

        /// <summary>
        /// Minimum value
        /// </summary>
        [EnumMember]
        Min,

        /// <summary>
        /// Maximum value
        /// </summary>
        [EnumMember]
        Max,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        None = Count,
        [EnumMember]
        Undefined = 6,
    }
}
