namespace DalsaTix.Core.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Common.Security;
    using DalsaTix.Core.Model.Enumerations;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// This represents the ImportConnectionSettings class.
    /// Returned/consumed by the ImportConnection service.
    /// </summary>
    [DataContract]
    public class ImportConnectionSettings
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>        
        public ImportConnectionSettings()
        {
            // Created here so the password methods can loop over connectors without a null check.
            this.MessageConnectorCollection = new ImportMessageConnectorCollection();
        }
        #endregion

        #region Data Contract Properties

        /// <summary>
        /// Gets/sets the Description.
        /// </summary>
        [DataMember]
        public String Description { get; set; }

        /// <summary>
        /// Variable to hold MessageConnectionUrl property
        /// </summary>
        private String messageConnectionUrl;

        /// <summary>
        /// Gets/sets the MessageConnectionUrl.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Should not be URI")]
        public String MessageConnectionUrl
        {
            get { return messageConnectionUrl; }
            set { this.messageConnectionUrl = value; }
        }

        /// <summary>
        /// Variable to hold MessageConnectionPassword property
        /// </summary>
        private String messageConnectionPassword;

        /// <summary>
        /// Gets/sets the MessageConnectionPassword.
        /// </summary>
        [DataMember]
        public String MessageConnectionPassword
        {
            get { return messageConnectionPassword; }
            set { this.messageConnectionPassword = value; }
        }

        /// <summary>
        /// Gets/sets the SmtpSettings.
        /// </summary>
        [DataMember]
        public SMTPServerSettings SmtpSettings { get; set; }

        /// <summary>
        /// Gets/sets the FOIPSettings.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "FOIP", Justification = "ok")]
        public FOIPServerSettings FOIPSettings { get; set; }

        /// <summary>
        /// Variable to hold AdminPassword property
        /// </summary>
        private String adminPassword;


        /// <summary>
        /// Gets/sets the AdminPassword.
        /// </summary>
        [DataMember]
        public String AdminPassword
        {
            get { return this.adminPassword; }
            set { this.adminPassword = value; }
        }

        /// <summary>
        /// Gets/sets the ConnectionMode.
        /// </summary>
        [DataMember]
        public Int16 ConnectionMode { get; set; }

        /// <summary>
        /// Gets/sets the ConnectorType.
        /// </summary>
        [DataMember]
        public ImportMessageConnectorType ConnectorType { get; set; }

        /// <summary>
        /// Gets/sets the MessageConnectorPoolIdentity.
        /// </summary>
        [DataMember]
        public MessageConnectorPoolIdentity MessageConnectorPoolIdentity { get; set; }

        /// <summary>
        /// Gets/sets the MessageConnectorCollection.
        /// </summary>
        [DataMember]
        public ImportMessageConnectorCollection MessageConnectorCollection { get; set; }
        #endregion

        /// <summary>
        /// Converts password as specified to encyryt or decrypt mode for message connectors
        /// </summary>
        /// <param name="importConnectionId">Import connection id</param>
        /// <param name="encrypt">A flag indicating should it be encrypted or decrypted</param>
        /// <param name="securityKey">Security key to use for encryption and decryption</param>
        /// <returns>True if successfully converted otherwise false</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        public bool ApplyPasswordConversion(string importConnectionId, bool encrypt, string securityKey)
        {
            // The result is true if at least one password was non-empty and processed, even when
            // decryption left it unchanged.
            var returnValue = false;

            // With an empty connection id nothing is converted and false is returned, because the
            // id is used in encryption and decryption.
            if (!string.IsNullOrEmpty(importConnectionId))
            {
                foreach (var connector in this.MessageConnectorCollection)
                {
                    if (!string.IsNullOrEmpty(connector.MessageConnectionPassword))
                    {
                        if (encrypt)
                        {
                            connector.MessageConnectionPassword = PasswordEncryption.EncryptPassword(connector.MessageConnectionPassword, importConnectionId, securityKey);
                        }
                        else
                        {
                            // A value that fails to decrypt with a FormatException is kept as it
                            // is, so plain-text passwords stored earlier can still be read.
                            try
                            {
                                connector.MessageConnectionPassword = PasswordEncryption.DecryptPassword(connector.MessageConnectionPassword, importConnectionId, securityKey);
                            }
                            catch (FormatException)
                            {
                                // This will be thrown when an existing password string has not been encrypted
                                // nothing to do so consume the exception
                            }
                        }

                        returnValue = true;
                    }

                    // The admin password is converted on its own, so a connector can have either
                    // password set without the other.
                    if (!string.IsNullOrEmpty(connector.AdminPassword))
                    {
                        if (encrypt)
                        {
                            connector.AdminPassword = PasswordEncryption.EncryptPassword(connector.AdminPassword, importConnectionId, securityKey);
                        }
                        else
                        {
                            try
                            {
                                connector.AdminPassword = PasswordEncryption.DecryptPassword(connector.AdminPassword, importConnectionId, securityKey);
                            }
                            catch (FormatException)
                            {
                                // This will be thrown when an existing password string has not been encrypted
                                // nothing to do so consume the exception
                            }
                        }

                        returnValue = true;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Assign empty string as password to every message connector having a password.
        /// </summary>
        /// <param name="importConnectionId">Import connection id</param>
        public void AssignEmptyPassword(string importConnectionId)
        {
            // With no connection id, the passwords are left untouched.
            if (!string.IsNullOrEmpty(importConnectionId))
            {
                foreach (var connector in this.MessageConnectorCollection)
                {
                    if (!string.IsNullOrEmpty(connector.MessageConnectionPassword))
                    {
                        connector.MessageConnectionPassword = string.Empty;
                    }

                    if (!string.IsNullOrEmpty(connector.AdminPassword))
                    {
                        connector.AdminPassword = string.Empty;
                    }
                }
            }
        }
    }
}
