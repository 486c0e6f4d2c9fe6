namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessAssociation"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessAssociation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessAssociation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessAssociation>
    {
        /// <summary>
        /// Gets or sets the associated by.
        /// </summary>
        [DataMember(Name = "AssociatedBy", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity AssociatedBy { get; set; }

        /// <summary>
        /// Gets or sets the associated process.
        /// </summary>
        [DataMember(Name = "AssociatedProcess", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity AssociatedProcess { get; set; }

        /// <summary>
        /// Gets or sets the association type.
        /// </summary>
        [DataMember(Name = "AssociationType", Order = 3, IsRequired = false)]
        public Int16 AssociationType { get; set; }

        /// <summary>
        /// Gets or sets the usage.
        /// </summary>
        [DataMember(Name = "Usage", Order = 4, IsRequired = false)]
        public string Usage { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessAssociation ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessAssociation();
            if (this.AssociatedBy != null)
            {
                coreModelObject.AssociatedBy = this.AssociatedBy.ConvertToCoreModel();
            }
            if (this.AssociatedProcess != null)
            {
                coreModelObject.AssociatedProcess = this.AssociatedProcess.ConvertToCoreModel();
            }
            coreModelObject.AssociationType = (DalsaTix.Core.Model.Enumerations.AssociatedType)this.AssociationType;
            coreModelObject.Usage = this.Usage;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessAssociation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.AssociatedBy != null)
            {
                this.AssociatedBy = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.AssociatedBy.ConvertFromCoreModel(coreModelObject.AssociatedBy);
            }
            if (coreModelObject.AssociatedProcess != null)
            {
                this.AssociatedProcess = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.AssociatedProcess.ConvertFromCoreModel(coreModelObject.AssociatedProcess);
            }
            this.AssociationType = (Int16)coreModelObject.AssociationType;
            this.Usage = coreModelObject.Usage;
        }
    }
}
