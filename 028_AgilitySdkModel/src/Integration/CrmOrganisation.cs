namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model;


    /// <summary>
    /// This class provides the data contract for the CrmOrganisation
    /// </summary>
    [DataContract(Name = "CrmOrganisation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Organisation", Justification = "Valid Data")]
    public class CrmOrganisation : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Integration.CrmOrganisation>
    {
        /// <summary>
        /// Gets or sets the name of the Crm Org.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            // Plain auto-properties: unlike CrmField, changes to this contract raise no
            // notification.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Crm Service URL for the Crm Org.
        /// </summary>
        /// <value>
        /// Crm Service URL.
        /// </value>
        [DataMember(Name = "CrmServiceUrl", Order = 2, IsRequired = false)]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Valid Data")]
        public string CrmServiceUrl
        {
            // Kept as a string and passed on unparsed; nothing here checks that it is a
            // well-formed URI.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember(Name = "Id", Order = 4, IsRequired = false)]
        public string Id
        {
            // Id is a string, so an absent value stays null rather than a default number.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>
        /// The extension data object.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert from CrmOrganisation Integration SimplifiedModel to CrmOrganisation Integration DataObject.
        /// </summary>
        /// <returns>CrmOrganisation Integration DataObject</returns>
        public DalsaTix.Core.Model.Integration.CrmOrganisation ConvertToCoreModel()
        {
            // A one-to-one copy of the four strings. ExtensionData stays on this object and is not
            // sent to the core model.
            CoreModel.Integration.CrmOrganisation crmOrganisation = new CoreModel.Integration.CrmOrganisation
            {
                Name = this.Name,
                CrmServiceUrl = this.CrmServiceUrl,
                Description = this.Description,
                Id = this.Id
            };

            return crmOrganisation;
        }

        /// <summary>
        /// Convert from CrmOrganisation Integration DataObject to CrmOrganisation Integration SimplifiedModel.
        /// </summary>
        /// <param name="coreModelObject">CrmOrganisation Integration DataObject</param>
        public void ConvertFromCoreModel(CoreModel.Integration.CrmOrganisation coreModelObject)
        {
            // The null check runs before any property is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Null strings in the source are copied as null; no defaults are substituted.
            this.Name = coreModelObject.Name;
            this.CrmServiceUrl = coreModelObject.CrmServiceUrl;
            this.Description = coreModelObject.Description;
            this.Id = coreModelObject.Id;
        }
    }
}
