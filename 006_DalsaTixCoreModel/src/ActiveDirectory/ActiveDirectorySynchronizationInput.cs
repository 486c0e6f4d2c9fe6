namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System.Runtime.Serialization;

    /// <summary>
    /// ActiveDirectorySynchronizationInput object for the Synchronize method..
    /// </summary>
    [DataContract]
    public class ActiveDirectorySynchronizationInput
    {
        /// <summary>
        /// Gets or sets Server Name.
        /// </summary> 
        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets Resource Name.
        /// </summary> 
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public string ResourceName { get; set; }

        /// <summary>
        /// Gets or sets User Name.
        /// </summary> 
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets Password.
        /// </summary> 
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets Last Change Number.
        /// </summary> 
        [DataMember]
        public string LastChangeNumber { get; set; }

        /// <summary>
        /// Gets or sets Referral Chase.
        /// </summary> 
        [DataMember]
        public bool ReferralChase { get; set; }

        /// <summary>
        /// Gets or sets the default security level.
        /// </summary> 
        [DataMember]
        public short DefaultSecurityLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to set category access lists.
        /// </summary> 
        [DataMember]
        public bool SetCategoryAccessLists { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to deactivate user.
        /// </summary> 
        [DataMember]
        public bool DeactivateUser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use a secured connection.
        /// </summary> 
        [DataMember]
        public bool UseSecuredConnection { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary> 
        [DataMember]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the display name field.
        /// </summary> 
        [DataMember]
        public string DisplayNameField { get; set; }
    }
}
