/*
 * Carries a linked-server credential setup over the SDK contract and converts it to and from the
 * core LinkedServerSettings. ConvertToCoreModel builds a new core object. It converts each nested
 * credentials and certificate object through that object's own ConvertToCoreModel when it is set,
 * and casts the short credential types to the core enum. ConvertFromCoreModel does the reverse
 * into this existing instance. The secret-name variable collections already have the core type, so
 * both methods pass them across without conversion. A nested member that is null on the source
 * side is skipped, not written as null.
 */
namespace Agility.Sdk.Model.LinkedServers
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.LinkedServers.LinkedServerSettings"/>: the credentials, client
    /// certificates and credential types (a <see cref="DalsaTix.Core.Model.Enumerations.CredentialType"/> sent as a
    /// short) of the current and target servers, the current server's url, whether the link is one-way, and whether
    /// the credentials are stored externally, with the variables naming their secrets.
    /// </summary>
    [DataContract(Name = "LinkedServerSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LinkedServerSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.LinkedServers.LinkedServerSettings>
    {
        /// <summary>
        /// May be null; ConvertToCoreModel then leaves the core member at whatever the core
        /// constructor gave it.
        /// </summary>
        [DataMember(Name = "CurrentServerCredentials", Order = 1, IsRequired = false)]
        public UserCredentials CurrentServerCredentials { get; set; }

        [DataMember(Name = "TargetServerCredentials", Order = 2, IsRequired = false)]
        public UserCredentials TargetServerCredentials { get; set; }

        /// <summary>
        /// Declared with the core type, so this collection goes through both conversion methods as
        /// it is, with no SDK wrapper to convert.
        /// </summary>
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
        /// Converted through CertificateSettings in each direction, and only when non-null.
        /// </summary>
        [DataMember(Name = "CurrentServerClientCertificate", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Authentication.CertificateSettings CurrentServerClientCertificate { get; set; }

        [DataMember(Name = "TargetServerClientCertificate", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Authentication.CertificateSettings TargetServerClientCertificate { get; set; }

        /// <summary>
        /// Holds a CredentialType as its number; the conversion methods cast between the two.
        /// </summary>
        [DataMember(Name = "CurrentServerCredentialType", Order = 8, IsRequired = false)]
        public short CurrentServerCredentialType { get; set; }

        [DataMember(Name = "TargetServerCredentialType", Order = 9, IsRequired = false)]
        public short TargetServerCredentialType { get; set; }

        [DataMember(Name = "CurrentUrl", Order = 10, IsRequired = false)]
        public string CurrentUrl { get; set; }

        /// <summary>
        /// Like every member here, IsRequired is false, so a message without this element leaves
        /// the default false.
        /// </summary>
        [DataMember(Name = "OneWay", Order = 11, IsRequired = false)]
        public bool OneWay { get; set; }

        [DataMember(Name = "CurrentServerCredentialsExternalStorage", Order = 12, IsRequired = false)]
        public bool CurrentServerCredentialsExternalStorage { get; set; }

        [DataMember(Name = "TargetServerCredentialsExternalStorage", Order = 13, IsRequired = false)]
        public bool TargetServerCredentialsExternalStorage { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core settings; a certificate or credentials left null keep the core default.
        /// </summary>
        public DalsaTix.Core.Model.LinkedServers.LinkedServerSettings ConvertToCoreModel()
        {
            // A fresh core object, so any member not assigned below keeps the core constructor's
            // default.
            var coreModelObject = new DalsaTix.Core.Model.LinkedServers.LinkedServerSettings();
            // Each nested object converts itself; the null check means a missing credential set is
            // simply not converted, instead of failing on a null reference.
            if (this.CurrentServerCredentials != null)
            {
                coreModelObject.CurrentServerCredentials = this.CurrentServerCredentials.ConvertToCoreModel();
            }
            if (this.TargetServerCredentials != null)
            {
                coreModelObject.TargetServerCredentials = this.TargetServerCredentials.ConvertToCoreModel();
            }
            // Certificates follow the same rule as credentials: nothing is written to the core
            // object when the SDK side is null.
            if (this.CurrentServerClientCertificate != null)
            {
                coreModelObject.CurrentServerClientCertificate = this.CurrentServerClientCertificate.ConvertToCoreModel();
            }
            if (this.TargetServerClientCertificate != null)
            {
                coreModelObject.TargetServerClientCertificate = this.TargetServerClientCertificate.ConvertToCoreModel();
            }
            // The cast does not check the value. A short of 7 becomes (CredentialType)7 even when
            // the enum names no member with that value.
            coreModelObject.CurrentServerCredentialType = (DalsaTix.Core.Model.Enumerations.CredentialType)this.CurrentServerCredentialType;
            coreModelObject.TargetServerCredentialType = (DalsaTix.Core.Model.Enumerations.CredentialType)this.TargetServerCredentialType;
            coreModelObject.CurrentUrl = this.CurrentUrl;
            coreModelObject.OneWay = this.OneWay;
            coreModelObject.CurrentServerCredentialsExternalStorage = this.CurrentServerCredentialsExternalStorage;
            coreModelObject.TargetServerCredentialsExternalStorage = this.TargetServerCredentialsExternalStorage;
            // Both collections are assigned directly because the property types already match on
            // both sides.
            coreModelObject.CurrentServerCredentialsSecretNameVars = this.CurrentServerCredentialsSecretNameVars;
            coreModelObject.TargetServerCredentialsSecretNameVars = this.TargetServerCredentialsSecretNameVars;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core settings.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.LinkedServers.LinkedServerSettings coreModelObject)
        {
            // Runs before any member of coreModelObject is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A fresh SDK object is created first because ConvertFromCoreModel fills an instance
            // rather than returning one. When the core side is null the branch is skipped, so a
            // value this object already held stays in place.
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
            // Same pattern as the credentials. A certificate already set on this object survives a
            // call with a null core certificate.
            if (coreModelObject.CurrentServerClientCertificate != null)
            {
                this.CurrentServerClientCertificate = new Agility.Sdk.Model.Authentication.CertificateSettings();
                this.CurrentServerClientCertificate.ConvertFromCoreModel(coreModelObject.CurrentServerClientCertificate);
            }
            if (coreModelObject.TargetServerClientCertificate != null)
            {
                this.TargetServerClientCertificate = new Agility.Sdk.Model.Authentication.CertificateSettings();
                this.TargetServerClientCertificate.ConvertFromCoreModel(coreModelObject.TargetServerClientCertificate);
            }
            // The reverse cast: the enum value is stored as its number, so a round trip through
            // the core model gives back the same short.
            this.CurrentServerCredentialType = (short)coreModelObject.CurrentServerCredentialType;
            this.TargetServerCredentialType = (short)coreModelObject.TargetServerCredentialType;
            // The remaining scalar members are copied one for one, mirroring ConvertToCoreModel.
            this.CurrentUrl = coreModelObject.CurrentUrl;
            this.OneWay = coreModelObject.OneWay;
            this.CurrentServerCredentialsExternalStorage = coreModelObject.CurrentServerCredentialsExternalStorage;
            this.TargetServerCredentialsExternalStorage = coreModelObject.TargetServerCredentialsExternalStorage;
        }
    }
}
