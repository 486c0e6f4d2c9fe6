namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System.Runtime.Serialization;

    /// <summary>
    /// ActiveDirectorySynchronizationOutput object holding the results of the Synchronize method.
    /// </summary>
    [DataContract]
    public class ActiveDirectorySynchronizationResult
    {
        /// <summary>
        /// Gets or sets Latest Sequence Changed Number.
        /// </summary>
        [DataMember]
        public string LatestSequenceChangedNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Synchronization was successful.
        /// </summary>
        [DataMember]
        public bool Successful { get; set; }

        /// <summary>
        /// Gets or sets Error Xml.
        /// </summary>
        [DataMember]
        public string ErrorXML { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the error was critical.
        /// </summary>
        [DataMember]
        public bool CriticalError { get; set; }

        /// <summary>
        /// Gets or sets Critical Error Text.
        /// </summary>
        [DataMember]
        public string CriticalErrorText { get; set; }
    }
}
