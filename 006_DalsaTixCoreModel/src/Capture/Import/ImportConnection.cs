/*
 * Data contract for an import connection with its sources and message connectors, plus helpers
 * that decide whether it may run in this deployment and that keep stored secrets out of the model.
 * ApplyPasswordMask overwrites secrets with a fixed mask string and clears their changed flags.
 * When a copy comes back, GetStoredPasswords reloads the stored connection by Identity and puts
 * back each secret that is non-empty and unchanged, or still masked. IsValidConnector and
 * FindActiveSources are combined by ImportConnectionCollection.FindActiveConnectors, and
 * isModified compares two instances through JsonConverter.CompareComplexValues.
 */
namespace DalsaTix.Core.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Resources;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common;
    using DalsaTix.Common.Xml;

    /// <summary>
    /// This represents the ImportConnection class.
    /// Returned/consumed by the ImportConnection service.
    /// </summary>
    [DataContract]
    public class ImportConnection
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>        
        public ImportConnection()
        {
            // Both collections are created here so that a newly constructed instance can be
            // iterated at once. DataContractSerializer does not run constructors, which is why
            // FindActiveSources still checks ImportSources for null.
            this.ImportSources = new ImportSourceCollection();
            this.Settings = new ImportConnectionSettings();
        }
        #endregion

        #region Data Contract Properties

        /// <summary>
        /// Gets/sets the ImportConnectionIdentity.
        /// </summary>
        [DataMember]
        public ImportConnectionIdentity Identity { get; set; }

        /// <summary>
        /// Gets/sets isActive.
        /// </summary>
        [DataMember]
        public Boolean Active { get; set; }

        /// <summary>
        /// Gets/sets the Settings.
        /// </summary>
        [DataMember]
        public ImportConnectionSettings Settings { get; set; }

        /// <summary>
        /// Gets/sets the ImportSources.
        /// </summary>
        [DataMember]
        public ImportSourceCollection ImportSources { get; set; }

        /// <summary>
        /// Gets/sets LastModifiedDate.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets/sets LastModifiedResource.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedResource { get; set; }
        #endregion

        /// <summary>
        /// Determine if the connection is a valid connector
        /// </summary>
        /// <returns>Returns a boolean value</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.EndsWith(System.String)")]
        public Boolean IsValidConnector()
        {
            var isValid = false;

            // An inactive connection is never valid, whatever its connector type or deployment.
            if (this.Active)
            {
                // Shared connectors depend only on the deployment mode. A non-shared connector in
                // a multitenant deployment fails both branches and stays false.
                if (this.Settings.ConnectorType == ImportMessageConnectorType.Shared)
                {
                    // Shared connectors are only valid in a multitenant deployment
                    isValid = ApplicationSettings.IsMultitenantDeployment;
                }
                else if (!ApplicationSettings.IsMultitenantDeployment)
                {
                    // Private connectors are valid in an on-premise deployment when no connector name is configured or the name matches
                    var connector = CoreWorkerSettings.ImportConnectorName;
                    // An empty or missing configured name accepts every private connector.
                    // Otherwise the names are compared ignoring case, so a configured name of
                    // "Main" accepts a connection named "main" and rejects one named "Main2".
                    isValid = string.IsNullOrEmpty(connector) || (string.Compare(this.Identity.Name, connector, StringComparison.OrdinalIgnoreCase) == 0);
                }
            }

            return isValid;
        }

        /// <summary>
        /// Finds Active sources for the import connection
        /// </summary>
        /// <returns>Returns active ImportSourceCollection object</returns>
        public ImportSourceCollection FindActiveSources()
        {
            // Builds a separate collection, so adding to or removing from the result leaves
            // ImportSources untouched.
            var importSourceCollection = new ImportSourceCollection();
            // A null ImportSources gives an empty result rather than an exception.
            if (this.ImportSources != null)
            {
                foreach (ImportSource importSource in this.ImportSources)
                {
                    if (importSource.Active)
                    {
                        importSourceCollection.Add(importSource);
                    }
                }
            }

            // Returns an empty collection, never null, when no source is active;
            // FindActiveConnectors drops connections whose result has a Count of zero.
            return importSourceCollection;
        }

        /// <summary>
        /// Get the stored passwords for models having change indicator value as false
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        public void GetStoredPasswords()
        {
            ImportConnection connection = null;
            // This stored copy supplies every secret restored below. Each lookup in it matches
            // sources and connectors by Identity.Id, so both copies must share those Ids.
            connection = RepositoryFactory.CreateServerRepository().GetImportConnection(this.Identity, true, false);

            // The type tests run in this order and stop at the first match, so a settings object
            // that is an instance of more than one of these types is handled only by the earliest
            // branch.
            foreach (var importSource in this.ImportSources)
            {
                if ((importSource.Settings as EmailImportSourceSettings) != null)
                {
                    var emailImportSourceSettings = (importSource.Settings as EmailImportSourceSettings);
                    // An empty value is left as sent, and a value flagged as changed is kept as
                    // new. Only a non-empty unchanged value, such as the mask set by
                    // ApplyPasswordMask, is replaced with the stored one.
                    if (!string.IsNullOrEmpty(emailImportSourceSettings.Password) && !emailImportSourceSettings.PasswordChanged)
                    {
                        emailImportSourceSettings.Password = (connection.ImportSources.FirstOrDefault(a => a.Identity.Id == importSource.Identity.Id).Settings as EmailImportSourceSettings).Password;
                    }

                    // ClientSecret is restored under its own flag, independently of the password
                    // check above.
                    if (!string.IsNullOrEmpty(emailImportSourceSettings.ClientSecret) && !emailImportSourceSettings.ClientSecretChanged)
                    {
                        emailImportSourceSettings.ClientSecret = (connection.ImportSources.FirstOrDefault(a => a.Identity.Id == importSource.Identity.Id).Settings as EmailImportSourceSettings).ClientSecret;
                    }
                }
                else if ((importSource.Settings as FaxServerImportSourceSettings) != null)
                {
                    var faxServerImportSourceSettings = (importSource.Settings as FaxServerImportSourceSettings);

                    if (!string.IsNullOrEmpty(faxServerImportSourceSettings.WindowsPassword) && !faxServerImportSourceSettings.WindowsPasswordChanged)
                    {
                        faxServerImportSourceSettings.WindowsPassword = (connection.ImportSources.FirstOrDefault(a => a.Identity.Id == importSource.Identity.Id).Settings as FaxServerImportSourceSettings).WindowsPassword;
                    }

                    if (!string.IsNullOrEmpty(faxServerImportSourceSettings.Password) && !faxServerImportSourceSettings.PasswordChanged)
                    {
                        faxServerImportSourceSettings.Password = (connection.ImportSources.FirstOrDefault(a => a.Identity.Id == importSource.Identity.Id).Settings as FaxServerImportSourceSettings).Password;
                    }
                }
                else if ((importSource.Settings as CloudFileImportSourceSettings) != null)
                {
                    var cloudFileSourceSettings = (importSource.Settings as CloudFileImportSourceSettings);
                    // StorageAccessKey alone gates this branch, yet both it and Password are
                    // restored from the stored copy, and PasswordChanged is the only flag
                    // consulted for the pair.
                    if (!string.IsNullOrEmpty(cloudFileSourceSettings.StorageAccessKey) && !cloudFileSourceSettings.PasswordChanged)
                    {
                        cloudFileSourceSettings.StorageAccessKey = (connection.ImportSources.FirstOrDefault(a => a.Identity.Id == importSource.Identity.Id).Settings as CloudFileImportSourceSettings).StorageAccessKey;
                        cloudFileSourceSettings.Password = (connection.ImportSources.FirstOrDefault(a => a.Identity.Id == importSource.Identity.Id).Settings as CloudFileImportSourceSettings).Password;
                    }
                }
                else if ((importSource.Settings as FileSourceSettings) != null)
                {
                    var FileImportSettings = (importSource.Settings as FileSourceSettings);
                    if (!string.IsNullOrEmpty(FileImportSettings.Password) && !FileImportSettings.PasswordChanged)
                    {
                        FileImportSettings.Password = (connection.ImportSources.FirstOrDefault(a => a.Identity.Id == importSource.Identity.Id).Settings as FileSourceSettings).Password;
                    }
                }
            }

            // Connector secrets are restored under a wider rule than source secrets: a value
            // exactly equal to the mask string is restored even when its changed flag is set.
            foreach (var connector in this.Settings.MessageConnectorCollection)
            {
                // For example, a connector sent back with MessageConnectionPassword equal to the
                // mask and MessageConnectorPasswordChanged set to true still gets the stored
                // value, while one with a new non-empty value and the flag true keeps its new
                // value.
                if ((!string.IsNullOrEmpty(connector.MessageConnectionPassword) && !connector.MessageConnectorPasswordChanged) || connector.MessageConnectionPassword == "***************")
                {
                    connector.MessageConnectionPassword = connection.Settings.MessageConnectorCollection.FirstOrDefault(a => a.Identity.Id == connector.Identity.Id).MessageConnectionPassword;
                }

                if ((!string.IsNullOrEmpty(connector.AdminPassword) && !connector.AdminPasswordChanged) || connector.AdminPassword == "***************")
                {
                    connector.AdminPassword = connection.Settings.MessageConnectorCollection.FirstOrDefault(a => a.Identity.Id == connector.Identity.Id).AdminPassword;
                }
            }
        }

        /// <summary>
        /// Set the Password as a fixed string to prevent it from being retrieved from database in plain text
        /// </summary>
        public void ApplyPasswordMask()
        {
            // Every source secret of the four handled settings types is masked, even when it is
            // empty, whereas the connector secrets below are masked only when present.
            foreach (var importSource in this.ImportSources)
            {
                if ((importSource.Settings as EmailImportSourceSettings) != null)
                {
                    var emailImportSourceSettings = (importSource.Settings as EmailImportSourceSettings);
                    emailImportSourceSettings.Password = "***************";

                    // ClientSecret is masked only when the source type is Email; other sources
                    // whose settings are EmailImportSourceSettings keep their ClientSecret value.
                    if (importSource.ImportSourceType == (short)ImportSourceType.Email)
                    {
                        emailImportSourceSettings.ClientSecret = "***************";
                    }

                    // Clearing both flags marks the masked values as unchanged, which lets
                    // GetStoredPasswords replace them with the stored secrets when the model is
                    // sent back.
                    emailImportSourceSettings.ClientSecretChanged = false;
                    emailImportSourceSettings.PasswordChanged = false;
                }
                else if ((importSource.Settings as FaxServerImportSourceSettings) != null)
                {
                    var faxServerImportSourceSettings = (importSource.Settings as FaxServerImportSourceSettings);
                    faxServerImportSourceSettings.WindowsPassword = "***************";
                    faxServerImportSourceSettings.Password = "***************";
                    faxServerImportSourceSettings.WindowsPasswordChanged = false;
                    faxServerImportSourceSettings.PasswordChanged = false;
                }
                else if ((importSource.Settings as CloudFileImportSourceSettings) != null)
                {
                    var cloudFileSourceSettings = (importSource.Settings as CloudFileImportSourceSettings);
                    cloudFileSourceSettings.StorageAccessKey = "***************";
                    cloudFileSourceSettings.Password = "***************";
                    cloudFileSourceSettings.PasswordChanged = false;
                }
                else if ((importSource.Settings as FileSourceSettings) != null)
                {
                    var FileImportSettings = (importSource.Settings as FileSourceSettings);
                    FileImportSettings.Password = "***************";
                    FileImportSettings.PasswordChanged = false;
                }
            }

            // An empty connector secret stays empty rather than becoming the mask, so
            // GetStoredPasswords later skips it instead of restoring a stored value.
            foreach (var connector in this.Settings.MessageConnectorCollection)
            {
                if (!string.IsNullOrEmpty(connector.MessageConnectionPassword))
                {
                    connector.MessageConnectionPassword = "***************";
                }

                if (!string.IsNullOrEmpty(connector.AdminPassword))
                {
                    connector.AdminPassword = "***************";
                }
            }
        }

        /// <summary>
        /// Checks if connection model is modified or not
        /// </summary>
        /// <param name="importConnection">Connection to be compared with</param>
        /// <returns>True, if modified otherwise false</returns>
        public bool isModified(ImportConnection importConnection)
        {
            // Negates JsonConverter.CompareComplexValues, so it returns true when the two
            // connections are not equal by that comparison and false when they match.
            return !JsonConverter.CompareComplexValues(this, importConnection);
        }
    }
}
