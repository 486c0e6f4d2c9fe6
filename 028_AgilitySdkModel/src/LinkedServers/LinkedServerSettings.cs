namespace Agility.Sdk.Model.LinkedServers
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of the credential part of <see cref="DalsaTix.Core.Model.LinkedServers.LinkedServerSettings"/>:
    /// the credentials of the current and target servers, and the variables naming their secrets
    /// when the credentials are stored externally.
    /// </summary>
    [DataContract(Name = "LinkedServerSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LinkedServerSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.LinkedServers.LinkedServerSettings>
    {
        [DataMember(Name = "CurrentServerCredentials", Order = 1, IsRequired = false)]
        public UserCredentials CurrentServerCredentials { get; set; }

        [DataMember(Name = "TargetServerCredentials", Order = 2, IsRequired = false)]
        public UserCredentials TargetServerCredentials { get; set; }

        [DataMember(Name = "CurrentServerCredentialsSecretNameVars", Order = 3, IsRequired = false)]
        public DalsaTix.Core.Model.Variables.JobVariableSummaryCollection CurrentServerCredentialsSecretNameVars { get; set; }

        [DataMember(Name = "TargetServerCredentialsSecretNameVars", Order = 4, IsRequired = false)]
        public DalsaTix.Core.Model.Variables.JobVariableSummaryCollection TargetServerCredentialsSecretNameVars { get; set; }

        /// <summary>
        /// Whether both credential sets authenticate against Windows.
        /// </summary>
        [DataMember(Name = "AuthenticateAgainstWindows", Order = 5, IsRequired = false)]
        public bool AuthenticateAgainstWindows { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Writes the credentials onto the core settings; the core members this form lacks are kept.
        /// </summary>
        public DalsaTix.Core.Model.LinkedServers.LinkedServerSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.LinkedServers.LinkedServerSettings();
            if (this.CurrentServerCredentials != null)
            {
                coreModelObject.CurrentServerCredentials = this.CurrentServerCredentials.ConvertToCoreModel();
            }
            if (this.TargetServerCredentials != null)
            {
                coreModelObject.TargetServerCredentials = this.TargetServerCredentials.ConvertToCoreModel();
            }
            coreModelObject.CurrentServerCredentialsSecretNameVars = this.CurrentServerCredentialsSecretNameVars;
            coreModelObject.TargetServerCredentialsSecretNameVars = this.TargetServerCredentialsSecretNameVars;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core settings.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.LinkedServers.LinkedServerSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.CurrentServerCredentials != null)
            {
                this.CurrentServerCredentials = new UserCredentials();
                this.CurrentServerCredentials.ConvertFromCoreModel(coreModelObject.CurrentServerCredentials);
            }
            if (coreModelObject.TargetServerCredentials != null)
            {
                this.TargetServerCredentials = new UserCredentials();
                this.TargetServerCredentials.ConvertFromCoreModel(coreModelObject.TargetServerCredentials);
            }
            this.CurrentServerCredentialsSecretNameVars = coreModelObject.CurrentServerCredentialsSecretNameVars;
            this.TargetServerCredentialsSecretNameVars = coreModelObject.TargetServerCredentialsSecretNameVars;
            this.AuthenticateAgainstWindows = coreModelObject.AuthenticateAgainstWindows;
        }
    }
}
