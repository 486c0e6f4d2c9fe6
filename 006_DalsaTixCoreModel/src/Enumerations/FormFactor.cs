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
        WebMobileB = 2,
        WebMobileC = 3
    }
}
