using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Data contract wrapping the provider-specific chunking settings. Only the Azure variant is
    /// carried here.
    /// </summary>
    [DataContract(Name = "RagDocumentChunkingSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagDocumentChunkingSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.RagDocumentChunkingSettings>
    {
        #region Properties

        /// <summary>
        /// Represents the rag document chunking settings specific to Azure.
        /// </summary>
        [DataMember(Name = "AzureRagDocumentChunkingSettings", Order = 0, IsRequired = false)]
        public AzureRagDocumentChunkingSettings AzureRagDocumentChunkingSettings { get; set; }

        #endregion

        #region Implementation of ICoreModelConvertible<out RagDocumentChunkingSettings>

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertToCoreModel is used
        /// to convert an SDK model object to an DalsaTix.Core.Model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Integration.RagAI.RagDocumentChunkingSettings ConvertToCoreModel()
        {
            // The core wrapper is always created, even when the Azure settings are null. The
            // caller therefore gets an empty wrapper, not null.
            var coreModel = new DalsaTix.Core.Model.Integration.RagAI.RagDocumentChunkingSettings();

            if (AzureRagDocumentChunkingSettings != null)
            {
                coreModel.AzureRagDocumentChunkingSettings = AzureRagDocumentChunkingSettings.ConvertToCoreModel();
            }

            return coreModel;
        }

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertFromCoreModel is used
        /// to populate the SDK model object with the values from a DalsaTix.Core.Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.RagDocumentChunkingSettings coreModelObject)
        {
            // Rejects a null source object before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null Azure section leaves the current SDK value untouched rather than resetting it
            // to null.
            if (coreModelObject.AzureRagDocumentChunkingSettings != null)
            {
                AzureRagDocumentChunkingSettings = new AzureRagDocumentChunkingSettings();
                AzureRagDocumentChunkingSettings.ConvertFromCoreModel(coreModelObject.AzureRagDocumentChunkingSettings);
            }
        }
        #endregion

        #region Implementation of IExtensibleDataObject

        /// <summary>
        /// This instance is serializable (using DataContractSerializer)
        /// and stores extra piece of information. The field is part of IExtensibleDataObject
        /// to support serialization.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// Keeps unknown members from newer contract versions across serialization.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        #endregion
    }
}
