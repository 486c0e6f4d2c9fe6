namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Garrotix document signing order
    /// </summary>
    [DataContract]
    public enum GarrotixDocumentSigningOrder
    {
        /// <summary>
        /// Parallel
        /// </summary>
        [EnumMember]
        Parallel,

        /// <summary>
        /// Series
        /// </summary>
        [EnumMember]
        Series
    }
}
