/*
 * Maps a per-MIME-type chunking setup between the SDK data contract and its core model
 * counterpart, serialized under the contract name MimeTypeChunkConfiguration. It holds three
 * single chunking configurations and a collection of per-document-type overrides.
 * ConvertToCoreModel builds a new core object from this one, and ConvertFromCoreModel fills this
 * object from a core one. In both directions each nested value is converted by its own conversion
 * method, and null members are skipped rather than copied.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Integration.RagAI;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;

namespace Agility.Sdk.Model.Integration.RagAI
{
    /// <summary>
    /// This specifies the chunking configuration for a MIME Type.
    /// </summary>
    [DataContract(Name = "MimeTypeChunkConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MimeTypeChunkingConfiguration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.MimeTypeChunkingConfiguration>
    {
        /// <summary>
        /// The default chunking configuration.
        /// </summary>
        [DataMember(Name = "DefaultChunkingConfiguration", Order = 0, IsRequired = false)]
        public ChunkingConfiguration DefaultChunkingConfiguration { get; set; }

        /// <summary>
        /// The word chunking configuration for DOCX files when using Document Intelligence chunking.
        /// </summary>
        [DataMember(Name = "WordChunkingConfiguration", Order = 1, IsRequired = false)]
        public ChunkingConfiguration WordChunkingConfiguration { get; set; }

        /// <summary>
        /// The non-capture data configuration for DOCX files when using Document Intelligence chunking.  This is any data not
        /// captured in SDK.
        /// </summary>
        [DataMember(Name = "NonCaptureDataConfiguration", Order = 2, IsRequired = false)]
        public ChunkingConfiguration NonCaptureDataConfiguration { get; set; }

        /// <summary>
        /// A list of document types that have chunking settings that override the default chunking.
        /// </summary>
        [DataMember(Name = "DocumentTypeChunkingConfigurations", Order = 3, IsRequired = false)]
        public DocumentTypeChunkingConfigurationCollection DocumentTypeChunkingConfigurations { get; set; }

        /// <inheritdoc cref="IExtensibleDataObject.ExtensionData"/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc cref="ICoreModelConvertible{TCoreModel}.ConvertToCoreModel()"/>
        public DalsaTix.Core.Model.Integration.RagAI.MimeTypeChunkingConfiguration ConvertToCoreModel()
        {
            // A fresh core object is built on each call, so any member that is null here keeps
            // whatever value the core constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.Integration.RagAI.MimeTypeChunkingConfiguration();

            // Each of the three single configurations is converted only when set, so a null member
            // is never dereferenced and nothing is assigned for it.
            if (this.DefaultChunkingConfiguration != null)
            {
                coreModelObject.DefaultChunkingConfiguration = this.DefaultChunkingConfiguration.ConvertToCoreModel();
            }

            if (this.WordChunkingConfiguration != null)
            {
                coreModelObject.WordChunkingConfiguration = this.WordChunkingConfiguration.ConvertToCoreModel();
            }

            if (this.NonCaptureDataConfiguration != null)
            {
                coreModelObject.NonCaptureDataConfiguration = this.NonCaptureDataConfiguration.ConvertToCoreModel();
            }

            // The override list is not assigned as a whole: each converted item is appended to the
            // collection the new core object already exposes under
            // DocumentTypesChunkingConfigurations. With two overrides here, the core list gains
            // those two entries after anything it held at construction.
            if (this.DocumentTypeChunkingConfigurations != null)
            {
                foreach (var item in this.DocumentTypeChunkingConfigurations.ConvertToCoreModel())
                {
                    coreModelObject.DocumentTypesChunkingConfigurations.Add(item);
                }
            }

            return coreModelObject;
        }

        /// <inheritdoc cref="ICoreModelConvertible{TCoreModel}.ConvertFromCoreModel(TCoreModel)"/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.MimeTypeChunkingConfiguration coreModelObject)
        {
            // The argument is validated before any member is read or written.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // A null core member is skipped, so the matching SDK property keeps its current value
            // instead of being reset. If this object already holds a chunking configuration and
            // the core one is null, the old value stays in place.
            if (coreModelObject.DefaultChunkingConfiguration != null)
            {
                // A new SDK instance is created and then filled from the core member, so the
                // nested conversion writes into an object this class has just made.
                this.DefaultChunkingConfiguration = new ChunkingConfiguration();
                this.DefaultChunkingConfiguration.ConvertFromCoreModel(coreModelObject.DefaultChunkingConfiguration);
            }

            if (coreModelObject.WordChunkingConfiguration != null)
            {
                this.WordChunkingConfiguration = new ChunkingConfiguration();
                this.WordChunkingConfiguration.ConvertFromCoreModel(coreModelObject.WordChunkingConfiguration);
            }

            if (coreModelObject.NonCaptureDataConfiguration != null)
            {
                this.NonCaptureDataConfiguration = new ChunkingConfiguration();
                this.NonCaptureDataConfiguration.ConvertFromCoreModel(coreModelObject.NonCaptureDataConfiguration);
            }

            if (coreModelObject.DocumentTypesChunkingConfigurations != null)
            {
                // The collection is replaced, not merged: a new collection is filled from the core
                // list, and any overrides this object held before are dropped.
                this.DocumentTypeChunkingConfigurations = new DocumentTypeChunkingConfigurationCollection();
                this.DocumentTypeChunkingConfigurations.ConvertFromCoreModel(coreModelObject.DocumentTypesChunkingConfigurations);
            }
        }
    }
}
