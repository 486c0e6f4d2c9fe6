/*
 * Carries the inputs for fetching a knowledge base search result (a result id, prompt text and an
 * audit flag) and copies them to and from the core inputs type.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    [DataContract(Name = "KBSearchResultInputs", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class KBSearchResultInputs : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.KBSearchResultInputs>
    {
        /// <summary>
        /// New instances start with empty strings instead of null. DataContractSerializer does not
        /// run constructors when it deserializes, so a received message missing these elements
        /// still yields null strings.
        /// </summary>
        public KBSearchResultInputs()
        {
            ResultId = string.Empty;
            AuditConversation = false;
            PromptText = string.Empty;
        }

        #region DataMembers
        /// <summary>
        /// Unique identifier of the result required to get the status results from the Knowledge Base Search PC.
        /// </summary>
        [DataMember(Name = "ResultId", Order = 0, IsRequired = false)]
        public string ResultId { get; set; }

        /// <summary>
        /// Free form query to be resolved by the generative AI model.
        /// </summary>
        [DataMember(Name = "PromptText", Order = 1, IsRequired = false)] 
        public string PromptText { get; set; }

        /// <summary>
        /// Boolean option to true to audit the conversation.
        /// </summary>
        [DataMember(Name = "AuditConversation", Order = 2, IsRequired = false)]
        public bool AuditConversation { get; set; } 
        #endregion

        #region IExtensibleDataObject Members

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Implementation
        public DalsaTix.Core.Model.Integration.RagAI.KBSearchResultInputs ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.RagAI.KBSearchResultInputs()
            {
                ResultId = ResultId,
                PromptText = PromptText,
                AuditConversation = AuditConversation
            };
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.KBSearchResultInputs coreModelObject)
        {
            // Unlike most types here, a null core object is ignored instead of validated, so the
            // current values stay in place; for a new instance these are the constructor defaults.
            // A non-null one overwrites all three, even with null strings.
            if (coreModelObject != null)
            {
                ResultId = coreModelObject.ResultId;
                PromptText = coreModelObject.PromptText;
                AuditConversation = coreModelObject.AuditConversation;
            }
        }
        #endregion
    }
}
