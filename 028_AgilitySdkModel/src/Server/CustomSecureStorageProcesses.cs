/*
 * Carries the identities of the four processes used for security keys, credentials and database
 * connections, plus a flag for external key storage, and maps them to and from the core model.
 * ConvertToCoreModel builds a new core object, and ConvertFromCoreModel fills this object in
 * place. In both directions, each non-null process identity is converted by its own conversion
 * method, and null identities are skipped. The flag is always copied.
 */
namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.CustomSecureStorageProcesses"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CustomSecureStorageProcesses", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomSecureStorageProcesses : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.CustomSecureStorageProcesses>
    {
        /// <summary>
        /// Gets or sets the save security key process.
        /// </summary>
        [DataMember(Name = "SaveSecurityKeyProcess", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity SaveSecurityKeyProcess { get; set; }

        /// <summary>
        /// Gets or sets the retrieve security key process.
        /// </summary>
        [DataMember(Name = "RetrieveSecurityKeyProcess", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity RetrieveSecurityKeyProcess { get; set; }

        /// <summary>
        /// Gets or sets the retrieve credentials process.
        /// </summary>
        [DataMember(Name = "RetrieveCredentialsProcess", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity RetrieveCredentialsProcess { get; set; }

        /// <summary>
        /// Gets or sets the retrieve DBconnection process.
        /// </summary>
        [DataMember(Name = "RetrieveDBConnectionProcess", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity RetrieveDBConnectionProcess { get; set; }

        /// <summary>
        /// Gets or sets the external key storage.
        /// </summary>
        [DataMember(Name = "ExternalKeyStorage", Order = 5, IsRequired = false)]
        public bool ExternalKeyStorage { get; set; }

        /// <summary>
        /// Holds any elements the data contract serializer reads that this contract does not
        /// declare, so they are written out again on reserialization; neither conversion method
        /// carries it over to or from the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.CustomSecureStorageProcesses ConvertToCoreModel()
        {
            // A new core object is made on every call, so any process member skipped below keeps
            // the core type's own default.
            var coreModelObject = new DalsaTix.Core.Model.Server.CustomSecureStorageProcesses();
            // A null SDK identity is skipped rather than converted, which avoids a null
            // dereference and leaves the core member unset.
            if (this.SaveSecurityKeyProcess != null)
            {
                coreModelObject.SaveSecurityKeyProcess = this.SaveSecurityKeyProcess.ConvertToCoreModel();
            }
            if (this.RetrieveSecurityKeyProcess != null)
            {
                coreModelObject.RetrieveSecurityKeyProcess = this.RetrieveSecurityKeyProcess.ConvertToCoreModel();
            }
            if (this.RetrieveCredentialsProcess != null)
            {
                coreModelObject.RetrieveCredentialsProcess = this.RetrieveCredentialsProcess.ConvertToCoreModel();
            }
            if (this.RetrieveDBConnectionProcess != null)
            {
                coreModelObject.RetrieveDBConnectionProcess = this.RetrieveDBConnectionProcess.ConvertToCoreModel();
            }
            // The flag is a value type with no null case, so it is copied unconditionally.
            coreModelObject.ExternalKeyStorage = this.ExternalKeyStorage;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.CustomSecureStorageProcesses coreModelObject)
        {
            // This check comes before any assignment, so a null source never leaves this object
            // half filled.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core member does not clear the matching property here. For example, if
            // SaveSecurityKeyProcess is already set and the core value is null, the old identity
            // remains after the call.
            if (coreModelObject.SaveSecurityKeyProcess != null)
            {
                // A new SDK identity replaces any previous instance instead of refilling it, so a
                // reference held elsewhere to the old identity is not changed.
                this.SaveSecurityKeyProcess = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.SaveSecurityKeyProcess.ConvertFromCoreModel(coreModelObject.SaveSecurityKeyProcess);
            }
            if (coreModelObject.RetrieveSecurityKeyProcess != null)
            {
                this.RetrieveSecurityKeyProcess = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.RetrieveSecurityKeyProcess.ConvertFromCoreModel(coreModelObject.RetrieveSecurityKeyProcess);
            }
            if (coreModelObject.RetrieveCredentialsProcess != null)
            {
                this.RetrieveCredentialsProcess = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.RetrieveCredentialsProcess.ConvertFromCoreModel(coreModelObject.RetrieveCredentialsProcess);
            }
            if (coreModelObject.RetrieveDBConnectionProcess != null)
            {
                this.RetrieveDBConnectionProcess = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.RetrieveDBConnectionProcess.ConvertFromCoreModel(coreModelObject.RetrieveDBConnectionProcess);
            }
            // The flag is copied last and always overwritten, unlike the process members above,
            // which are only replaced when non-null.
            this.ExternalKeyStorage = coreModelObject.ExternalKeyStorage;
        }
    }
}
