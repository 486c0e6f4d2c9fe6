namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents the form factor.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormFactor
    {
        /// <summary>
        /// Landscape.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Landscape,
        /// <summary>
        /// Portrait.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Portrait,
        [System.Runtime.Serialization.EnumMember]
        WebMobileB = 2,
        [System.Runtime.Serialization.EnumMember]
        WebMobileC = 3
    }
}
