/*
 * Holds how documents are split into chunks (a chunking type, an overlap percentage and a maximum
 * chunk size, all as 16-bit integers) and converts them to and from the core chunking
 * configuration, where the type is an enumeration.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    /// <summary>
    /// The contract name is ChunkConfiguration, not the class name, so that is the element name
    /// serialized messages use.
    /// </summary>
    [DataContract(Name = "ChunkConfiguration", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ChunkingConfiguration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.ChunkingConfiguration>
    {
        #region DataMembers
        [DataMember(Name = "ChunkingType", Order = 0, IsRequired = false)]
        public Int16 ChunkingType { get; set; }

        [DataMember(Name = "OverlappingCharactersPercentage", Order = 1, IsRequired = false)]
        public Int16 OverlappingCharactersPercentage { get; set; }

        [DataMember(Name = "MaximumChunkSize", Order = 2, IsRequired = false)]
        public Int16 MaximumChunkSize { get; set; }

        #endregion
        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }


        #endregion

        #region ICoreModelConvertible Implementation
        public DalsaTix.Core.Model.Integration.RagAI.ChunkingConfiguration ConvertToCoreModel()
        {
            // The short ChunkingType is cast straight to the enum without a range check, so any
            // number passes through whether or not it is a defined member; for example, 2 becomes
            // the enum value 2.
            return new DalsaTix.Core.Model.Integration.RagAI.ChunkingConfiguration()
            {
                ChunkingType = (DalsaTix.Core.Model.Enumerations.DocumentChunkingType)ChunkingType,
                MaximumChunkSize = MaximumChunkSize,
                OverlappingCharactersPercentage = OverlappingCharactersPercentage
            };
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.ChunkingConfiguration coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            ChunkingType = (Int16)coreModelObject.ChunkingType;
            OverlappingCharactersPercentage = coreModelObject.OverlappingCharactersPercentage;
            MaximumChunkSize = coreModelObject.MaximumChunkSize;
        }
        #endregion
    }
}
