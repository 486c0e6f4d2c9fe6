namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.LoopInput"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LoopInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LoopInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.LoopInput>
    {
        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 1, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the number of columns.
        /// </summary>
        [DataMember(Name = "NumberOfColumns", Order = 2, IsRequired = false)]
        public int NumberOfColumns { get; set; }

        /// <summary>
        /// Gets or sets the start index.
        /// </summary>
        [DataMember(Name = "StartIndex", Order = 3, IsRequired = false)]
        public int StartIndex { get; set; }

        /// <summary>
        /// Gets or sets the variable mappings.
        /// </summary>
        [DataMember(Name = "VariableMappings", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Variables.ComplexVarColumnMappingCollection VariableMappings { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.LoopInput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.LoopInput();
            coreModelObject.FolderId = this.FolderId;
            coreModelObject.NumberOfColumns = this.NumberOfColumns;
            coreModelObject.StartIndex = this.StartIndex;
            if (this.VariableMappings != null)
            {
                coreModelObject.VariableMappings = new DalsaTix.Core.Model.Variables.ComplexVarColumnMappingCollection();
                this.VariableMappings.ConvertCollectionToCoreModel(coreModelObject.VariableMappings);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.LoopInput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FolderId = coreModelObject.FolderId;
            this.NumberOfColumns = coreModelObject.NumberOfColumns;
            this.StartIndex = coreModelObject.StartIndex;
            if (coreModelObject.VariableMappings != null)
            {
                this.VariableMappings = new Agility.Sdk.Model.Variables.ComplexVarColumnMappingCollection();
                this.VariableMappings.ConvertFromCoreModel(coreModelObject.VariableMappings);
            }
        }
    }
}
