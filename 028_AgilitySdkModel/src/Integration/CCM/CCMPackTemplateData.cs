using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Integration.CCM
{
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// Defines the CCM pack template.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMPackTemplateData : ICoreModelConvertible<Core.CCMPackTemplateData>
    {
        /// <summary>
        /// The document templates
        /// </summary>
        private CCMDocumentTemplateIdentityCollection documentTemplates;

        /// <summary>
        /// The import slots
        /// </summary>
        private CCMImportSlotCollection importSlots;

        /// <summary>
        /// Initializes a new instance of the <see cref="CCMPackTemplateData"/> class.
        /// </summary>
        public CCMPackTemplateData()
        {
            // Both collections are created so ConvertFromCoreModel can fill them in place. That
            // method never assigns new ones, so setting either property to null makes both
            // conversions throw.
            this.DocumentTemplates = new CCMDocumentTemplateIdentityCollection();
            this.ImportSlots = new CCMImportSlotCollection();
        }

        /// <summary>
        ///  Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the document templates.
        /// </summary>
        /// <value>The document templates.</value>
        [DataMember(Name = "DocumentTemplates", Order = 0, IsRequired = false)]
        public CCMDocumentTemplateIdentityCollection DocumentTemplates
        {
            get
            {
                return this.documentTemplates;
            }

            set
            {
                this.documentTemplates = value;
                // Raised on every assignment, even when the same collection is assigned again.
                this.OnPropertyChanged("DocumentTemplates");
            }
        }

        /// <summary>
        /// Gets or sets the import slots.
        /// </summary>
        /// <value>The import slots.</value>
        [DataMember(Name = "ImportSlots", Order = 1, IsRequired = false)]
        public CCMImportSlotCollection ImportSlots
        {
            get
            {
                return this.importSlots;
            }

            set
            {
                this.importSlots = value;
                this.OnPropertyChanged("ImportSlots");
            }
        }

        /// <summary>
        /// Converts the object to a DTO into a core object.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public Core.CCMPackTemplateData ConvertToCoreModel()
        {
            // The loops below add to the DocumentTemplates and ImportSlots collections of this new
            // core object. The core constructor must create them.
            Core.CCMPackTemplateData ccmPackTemplate = new Core.CCMPackTemplateData();

            // Document templates are converted first and keep their order.
            foreach (CCMDocumentTemplateIdentity csDocTemplate in this.DocumentTemplates)
            {
                Core.CCMDocumentTemplateIdentity coreDocTemplate = new Core.CCMDocumentTemplateIdentity();
                coreDocTemplate = csDocTemplate.ConvertToCoreModel();
                ccmPackTemplate.DocumentTemplates.Add(coreDocTemplate);
            }

            // Import slots are converted independently of the templates above, so the two lists
            // are not matched up by position.
            foreach (CCMImportSlot csImportSlot in this.ImportSlots)
            {
                Core.CCMImportSlot coreImportSlot = new Core.CCMImportSlot();
                coreImportSlot = csImportSlot.ConvertToCoreModel();
                ccmPackTemplate.ImportSlots.Add(coreImportSlot);
            }

            return ccmPackTemplate;
        }

        /// <summary>
        /// ConvertFromCoreModel model from a core object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(Core.CCMPackTemplateData coreModelObject)
        {
            /// Validate arguments
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Converts into the existing collections, so no PropertyChanged is raised for
            // DocumentTemplates or ImportSlots.
            this.DocumentTemplates.ConvertFromCoreModel(coreModelObject.DocumentTemplates);
            this.ImportSlots.ConvertFromCoreModel(coreModelObject.ImportSlots);
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps a concurrent unsubscribe from leaving a null delegate between
            // the check and the call.
            var propertyChanged = this.PropertyChanged;

            if (propertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                propertyChanged(this, e);
            }
        }
    }
}
