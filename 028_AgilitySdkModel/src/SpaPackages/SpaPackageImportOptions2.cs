namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions2"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SpaPackageImportOptions2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageImportOptions2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions2>
    {
        /// <summary>
        /// Gets or sets the process import options.
        /// </summary>
        [DataMember(Name = "ProcessImportOptions", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessImportOptions ProcessImportOptions { get; set; }

        /// <summary>
        /// Gets or sets the form import options.
        /// </summary>
        [DataMember(Name = "FormImportOptions", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormImportOptions FormImportOptions { get; set; }

        /// <summary>
        /// Gets or sets the overwrite non versioned items.
        /// </summary>
        [DataMember(Name = "OverwriteNonVersionedItems", Order = 3, IsRequired = false)]
        public bool OverwriteNonVersionedItems { get; set; }

        /// <summary>
        /// Gets or sets the overwrite existing server variables.
        /// </summary>
        [DataMember(Name = "OverwriteExistingServerVariables", Order = 4, IsRequired = false)]
        public bool OverwriteExistingServerVariables { get; set; }

        /// <summary>
        /// Gets or sets the system export options.
        /// </summary>
        [DataMember(Name = "SystemExportOptions", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Server.SystemExportOptions SystemExportOptions { get; set; }

        /// <summary>
        /// Gets or sets the spa package import type.
        /// </summary>
        [DataMember(Name = "SpaPackageImportType", Order = 6, IsRequired = false)]
        public Int16 SpaPackageImportType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions2 ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions2();
            if (this.ProcessImportOptions != null)
            {
                coreModelObject.ProcessImportOptions = this.ProcessImportOptions.ConvertToCoreModel();
            }
            if (this.FormImportOptions != null)
            {
                coreModelObject.FormImportOptions = this.FormImportOptions.ConvertToCoreModel();
            }
            coreModelObject.OverwriteNonVersionedItems = this.OverwriteNonVersionedItems;
            coreModelObject.OverwriteExistingServerVariables = this.OverwriteExistingServerVariables;
            if (this.SystemExportOptions != null)
            {
                coreModelObject.SystemExportOptions = this.SystemExportOptions.ConvertToCoreModel();
            }
            coreModelObject.SpaPackageImportType = (DalsaTix.Core.Model.Enumerations.SpaPackageImportType)this.SpaPackageImportType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions2 coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ProcessImportOptions != null)
            {
                this.ProcessImportOptions = new Agility.Sdk.Model.Processes.ProcessImportOptions();
                this.ProcessImportOptions.ConvertFromCoreModel(coreModelObject.ProcessImportOptions);
            }
            if (coreModelObject.FormImportOptions != null)
            {
                this.FormImportOptions = new Agility.Sdk.Model.Forms.FormImportOptions();
                this.FormImportOptions.ConvertFromCoreModel(coreModelObject.FormImportOptions);
            }
            this.OverwriteNonVersionedItems = coreModelObject.OverwriteNonVersionedItems;
            this.OverwriteExistingServerVariables = coreModelObject.OverwriteExistingServerVariables;
            if (coreModelObject.SystemExportOptions != null)
            {
                this.SystemExportOptions = new Agility.Sdk.Model.Server.SystemExportOptions();
                this.SystemExportOptions.ConvertFromCoreModel(coreModelObject.SystemExportOptions);
            }
            this.SpaPackageImportType = (Int16)coreModelObject.SpaPackageImportType;
        }
    }
}
