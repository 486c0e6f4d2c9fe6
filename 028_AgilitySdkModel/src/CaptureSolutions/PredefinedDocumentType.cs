namespace Agility.Sdk.Model.CaptureSolutions
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.CaptureSolutions;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Capture;
    using Agility.Common.Validation;

    /// <summary>
    /// PredefinedDocumentType
    /// </summary>
    [DataContract(Name = "PredefinedDocumentType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PredefinedDocumentType : IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.CaptureSolutions.PredefinedDocumentType>
    {
        /// <summary>
        /// Initializes a new instance of the PredefinedDocumentType class.
        /// </summary>
        public PredefinedDocumentType()
        {
            // Name and Description default to empty strings. Fields and RequiredLicense start as
            // empty objects rather than null.
            this.Name = string.Empty;
            this.Description = string.Empty;
            this.IsPremium = false;
            this.Fields = new PredefinedFieldCollection();
            this.RequiredLicense = new LicenseIdentity();
        }

        /// <summary>
        /// Gets or sets the Name of the Predefined Document.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Description of the Predefined Document.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the Predefined Documents is a premium one.
        /// </summary>
        [DataMember(Name = "IsPremium", Order = 3, IsRequired = false)]
        public bool IsPremium
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Fields of the Predefined Document.
        /// </summary>
        [DataMember(Name = "Fields", Order = 4, IsRequired = false)]
        public PredefinedFieldCollection Fields
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the required license/s.
        /// </summary>
        [DataMember(Name = "RequiredLicense", Order = 5, IsRequired = false)]
        public LicenseIdentity RequiredLicense
        {
            get;
            set;
        }
        
        /// <summary>
        /// Data Contract extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Convers the data contract object to the respective core object.
        /// </summary>
        /// <returns>Converted object instance as Core Model.</returns>
        public global::DalsaTix.Core.Model.CaptureSolutions.PredefinedDocumentType ConvertToCoreModel()
        {
            global::DalsaTix.Core.Model.CaptureSolutions.PredefinedDocumentType coreModel = new global::DalsaTix.Core.Model.CaptureSolutions.PredefinedDocumentType();
            coreModel.Name = this.Name;
            coreModel.Description = this.Description;
            coreModel.IsPremium = this.IsPremium;
            // Replaces a null Fields on this object itself, so a conversion to core also changes
            // the source object.
            if (this.Fields == null)
            {
                this.Fields = new PredefinedFieldCollection();
            }

            foreach (global::DalsaTix.Core.Model.CaptureSolutions.PredefinedField field in this.Fields.ConvertToCoreModel())
            {
                // Fields are appended to the core object's own collection, which must already
                // exist from the core constructor.
                coreModel.Fields.Add(field);
            }

            // A null license leaves the core RequiredLicense at its default.
            if (RequiredLicense != null)
            {
                coreModel.RequiredLicense = RequiredLicense.ConvertToCoreModel();
            }

            return coreModel;
        }

        /// <summary>
        /// Converts the core model object to the respective data contract object.
        /// </summary>
        /// <param name="coreModelObject">Instance of a core object.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.CaptureSolutions.PredefinedDocumentType coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
            this.IsPremium = coreModelObject.IsPremium;
            if(coreModelObject.Fields == null)
            {
                // Writes an empty collection into the core argument, so the caller's core object
                // is changed as a side effect.
                coreModelObject.Fields = new global::DalsaTix.Core.Model.CaptureSolutions.PredefinedFieldCollection();
            }
            if (this.Fields == null)
            {
                this.Fields = new PredefinedFieldCollection();
            }
            // Converts into the existing collection. Whether earlier entries are kept depends on
            // the BaseCollection conversion.
            this.Fields.ConvertFromCoreModel(coreModelObject.Fields);
            if (coreModelObject.RequiredLicense != null)
            {
                // A new license is made only when one is present. A null core license keeps the
                // constructor's empty LicenseIdentity and does not produce null.
                RequiredLicense = new LicenseIdentity();
                RequiredLicense.ConvertFromCoreModel(coreModelObject.RequiredLicense);
            }
        }
    }
}
