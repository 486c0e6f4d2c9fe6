namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// AddIn entity.
    /// </summary>
    [DataContract(Name = "AddIn", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AddIn : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.AddIn>
    {
        /// <summary>
        /// Gets or sets the add-In's identity.
        /// </summary>
        [DataMember(Name = "Ref", Order = 1, IsRequired = false)]
        public AddInIdentity AddInIdentity { get; set; }

        /// <summary>
        /// Gets or sets assembly load type.
        /// </summary>
        [DataMember(Name = "AssemblyLoadType", Order = 2, IsRequired = false)]
        public short AssemblyLoadType { get; set; }

        /// <summary>
        /// Gets or sets name of the assembly.
        /// </summary>
        [DataMember(Name = "AssemblyName", Order = 3, IsRequired = false)]
        public string AssemblyName { get; set; }

        /// <summary>
        /// Gets or sets display name of the add-In
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 4, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets add-In's type
        /// </summary>
        [DataMember(Name = "AddInType", Order = 5, IsRequired = false)]
        public short AddInType { get; set; }

        /// <summary>
        /// Gets or sets class name of the add-In
        /// </summary>
        [DataMember(Name = "ClassName", Order = 6, IsRequired = false)]
        public string ClassName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the add-In is private (Not shared) or public (Shared)
        /// </summary>
        [DataMember(Name = "Private", Order = 7, IsRequired = false)]
        public bool Private { get; set; }

        /// <summary>
        /// Gets or sets file path of the add-In (which holds add In)
        /// </summary>
        [DataMember(Name = "FilePath", Order = 8, IsRequired = false)]
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets add-In's assembly id
        /// </summary>
        [DataMember(Name = "AssemblyId", Order = 9, IsRequired = false)]
        public string AssemblyId { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.AddIn ConvertToCoreModel()
        {
            // AddInIdentity must be non-null here, because it is dereferenced three times. The
            // core Id and Name are taken from the identity, so they always match it. AddInType is
            // cast straight to the core enum, so a number with no matching member is passed on
            // rather than rejected.
            return new DalsaTix.Core.Model.Server.AddIn
            {
                AddInIdentity = this.AddInIdentity.ConvertToCoreModel(),
                Id = this.AddInIdentity.Id,
                AssemblyLoadType = this.AssemblyLoadType,
                AssemblyName = this.AssemblyName,
                DisplayName = this.DisplayName,
                Name = this.AddInIdentity.Name,
                AddInType = (DalsaTix.Core.Model.Enumerations.AddInType)this.AddInType,
                ClassName = this.ClassName,
                Private = this.Private,
                FilePath = this.FilePath,
                AssemblyId = this.AssemblyId
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.AddIn coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            // An existing identity is reused and overwritten in place, not replaced. Any reference
            // already held to it sees the new Id and Name.
            if (this.AddInIdentity == null)
            {
                this.AddInIdentity = new AddInIdentity();
            }

            // The core object's own Id and Name are not read. Those values reach this object only
            // through the core identity, which AddInIdentity checks for null itself.
            this.AddInIdentity.ConvertFromCoreModel(coreModelObject.AddInIdentity);
            this.AssemblyLoadType = coreModelObject.AssemblyLoadType;
            this.AssemblyName = coreModelObject.AssemblyName;
            this.DisplayName = coreModelObject.DisplayName;
            // The enum is narrowed to short, so the wire carries only its numeric value.
            this.AddInType = (short)coreModelObject.AddInType;
            this.ClassName = coreModelObject.ClassName;
            this.Private = coreModelObject.Private;
            this.FilePath = coreModelObject.FilePath;
            this.AssemblyId = coreModelObject.AssemblyId;
        }
    }

    /// <summary>
    /// Clients see the contract name AddInCollection. Renaming it changes the wire contract.
    /// </summary>
    [CollectionDataContract(Name = "AddInCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AddInCollection : BaseCollection<AddIn, DalsaTix.Core.Model.Server.AddIn>
    {
    }
}
