namespace Agility.Sdk.Model.Package
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Class that holds Process and Form information used on Import
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportPackageInfoResponse : ICoreModelConvertible<DalsaTix.Core.Model.Package.ImportPackageInfoResponse>, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportPackageInfoResponse" /> class.
        /// </summary>
        public ImportPackageInfoResponse()
        {
        }

        /// <summary>
        /// Gets or sets the Process Information
        /// </summary>
        [DataMember(Name = "ImportProcessInfo", Order = 1, IsRequired = false)]
        public Processes.ImportProcessInfo ImportProcessInfo { get; set; }

        /// <summary>
        /// Gets or sets the Form Data
        /// </summary>
        [DataMember(Name = "ImportFormData", Order = 2, IsRequired = false)]
        public Forms.ImportFormData3 ImportFormData { get; set; }

        /// <summary>
        /// Gets or sets The Extension Data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Conversion to Core Object
        /// </summary>
        /// <returns>
        /// Core model Representation of object.
        /// It is a one line summary of the method.
        /// </returns>
        public virtual DalsaTix.Core.Model.Package.ImportPackageInfoResponse ConvertToCoreModel()
        {
            // Mirrors ImportPackageInfo: a new core response is built on each call and only
            // non-null parts are copied.
            DalsaTix.Core.Model.Package.ImportPackageInfoResponse coreModel = new DalsaTix.Core.Model.Package.ImportPackageInfoResponse();

            // Process info is optional on the wire, so it is converted only when present.
            if (this.ImportProcessInfo != null)
            {
                coreModel.ImportProcessInfo = new DalsaTix.Core.Model.Processes.ImportProcessInfo();
                // The converted value replaces the instance created on the line above.
                coreModel.ImportProcessInfo = this.ImportProcessInfo.ConvertToCoreModel();
            }

            // Form data is optional; when it is absent the core response keeps its constructor
            // default.
            if (this.ImportFormData != null)
            {
                if (coreModel.ImportFormData == null)
                {
                    coreModel.ImportFormData = new DalsaTix.Core.Model.Forms.ImportFormData();
                }

                // The converted form data overwrites anything assigned above.
                coreModel.ImportFormData = this.ImportFormData.ConvertToCoreModel();
            }

            return coreModel;
        }

        /// <summary>
        /// Converts from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Package.ImportPackageInfoResponse coreModelObject)
        {
            // Throws on a null core object before any property is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // ImportProcessInfo ends up non-null even when the core response carries no process
            // info.
            this.ImportProcessInfo = new Processes.ImportProcessInfo();

            if (coreModelObject.ImportProcessInfo != null)
            {
                this.ImportProcessInfo = new Processes.ImportProcessInfo();
                this.ImportProcessInfo.ConvertFromCoreModel(coreModelObject.ImportProcessInfo);
            }

            // When the core object has no form data, the existing ImportFormData is kept
            // unchanged.
            if (coreModelObject.ImportFormData != null)
            {
                this.ImportFormData = new Forms.ImportFormData3();
                this.ImportFormData.ConvertFromCoreModel(coreModelObject.ImportFormData);
            }
        }
   }
}
