namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// AuthRequestFormat.
    /// </summary>
    [DataContract]
    public enum AuthRequestFormat
    {
        /// <summary>
        /// Base64.
        /// </summary>
        [EnumMember]
        Base64,
    }
}
