namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureDuplex.
    /// </summary>
    [DataContract]
    public enum CaptureDuplex
    {
        /// <summary>
        /// DoNotCare.
        /// </summary>
        [EnumMember]
        DoNotCare = -1,

        /// <summary>
        /// Simplex.
        /// </summary>
        [EnumMember]
        Simplex = 0,

        /// <summary>
        /// Duplex.
        /// </summary>
        [EnumMember]
        Duplex = 1,
    }
}
