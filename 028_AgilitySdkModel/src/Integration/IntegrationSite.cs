namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Resources;
    using DalsaTix.Core.Model.Variables;

    using Cor = DalsaTix.Core.Model.Integration;

    /// <summary>
    /// Integration site.
    /// </summary>
    [DataContract(Name = "IntegrationSite", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationSite : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<Cor.IntegrationSite> {
        #region data
        /// <summary>
        /// Backing fields for the properties that raise PropertyChanged. LastModifiedDate, UserName
        /// and Password do not raise it.
        /// </summary>
        private IntegrationSiteIdentity identity;
        private ExtensionDataObject extensionDataObjectvalue;
        private string name;
        private string webServiceUrl;
        private bool online;
        #endregion

        /// <summary>
        /// IntegrationSite Constructor.
        /// </summary>
        public IntegrationSite() {
            // Deserialization bypasses this constructor, so Identity, LastModifiedResource and
            // IntegrationSiteSettings can be null on a received object. The converters check for
            // that.
            this.Identity = new IntegrationSiteIdentity();
            this.Name = string.Empty;
            this.WebServiceUrl = string.Empty;
            this.LastModifiedResource = new ResourceIdentity();
            this.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
        }
        #region events
        /// <summary>Property has changed event.</summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets Identity.
        /// </summary>
        [DataMemberAttribute(Name = "Identity", Order = 1, IsRequired = false)]
        public IntegrationSiteIdentity Identity {
            get { return this.identity; }
            set { this.identity = value; this.OnPropertyChanged("Identity"); }
        }

        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        [DataMemberAttribute(Name = "Name", Order = 2, IsRequired = false)]
        public string Name {
            get { return this.name; }
            set { this.name = value; this.OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// Gets or sets the sever url.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is valid")]
        [DataMemberAttribute(Name = "WebServiceUrl", Order = 3, IsRequired = false)]
        public string WebServiceUrl {
            get { return this.webServiceUrl; }
            set { this.webServiceUrl = value; this.OnPropertyChanged("WebServiceUrl"); }
        }
        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMemberAttribute(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified resource.
        /// </summary>
        [DataMemberAttribute(Name = "LastModifiedResource", Order = 5, IsRequired = false)]
        public ResourceIdentity LastModifiedResource { get; set; }

        /// <summary>
        /// Gets or sets the USC web server settings.
        /// </summary>
        [DataMemberAttribute(Name = "IntegrationSiteSettings", Order = 6, IsRequired = false)]
        public IntegrationSiteSettingCollection IntegrationSiteSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this integration site is online.
        /// </summary>
        [DataMemberAttribute(Name = "Online", Order = 7, IsRequired = false)]
        public bool Online {
            get { return this.online; }
            set { this.online = value; this.OnPropertyChanged("Online"); }
        }

        /// <summary>
        /// Gets or sets UserName.
        /// </summary>
        [DataMemberAttribute(Name = "UserName", Order = 8, IsRequired = false)]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets Password.
        /// </summary>
        [DataMemberAttribute(Name = "Password", Order = 9, IsRequired = false)]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets ExtensionData.
        /// </summary>
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataObjectvalue; }

            set { this.extensionDataObjectvalue = value; }
        }
        #endregion

        #region interface methods         
        /// <summary>
        /// Convert from Sdk to Core.
        /// </summary>
        /// <returns>Core USC server settings.</returns>
        public Cor.IntegrationSite ConvertToCoreModel() {
            Cor.IntegrationSite coreModelObject = new Cor.IntegrationSite();
            if (this.Identity != null) {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }

            if (this.IntegrationSiteSettings != null) {
                foreach (var setting in this.IntegrationSiteSettings.ConvertToCoreModel()) {
                    coreModelObject.IntegrationSiteSettings.Add(setting);
                }
            }

            // Copied even when never set, in which case it is DateTime's default value.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedResource != null) {
                // Only the resource id is kept in the core model. Reading it back yields a
                // ResourceIdentity with only Id set.
                coreModelObject.LastModifiedResource = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = this.LastModifiedResource.Id };
            }

            coreModelObject.Name = this.Name;
            coreModelObject.Online = this.Online;
            // Credentials are copied as plain strings in both directions.
            coreModelObject.Password = this.Password;
            coreModelObject.UserName = this.UserName;
            coreModelObject.WebServiceUrl = this.WebServiceUrl;
            return coreModelObject;
        }

        /// <summary>
        /// Convert from Core to Sdk.
        /// </summary>
        /// <param name="coreModelObject">The Core access object to convert.</param>
        public void ConvertFromCoreModel(Cor.IntegrationSite coreModelObject) {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Identity != null) {
                this.Identity = new IntegrationSiteIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            // The SDK settings list is rebuilt. It is left untouched when the core list is null.
            if (coreModelObject.IntegrationSiteSettings != null) {
                this.IntegrationSiteSettings = new IntegrationSiteSettingCollection();
                var originalValues = new List<string>();
                // The variable rewrite applies only when the add-in id equals this string exactly,
                // using ordinal, case-sensitive comparison. It is skipped when Identity or its AddInId is null.
                if (coreModelObject.Identity != null && coreModelObject.Identity.AddInId != null && coreModelObject.Identity.AddInId.Id == "A8D90EC3527C4A67989C191E24AB429A") // AddIn.USC.InstalledSiteId
                {
                    // This rewrites Value on the caller's core setting objects, not on copies.
                    // The original values are put back once the SDK copy has been made.
                    foreach (var uscSetting in coreModelObject.IntegrationSiteSettings) {
                        // Setting names are matched without regard to case, and every setting here
                        // must have a non-null Name. Other settings pass through unchanged.
                        if (uscSetting.Name.Equals("CredentialsSecretNameVars", StringComparison.OrdinalIgnoreCase)) {
                            // The Value of this setting is expected to be the XML form of the core
                            // VariableIdentityCollection.
                            originalValues.Add(uscSetting.Value);
                            var coreVariablesCollection = (VariableIdentityCollection)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(uscSetting.Value, typeof(VariableIdentityCollection));

                            Agility.Sdk.Model.Variables.VariableIdentityCollection variablesCollection = new Agility.Sdk.Model.Variables.VariableIdentityCollection();

                            variablesCollection.ConvertFromCoreModel(coreVariablesCollection);

                            // Serializes collection of VariableIdentity to a Json string
                            uscSetting.Value = DalsaTix.Common.Xml.JsonConverter.ConvertToJson(variablesCollection, false, false, false);
                        }
                    }
                }

                // Runs after the rewrite, so the SDK copy receives the JSON form of the credential
                // variables.
                this.IntegrationSiteSettings.ConvertFromCoreModel(coreModelObject.IntegrationSiteSettings);

                // Restore the caller's core setting values in the order they were rewritten.
                int index = 0;
                foreach (var uscSetting in coreModelObject.IntegrationSiteSettings) {
                    if (index < originalValues.Count && uscSetting.Name.Equals("CredentialsSecretNameVars", StringComparison.OrdinalIgnoreCase)) {
                        uscSetting.Value = originalValues[index++];
                    }
                }
            }

            // A null core resource keeps the current SDK LastModifiedResource.
            if (coreModelObject.LastModifiedResource != null) {
                this.LastModifiedResource = new ResourceIdentity();
                this.LastModifiedResource.Id = coreModelObject.LastModifiedResource.Id;
            }

            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            // Name, Online and WebServiceUrl raise PropertyChanged through their setters. The
            // other assignments here do not.
            this.Name = coreModelObject.Name;
            this.Online = coreModelObject.Online;
            this.Password = coreModelObject.Password;
            this.UserName = coreModelObject.UserName;
            this.WebServiceUrl = coreModelObject.WebServiceUrl;
        }
        #endregion

        #region protected methods
        /// <summary>
        /// OnPropertyChanged used to notify property change.
        /// </summary>
        /// <param name="propertyName">name of the property.</param>
        protected void OnPropertyChanged(string propertyName) {
            // The handler is copied to a local so an unsubscribe between the check and the call
            // cannot null it.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
    }
}
