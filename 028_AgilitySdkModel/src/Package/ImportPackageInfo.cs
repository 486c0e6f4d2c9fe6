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
    public class ImportPackageInfo : ICoreModelConvertible<DalsaTix.Core.Model.Package.ImportPackageInfo>, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportPackageInfo" /> class.
        /// </summary>
        public ImportPackageInfo()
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
        public virtual DalsaTix.Core.Model.Package.ImportPackageInfo ConvertToCoreModel()
        {
            // A fresh core object is always returned, so a null property here becomes a null
            // property there rather than an error.
            DalsaTix.Core.Model.Package.ImportPackageInfo coreModel = new DalsaTix.Core.Model.Package.ImportPackageInfo();

            // Process info is optional on the wire (IsRequired = false), so it is converted only
            // when the client sent it.
            if (this.ImportProcessInfo != null)
            {
                coreModel.ImportProcessInfo = new DalsaTix.Core.Model.Processes.ImportProcessInfo();
                // The result of ConvertToCoreModel replaces the instance created on the line
                // above, so only this assignment decides the value.
                coreModel.ImportProcessInfo = this.ImportProcessInfo.ConvertToCoreModel();
            }

            // Form data is also optional; when it is absent the core object's ImportFormData keeps
            // whatever the core constructor gave it.
            if (this.ImportFormData != null)
            {
                if (coreModel.ImportFormData == null)
                {
                    coreModel.ImportFormData = new DalsaTix.Core.Model.Forms.ImportFormData();
                }

                // This assignment overwrites whatever ImportFormData held before, including an
                // instance just created above.
                coreModel.ImportFormData = this.ImportFormData.ConvertToCoreModel();
            }

            return coreModel;
        }

        /// <summary>
        /// Converts from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Package.ImportPackageInfo coreModelObject)
        {
            // Throws when coreModelObject is null, before any property of this object has been
            // touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // ImportProcessInfo is always non-null after this method, even when the core object
            // has no process info; callers may rely on that.
            this.ImportProcessInfo = new Processes.ImportProcessInfo();

            if (coreModelObject.ImportProcessInfo != null)
            {
                this.ImportProcessInfo = new Processes.ImportProcessInfo();
                this.ImportProcessInfo.ConvertFromCoreModel(coreModelObject.ImportProcessInfo);
            }

            // When the core object has no form data, ImportFormData is left as it was, so an
            // earlier value survives a repeated call.
            if (coreModelObject.ImportFormData != null)
            {
                this.ImportFormData = new Forms.ImportFormData3();
                this.ImportFormData.ConvertFromCoreModel(coreModelObject.ImportFormData);
            }
        }
    }
}
