namespace Agility.Sdk.Model.Integration.CCM
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDataBackboneFieldSet"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CCMDataBackboneFieldSet", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDataBackboneFieldSet : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMDataBackboneFieldSet>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the field set type.
        /// </summary>
        [DataMember(Name = "FieldSetType", Order = 2, IsRequired = false)]
        public string FieldSetType { get; set; }

        /// <summary>
        /// Gets or sets the field sets.
        /// </summary>
        [DataMember(Name = "FieldSets", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Integration.CCM.CCMDataBackboneFieldSetCollection FieldSets { get; set; }

        /// <summary>
        /// Gets or sets the is collection.
        /// </summary>
        [DataMember(Name = "IsCollection", Order = 4, IsRequired = false)]
        public bool IsCollection { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.CCMDataBackboneFieldSet ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CCM.CCMDataBackboneFieldSet();
            coreModelObject.Name = this.Name;
            coreModelObject.FieldSetType = this.FieldSetType;
            if (this.FieldSets != null)
            {
                coreModelObject.FieldSets = new DalsaTix.Core.Model.Integration.CCM.CCMDataBackboneFieldSetCollection();
                this.FieldSets.ConvertCollectionToCoreModel(coreModelObject.FieldSets);
            }
            coreModelObject.IsCollection = this.IsCollection;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMDataBackboneFieldSet coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.FieldSetType = coreModelObject.FieldSetType;
            if (coreModelObject.FieldSets != null)
            {
                this.FieldSets = new Agility.Sdk.Model.Integration.CCM.CCMDataBackboneFieldSetCollection();
                this.FieldSets.ConvertFromCoreModel(coreModelObject.FieldSets);
            }
            this.IsCollection = coreModelObject.IsCollection;
        }
    }
}
