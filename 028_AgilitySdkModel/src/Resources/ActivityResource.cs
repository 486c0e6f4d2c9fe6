namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.ActivityResource"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ActivityResource", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityResource : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ActivityResource>
    {
        /// <summary>
        /// Gets or sets the static resource.
        /// </summary>
        [DataMember(Name = "StaticResource", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity StaticResource { get; set; }

        /// <summary>
        /// Gets or sets the sequential order.
        /// </summary>
        [DataMember(Name = "SequentialOrder", Order = 2, IsRequired = false)]
        public short SequentialOrder { get; set; }

        /// <summary>
        /// Gets or sets the excluded.
        /// </summary>
        [DataMember(Name = "Excluded", Order = 3, IsRequired = false)]
        public bool Excluded { get; set; }

        /// <summary>
        /// Gets or sets the dynamic.
        /// </summary>
        [DataMember(Name = "Dynamic", Order = 4, IsRequired = false)]
        public bool Dynamic { get; set; }

        /// <summary>
        /// Gets or sets the dynamic resource variable.
        /// </summary>
        [DataMember(Name = "DynamicResourceVariable", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity DynamicResourceVariable { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 6, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 7, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the delegator resource id.
        /// </summary>
        [DataMember(Name = "DelegatorResourceId", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity DelegatorResourceId { get; set; }

        /// <summary>
        /// Gets or sets the sub node id.
        /// </summary>
        [DataMember(Name = "SubNodeId", Order = 9, IsRequired = false)]
        public short SubNodeId { get; set; }

        /// <summary>
        /// Gets or sets the assigned resource.
        /// </summary>
        [DataMember(Name = "AssignedResource", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity AssignedResource { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Resources.ActivityResource ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.ActivityResource();
            // The core Id and Name are the static resource's: they are set first, a static resource given replaces them.
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            if (this.StaticResource != null)
            {
                coreModelObject.StaticResource = this.StaticResource.ConvertToCoreModel();
            }
            coreModelObject.SequentialOrder = this.SequentialOrder;
            coreModelObject.Excluded = this.Excluded;
            coreModelObject.Dynamic = this.Dynamic;
            if (this.DynamicResourceVariable != null)
            {
                coreModelObject.DynamicResourceVariable = this.DynamicResourceVariable.ConvertToCoreModel();
            }
            if (this.DelegatorResourceId != null)
            {
                coreModelObject.DelegatorResourceId = this.DelegatorResourceId.ConvertToCoreModel();
            }
            coreModelObject.SubNodeId = this.SubNodeId;
            if (this.AssignedResource != null)
            {
                coreModelObject.AssignedResource = this.AssignedResource.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ActivityResource coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.StaticResource != null)
            {
                this.StaticResource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.StaticResource.ConvertFromCoreModel(coreModelObject.StaticResource);
            }
            this.SequentialOrder = coreModelObject.SequentialOrder;
            this.Excluded = coreModelObject.Excluded;
            this.Dynamic = coreModelObject.Dynamic;
            if (coreModelObject.DynamicResourceVariable != null)
            {
                this.DynamicResourceVariable = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.DynamicResourceVariable.ConvertFromCoreModel(coreModelObject.DynamicResourceVariable);
            }
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            if (coreModelObject.DelegatorResourceId != null)
            {
                this.DelegatorResourceId = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.DelegatorResourceId.ConvertFromCoreModel(coreModelObject.DelegatorResourceId);
            }
            this.SubNodeId = coreModelObject.SubNodeId;
            if (coreModelObject.AssignedResource != null)
            {
                this.AssignedResource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.AssignedResource.ConvertFromCoreModel(coreModelObject.AssignedResource);
            }
        }
    }
}
