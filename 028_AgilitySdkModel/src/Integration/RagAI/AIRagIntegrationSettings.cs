/*
 * Holds the settings of one RAG integration as a data contract and converts them to and from the
 * core model settings. The settings are its configuration, site identity, ID, last-modifying
 * resource, resource access tokens and an index deletion flag. Each nested object is converted by
 * its own ConvertToCoreModel or ConvertFromCoreModel, and only when it is non-null, while ID and
 * DeleteIndexes are copied as values. The two directions are not exact mirrors for the access
 * tokens: the outbound conversion always produces a collection, while the inbound one assigns only
 * when the core side has one.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Search;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Integration.RagAI
{
    [DataContract(Name = "AIRagIntegrationSettings", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AIRagIntegrationSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.AIRagIntegrationSettings>
    {
        /// <summary>
        /// Backing store for ExtensionData, which holds elements that this type does not declare so
        /// they are written back out unchanged.
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject extensionDataObjectvalue;

        #region DataMembers

        /// <summary>
        /// RAG Configuration containing LLM and Vector DB connectivity.
        /// </summary>
        [DataMember(Name = "RagConfigurationSettings", Order = 0, IsRequired = false)]
        public RagConfigurationSettings RagConfigurationSettings { get; set; }

        //To be used internally, only set by the server
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public IntegrationSiteIdentity Identity { get; set; }

        /// <summary>
        /// Unique identifier of the RAG Integration object
        /// </summary>
        [DataMember(Name = "ID", Order = 2, IsRequired = false)]
        public string ID { get; set; }

        //To be used internally, only set by the server
        [DataMember(Name = "LastModifiedResource", Order = 3, IsRequired = false)]
        public ResourceIdentity LastModifiedResource { get; set; }
        
        /// <summary>
        /// In ConvertToCoreModel each item is converted to the core access type one by one, but on
        /// the way back the whole collection is converted in one ConvertFromCoreModel call.
        /// </summary>
        [DataMember(Name ="ResourceAccessTokens", Order = 4, IsRequired = false)]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// A plain bool, so an absent element deserializes as false; it is copied directly in both
        /// conversions.
        /// </summary>
        [DataMember(Name = "DeleteIndexes", Order = 5, IsRequired = false)]
        public bool DeleteIndexes { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        #endregion
        
        public DalsaTix.Core.Model.Integration.RagAI.AIRagIntegrationSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.RagAI.AIRagIntegrationSettings ragAiIntegrationSettings = new DalsaTix.Core.Model.Integration.RagAI.AIRagIntegrationSettings();

            if (this.RagConfigurationSettings != null)
                ragAiIntegrationSettings.RagConfigurationSettings = this.RagConfigurationSettings.ConvertToCoreModel();
            if (this.Identity != null)
                ragAiIntegrationSettings.Identity = this.Identity.ConvertToCoreModel();


            ragAiIntegrationSettings.ID = this.ID;

            if (this.LastModifiedResource != null)
                ragAiIntegrationSettings.LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel();
            
            // The core token collection is created before the null check, so a null
            // ResourceAccessTokens reaches the core model as an empty collection, never as null.
            // Converting that back yields an empty collection rather than the original null.
            ragAiIntegrationSettings.ResourceAccessTokens = new DalsaTix.Core.Model.Resources.ResourceAccessCollection();
            if (this.ResourceAccessTokens != null)
            {
                foreach (var resourceAccess in this.ResourceAccessTokens)
                    ragAiIntegrationSettings.ResourceAccessTokens.Add(resourceAccess.ConvertToCoreModel());
            }

            ragAiIntegrationSettings.DeleteIndexes = this.DeleteIndexes;

            return ragAiIntegrationSettings;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.AIRagIntegrationSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Nested members are replaced with newly created SDK objects filled from the core
            // values. A null core member leaves the matching property as it was, so this method
            // never clears a nested member.
            if (coreModelObject.RagConfigurationSettings != null)
            {
                this.RagConfigurationSettings = new RagConfigurationSettings();
                this.RagConfigurationSettings.ConvertFromCoreModel(coreModelObject.RagConfigurationSettings);
            }
            if (coreModelObject.Identity != null)
            {
                this.Identity = new IntegrationSiteIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            this.ID = coreModelObject.ID;

            if (coreModelObject.LastModifiedResource != null)
            {
                this.LastModifiedResource = new ResourceIdentity();
                this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
            }

            if (coreModelObject.ResourceAccessTokens != null)
            {
                this.ResourceAccessTokens = new ResourceAccessCollection();
                this.ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);
            }

            this.DeleteIndexes = coreModelObject.DeleteIndexes;
        }
    }
}
