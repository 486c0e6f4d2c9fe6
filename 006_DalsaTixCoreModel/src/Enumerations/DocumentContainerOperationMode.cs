namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Document container operation Mode. This setting defines which operation mode 
    /// the document container will use when displaying and setting images and metadata.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DocumentContainerOperationMode
    {
        /// <summary>
        /// To open containers on Caseworker mode
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Caseworker,

        /// <summary>
        /// To open containers on Customer mode
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Customer
    }
}
