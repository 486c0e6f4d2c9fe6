namespace Agility.Sdk.Model.Integration
{
    using Agility.Common.Validation;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This class has the contract definition of Integration Template
    /// Represents the integration template data.
    /// </summary>
    [DataContract(Name = "IntegrationTemplateData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationTemplateData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.IntegrationTemplateData>
    {
        /// <summary>
        /// ExtensionDataObject
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets the Name of the template.
        /// </summary>
        /// <value>Represents the name of the template.</value>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public string TemplateTitle { get; set; }

        /// <summary>
        /// Gets or sets the Value of the template.
        /// </summary>
        /// <value>Represents the absolute path of the template.</value>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1056:UriPropertiesShouldNotBeStrings",
            Justification = "This is valid")]
        [DataMember(Name = "TemplateName", Order = 2, IsRequired = false)]
        public string TemplateName { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or Sets the ExtensionData.
        /// </summary>
        /// <value>Represents the extension data object value.</value>
        public ExtensionDataObject ExtensionData
        {
            // Holds members sent by the server that this contract does not define, so they are
            // sent back again rather than lost when the object is passed back.
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        #endregion

        /// <summary>
        /// Returns a string that represents the current template data object.
        /// </summary>
        /// <returns>
        /// A string that represents the current template data object.
        /// </returns>
        public override string ToString()
        {
            // Returns the title, which travels on the wire as "Identity"; it is null when no title
            // was set.
            return TemplateTitle;
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// Instance of C# Model
        /// </returns>
        public DalsaTix.Core.Model.Integration.IntegrationTemplateData ConvertToCoreModel()
        {
            // TemplateTitle is serialized under the name "Identity" and TemplateName under
            // "TemplateName". The wire names come from the DataMember attributes, so renaming a
            // property does not change the contract.
            return new DalsaTix.Core.Model.Integration.IntegrationTemplateData
            {
                TemplateName = this.TemplateName,
                TemplateTitle = this.TemplateTitle
            };
        }

        /// <summary>
        /// Convert From Core Model.
        /// </summary>
        /// <param name="coreModelObject">
        /// The core model object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.IntegrationTemplateData coreModelObject)
        {
            // Rejects a null source before any field is copied, so a failed call leaves this
            // object as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.TemplateName = coreModelObject.TemplateName;
            this.TemplateTitle = coreModelObject.TemplateTitle;
        }
    }
}
