/*
 * Names the process and the custom service tied to index field enrichment, as a data contract. It
 * converts both identities to and from the core model, each through its own conversion methods and
 * only when it is present.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    [DataContract(Name = "IndexFieldEnrichmentSettings", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class IndexFieldEnrichmentSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.IndexFieldEnrichmentSettings>
    {
        #region DataMembers

        /// <summary>
        /// Both members are identity objects that refer to a process and a custom service; either
        /// may be missing from a message and is then null.
        /// </summary>
        [DataMember(Name = "Process", Order = 0, IsRequired = false)]
        public Sdk.Model.Processes.ProcessIdentity Process { get; set; }

        [DataMember(Name = "CustomService", Order = 1, IsRequired = false)]
        public Sdk.Model.Activities.CustomServiceIdentity CustomService { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        #endregion


        #region ICoreModelConvertible Implementation
        public DalsaTix.Core.Model.Integration.RagAI.IndexFieldEnrichmentSettings ConvertToCoreModel()
        {
            var indexFieldEnrichmentSettings = new DalsaTix.Core.Model.Integration.RagAI.IndexFieldEnrichmentSettings();

            // Each identity is checked separately, so one may be set without the other; a null one
            // is left unassigned on the core object.
            if (this.Process != null)
                indexFieldEnrichmentSettings.Process = this.Process.ConvertToCoreModel();

            if(this.CustomService != null)
                indexFieldEnrichmentSettings.CustomService = this.CustomService.ConvertToCoreModel();

            return indexFieldEnrichmentSettings;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.IndexFieldEnrichmentSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // New SDK identity objects are created before filling, so this object does not hold
            // the core model's identity instances. A null core identity leaves the current value
            // here untouched.
            if (coreModelObject.Process != null)
            {
                this.Process = new Sdk.Model.Processes.ProcessIdentity();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }

            if( coreModelObject.CustomService != null)
            {
                this.CustomService = new Sdk.Model.Activities.CustomServiceIdentity();
                this.CustomService.ConvertFromCoreModel(coreModelObject.CustomService);
            }
        }
        #endregion
    }
}
