using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Data contract wrapping the provider-specific storage and search settings. Only the Azure
    /// variant is carried here.
    /// </summary>
    [DataContract(Name = "RagDocumentStorageSearchSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagDocumentStorageSearchSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.RagDocumentStorageSearchSettings>
    {
        #region Properties

        /// <summary>
        /// Represents the rag document storage and search settings specific to Azure.
        /// </summary>
        [DataMember(Name = "AzureRagDocumentStorageSearchSettings", Order = 0, IsRequired = false)]
        public AzureRagDocumentStorageSearchSettings AzureRagDocumentStorageSearchSettings { get; set; }

        #endregion

        #region Implementation of ICoreModelConvertible<out RagDocumentStorageSearchSettings>

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertToCoreModel is used
        /// to convert an SDK model object to an DalsaTix.Core.Model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Integration.RagAI.RagDocumentStorageSearchSettings ConvertToCoreModel()
        {
            // Always returns a core wrapper. Its Azure section stays null when this object has
            // none.
            var coreModel = new DalsaTix.Core.Model.Integration.RagAI.RagDocumentStorageSearchSettings();

            if (AzureRagDocumentStorageSearchSettings != null)
            {
                coreModel.AzureRagDocumentStorageSearchSettings = AzureRagDocumentStorageSearchSettings.ConvertToCoreModel();
            }

            return coreModel;
        }

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertFromCoreModel is used
        /// to populate the SDK model object with the values from a DalsaTix.Core.Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.RagDocumentStorageSearchSettings coreModelObject)
        {
            // Rejects a null source object before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the core Azure section is null, any value already on this object is kept.
            if (coreModelObject.AzureRagDocumentStorageSearchSettings != null)
            {
                AzureRagDocumentStorageSearchSettings = new AzureRagDocumentStorageSearchSettings();
                AzureRagDocumentStorageSearchSettings.ConvertFromCoreModel(coreModelObject.AzureRagDocumentStorageSearchSettings);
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
