namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// LdapErrorData object to be passed to the Process Exception method.
    /// </summary>
    [DataContract]
    public class LdapErrorData
    {
        /// <summary>
        /// Gets or sets Server Name.
        /// </summary>
        /// <value>Server Name.</value>
        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets User Name.
        /// </summary>
        /// <value>User Name.</value>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets Password.
        /// </summary>
        /// <value>Password.</value>
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets Error Xml.
        /// </summary>
        /// <value>Error Xml.</value>
        [DataMember]
        public string ErrorXml { get; set; }

        /// <summary>
        /// Gets or sets the default security level to use when adding a new item.
        /// </summary>
        /// <value>The default security level.</value>
        [DataMember]
        public short DefaultSecurityLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to set category access lists.
        /// </summary>
        /// <value>Category access updates.</value>
        [DataMember]
        public bool SetCategoryAccess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to deactivate user.
        /// </summary>
        /// <value>Deactivate values for users.</value>
        [DataMember]
        public bool DeactivateUser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use a secured connection.
        /// </summary>
        /// <value>The secured connection value.</value>
        [DataMember]
        public bool UseSecuredConnection { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>The port.</value>
        [DataMember]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the name of the display name field.
        /// </summary>
        /// <value>The name of the display name field.</value>
        [DataMember]
        public string DisplayNameField { get; set; }
    }
}
