using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Data contract for one document search configuration. It bundles the chunking, storage/search
    /// and provider settings with the three type selectors that pick among them.
    /// </summary>
    [DataContract(Name = "RagConfigurationSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagConfigurationSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.RagConfigurationSettings>
    {
        #region Constructors

        /// <summary>
        /// Needed by callers that build the object and then fill it through ConvertFromCoreModel.
        /// </summary>
        public RagConfigurationSettings()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Display friendly name for the AIRagDocumentChunkConfiguration.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 0, IsRequired = false)]
        public String DisplayName { get; set; }

        /// <summary>
        /// Description used for display, UI, documentation, etc. purposes.
        /// </summary>
        [DataMember(Name = "Description", Order = 1, IsRequired = false)]
        public String Description { get; set; }

        /// <summary>
        /// Settings Used for Chunking Rag Documents.
        /// </summary>
        [DataMember(Name = "RagDocumentChunkingSettings", Order = 2, IsRequired = false)]
        public RagDocumentChunkingSettings RagDocumentChunkingSettings { get; set; }

        /// <summary>
        /// Settings used for Storage and searching.
        /// </summary>
        [DataMember(Name = "RagDocumentStorageSearchSettings", Order = 3, IsRequired = false)]
        public RagDocumentStorageSearchSettings RagDocumentStorageSearchSettings { get; set; }

        /// <summary>
        /// Settings used for retrieving information from AIProvider.
        /// </summary>
        [DataMember(Name = "RagAIProviderSearchSettings", Order = 4, IsRequired = false)]
        public RagAIProviderSearchSettings RagAIProviderSearchSettings { get; set; }

        /// <summary>
        /// Identifies the Ai Rag Document Chunker Type
        /// </summary>
        [DataMember(Name = "AIRagDocumentChunkerType", Order = 5, IsRequired = false)]
        public Int16 AIRagDocumentChunkerType { get; set; }

        /// <summary>
        /// Identifies the AI Rag Storage Type
        /// </summary>
        [DataMember(Name = "AIRagStorageType", Order = 6, IsRequired = false)]
        public Int16 AIRagStorageType { get; set; }

        /// <summary>
        /// Identifies the AI Rag Search Type
        /// </summary>
        [DataMember(Name = "AIRagSearchType", Order = 7, IsRequired = false)]
        public Int16 AIRagSearchType { get; set; }

        #endregion

        #region Implementation of ICoreModelConvertible<out RagConfigurationSettings>
        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertToCoreModel is used
        /// to convert an SDK model object to an DalsaTix.Core.Model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Integration.RagAI.RagConfigurationSettings ConvertToCoreModel()
        {
            // A fresh core object is built on every call, so changes to it never reach this SDK
            // object.
            var coreModel = new DalsaTix.Core.Model.Integration.RagAI.RagConfigurationSettings();
            coreModel.DisplayName = DisplayName;
            coreModel.Description = Description;

            // A null section stays null on the core side instead of becoming an empty settings
            // object.
            if (RagDocumentChunkingSettings != null)
            {
                coreModel.RagDocumentChunkingSettings = RagDocumentChunkingSettings.ConvertToCoreModel();
            }

            if (RagDocumentStorageSearchSettings != null)
            {
                coreModel.RagDocumentStorageSearchSettings = RagDocumentStorageSearchSettings.ConvertToCoreModel();
            }

            if (RagAIProviderSearchSettings != null)
            {
                coreModel.RagAIProviderSearchSettings = RagAIProviderSearchSettings.ConvertToCoreModel();
            }

            // The Int16 values are cast straight to the core enums with no range check, so an
            // undefined number passes through as an unnamed enum value. A missing member
            // deserializes as 0 and maps to the enum member whose value is 0.
            coreModel.AIRagDocumentChunkerType = (DalsaTix.Core.Model.Enumerations.AIRagDocumentChunkerType)AIRagDocumentChunkerType;
            coreModel.AIRagStorageType = (DalsaTix.Core.Model.Enumerations.AIRagStorageType)AIRagStorageType;
            coreModel.AIRagSearchType = (DalsaTix.Core.Model.Enumerations.AIRagSearchType)AIRagSearchType;

            return coreModel;
        }

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertFromCoreModel is used
        /// to populate the SDK model object with the values from a DalsaTix.Core.Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.RagConfigurationSettings coreModelObject)
        {
            // Throws when the core object is null, before any property is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DisplayName = coreModelObject.DisplayName;
            Description = coreModelObject.Description;

            // When the core section is null the existing SDK section is left as it was, not
            // cleared. Reusing one instance for several conversions can therefore keep stale
            // sections.
            if (coreModelObject.RagDocumentChunkingSettings != null)
            {
                RagDocumentChunkingSettings = new RagDocumentChunkingSettings();
                RagDocumentChunkingSettings.ConvertFromCoreModel(coreModelObject.RagDocumentChunkingSettings);
            }

            if (coreModelObject.RagDocumentStorageSearchSettings != null)
            {
                RagDocumentStorageSearchSettings = new RagDocumentStorageSearchSettings();
                RagDocumentStorageSearchSettings.ConvertFromCoreModel(coreModelObject.RagDocumentStorageSearchSettings);
            }

            if (coreModelObject.RagAIProviderSearchSettings != null)
            {
                RagAIProviderSearchSettings = new RagAIProviderSearchSettings();
                RagAIProviderSearchSettings.ConvertFromCoreModel(coreModelObject.RagAIProviderSearchSettings);
            }

            // The enums are narrowed to short. This round-trips only while every enum value fits
            // in Int16.
            AIRagDocumentChunkerType = (short)coreModelObject.AIRagDocumentChunkerType;
            AIRagStorageType = (short)coreModelObject.AIRagStorageType;
            AIRagSearchType = (short)coreModelObject.AIRagSearchType;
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
        /// Holds members that this contract version does not know, so they survive a deserialize
        /// and serialize round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        #endregion
    }
}
