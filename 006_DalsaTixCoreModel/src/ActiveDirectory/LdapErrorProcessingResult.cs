namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System.Runtime.Serialization;

    /// <summary>
    /// LdapErrorProcessingResult is the return object for the process error method call.
    /// </summary>
    [DataContract]
    public class LdapErrorProcessingResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether Processing was successful.
        /// </summary>
        /// <value>Whether the processing will be successful.</value>
        [DataMember]
        public bool Successful { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Error was critical.
        /// </summary>
        /// <value>Critical Error.</value>
        [DataMember]
        public bool CriticalError { get; set; }

        /// <summary>
        /// Gets or sets Error Xml.
        /// </summary>
        /// <value>Error Xml.</value>
        [DataMember]
        public string ErrorXml { get; set; }
    }
}
