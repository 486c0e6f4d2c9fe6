namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Garrotix document signing method
    /// </summary>
    [DataContract]
    public enum GarrotixDocumentSigningMethod
    {
        /// <summary>
        /// Click2Sign
        /// </summary>
        [EnumMember]
        Click2Sign,

        /// <summary>
        /// Photo
        /// </summary>
        [EnumMember]
        Photo,

        /// <summary>
        /// Handwritten
        /// </summary>
        [EnumMember]
        Handwritten,

        /// <summary>
        /// Image
        /// </summary>
        [EnumMember]
        Image
    }
}
