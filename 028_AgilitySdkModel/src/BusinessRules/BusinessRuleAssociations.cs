using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents the captured data for an associations on a business rule.
    /// </summary>
    [DataContract(Name = "BusinessRuleAssociations", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleAssociations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleAssociations>
    {
        /// <summary>
        /// These are plain backing fields and the properties add no logic. Setting a property to
        /// null is allowed, and both conversions skip null members.
        /// </summary>
        private Capture.DocumentGroupIdentityCollection extractionGroups;
        private Capture.FolderTypeIdentityCollection folders;
        private Forms.FormIdentityCollection forms;
        private Capture.Formatting.FormatterIdentityCollection formatters;
        private Forms.FormTemplateIdentityCollection formTemplates;

        /// <summary>
        /// Initializes a new instance of the BusinessRuleAssociations class
        /// by using default values.
        /// </summary>
        public BusinessRuleAssociations()
        {
            // DataContractSerializer skips this constructor, so a deserialized instance can have
            // null collections for members missing from the message. The null checks below cover
            // that case.
            ExtractionGroups = new Capture.DocumentGroupIdentityCollection();
            Folders = new Capture.FolderTypeIdentityCollection();
            Forms = new Forms.FormIdentityCollection();
            Formatters = new Capture.Formatting.FormatterIdentityCollection();
            FormTemplates = new Forms.FormTemplateIdentityCollection();
        }

        /// <summary>
        /// Gets or sets the extraction groups that are associated with the business rule.
        /// </summary>
        [DataMember(Name = "ExtractionGroups", Order = 0, IsRequired = false)]
        public Capture.DocumentGroupIdentityCollection ExtractionGroups
        {
            get
            {
                return extractionGroups;
            }
            set
            {
                extractionGroups = value;
            }
        }

        /// <summary>
        /// Gets or sets the folders that are associated with the business rule.
        /// </summary>
        [DataMember(Name = "Folders", Order = 1, IsRequired = false)]
        public Capture.FolderTypeIdentityCollection Folders
        {
            get
            {
                return folders;
            }
            set
            {
                folders = value;
            }
        }

        /// <summary>
        /// Gets or sets the formatters that are associated with the business rule.
        /// </summary>
        [DataMember(Name = "Formatters", Order = 2, IsRequired = false)]
        public Capture.Formatting.FormatterIdentityCollection Formatters
        {
            get
            {
                return formatters;
            }
            set
            {
                formatters = value;
            }
        }

        /// <summary>
        /// Gets or sets the forms that are associated with the business rule.
        /// </summary>
        [DataMember(Name = "Forms", Order = 3, IsRequired = false)]
        public Forms.FormIdentityCollection Forms
        {
            get
            {
                return forms;
            }
            set
            {
                forms = value;
            }
        }

        /// <summary>
        /// Gets or sets the form templates that are associated with the business rule.
        /// </summary>
        [DataMember(Name = "FormTemplates", Order = 4, IsRequired = false)]
        public Forms.FormTemplateIdentityCollection FormTemplates
        {
            get
            {
                return formTemplates;
            }
            set
            {
                formTemplates = value;
            }
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets an extension object to pass transparently through system serialization roundtrip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion IExtensibleDataObject Members

        #region ICoreModelConvertible Contracts

        /// <summary>
        /// Converts the current SDK model to a core model.
        /// </summary>
        /// <returns>The converted core model.</returns>
        public DalsaTix.Core.Model.BusinessRules.BusinessRuleAssociations ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.BusinessRules.BusinessRuleAssociations();
            // Each identity collection converts as a whole and its items are then added one by
            // one. The core model exposes its own collections to fill rather than accepting
            // replacements. Items are added as they come, with no filtering of duplicates here.
            if (this.ExtractionGroups != null)
            {
                // A null SDK collection contributes nothing, and the matching core collection
                // stays as created.
                foreach (var item in this.ExtractionGroups.ConvertToCoreModel())
                {
                    coreModelObject.ExtractionGroups.Add(item);
                }
            }

            if (this.Folders != null)
            {
                foreach (var item in this.Folders.ConvertToCoreModel())
                {
                    coreModelObject.Folders.Add(item);
                }
            }

            if (this.Formatters != null)
            {
                foreach (var item in this.Formatters.ConvertToCoreModel())
                {
                    coreModelObject.Formatters.Add(item);
                }
            }

            if (this.Forms != null)
            {
                foreach (var item in this.Forms.ConvertToCoreModel())
                {
                    coreModelObject.Forms.Add(item);
                }
            }

            if (this.FormTemplates != null)
            {
                foreach (var item in this.FormTemplates.ConvertToCoreModel())
                {
                    coreModelObject.FormTemplates.Add(item);
                }
            }

            return coreModelObject;
        }

        /// <summary>
        /// Populates the SDK model from the specified core model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleAssociations coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core collection leaves the matching SDK collection unchanged. The SDK
            // collection is dereferenced whenever the core one is non-null, so it must not be null
            // then.
            if (coreModelObject.ExtractionGroups != null)
            {
                ExtractionGroups.ConvertFromCoreModel(coreModelObject.ExtractionGroups);
            }

            if (coreModelObject.Folders != null)
            {
                Folders.ConvertFromCoreModel(coreModelObject.Folders);
            }

            if (coreModelObject.Formatters != null)
            {
                Formatters.ConvertFromCoreModel(coreModelObject.Formatters);
            }

            if (coreModelObject.Forms != null)
            {
                Forms.ConvertFromCoreModel(coreModelObject.Forms);
            }

            if (coreModelObject.FormTemplates != null)
            {
                FormTemplates.ConvertFromCoreModel(coreModelObject.FormTemplates);
            }
        }

        #endregion ICoreModelConvertible Contracts
    }
}
