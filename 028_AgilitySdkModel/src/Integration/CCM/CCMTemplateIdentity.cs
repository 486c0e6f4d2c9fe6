namespace Agility.Sdk.Model.Integration.CCM
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Core = DalsaTix.Core.Model.Integration.CCM;

    /// <summary>
    /// Defines an Identifier for All Known Galtarix Operation Document Generating Templates
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMTemplateIdentity : INotifyPropertyChanged, ICoreModelConvertible<Core.CCMTemplateIdentity>
    {
        /// <summary> The template type </summary>
        private short templateType;

        /// <summary> The document template </summary>
        private CCMDocumentTemplateIdentity documentTemplate;

        /// <summary> Document Pack Template </summary>
        private CCMDocumentPackTemplateIdentity documentPackTemplate;

        /// <summary> The Letterbook Template Identifier </summary>
        private CCMLetterbookIdentity letterbook;

        /// <summary>
        /// Initializes a new instance of the <see cref="CCMTemplateIdentity" /> class.
        /// </summary>
        public CCMTemplateIdentity()
        {
            // TemplateType is held as a raw short and is only cast to the core CCMTemplateType
            // enum during conversion. No check ties the value to a defined member.
            this.TemplateType = 0;
            // The three nested identities are created so that ConvertFromCoreModel can fill them
            // in place. None of them is ever created anywhere else in this class.
            this.DocumentPackTemplate = new CCMDocumentPackTemplateIdentity();
            this.DocumentTemplate = new CCMDocumentTemplateIdentity();
            this.Letterbook = new CCMLetterbookIdentity();
        }

        /// <summary>
        /// Gets or sets TemplateType field.
        /// </summary>
        [DataMember(Name = "TemplateType", Order = 0, IsRequired = false)]
        public short TemplateType
        {
            get
            {
                return this.templateType;
            }

            set
            {
                this.templateType = value;
                // Raised on every assignment, including when the value does not change.
                this.OnPropertyChanged("TemplateType");
            }
        }

        /// <summary>
        /// Gets or sets CCMDocumentTemplateIdentity field.
        /// </summary>
        [DataMember(Name = "DocumentTemplate", Order = 1, IsRequired = false)]
        public CCMDocumentTemplateIdentity DocumentTemplate
        {
            get
            {
                return this.documentTemplate;
            }

            set
            {
                this.documentTemplate = value;
                this.OnPropertyChanged("DocumentTemplate");
            }
        }

        /// <summary>
        /// Gets or sets DocumentPackTemplate field.
        /// </summary>
        [DataMember(Name = "DocumentPackTemplate", Order = 2, IsRequired = false)]
        public CCMDocumentPackTemplateIdentity DocumentPackTemplate
        {
            get
            {
                return this.documentPackTemplate;
            }

            set
            {
                this.documentPackTemplate = value;
                this.OnPropertyChanged("DocumentPackTemplate");
            }
        }

        /// <summary>
        /// Gets or sets Letterbook field.
        /// </summary>
        [DataMember(Name = "Letterbook", Order = 3, IsRequired = false)]
        public CCMLetterbookIdentity Letterbook
        {
            get
            {
                return this.letterbook;
            }

            set
            {
                this.letterbook = value;
                this.OnPropertyChanged("Letterbook");
            }
        }

        /// <summary>
        /// Converts the object to a DTO into a core object.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public Core.CCMTemplateIdentity ConvertToCoreModel()
        {
            // The cast from short to the enum does not check that the value is a defined member,
            // so any short value passes through unchanged.
            return new Core.CCMTemplateIdentity
            {
                DocumentPackTemplate = this.DocumentPackTemplate.ConvertToCoreModel(),
                DocumentTemplate = this.DocumentTemplate.ConvertToCoreModel(),
                Letterbook = this.Letterbook.ConvertToCoreModel(),
                TemplateType = (DalsaTix.Core.Model.Enumerations.CCMTemplateType)this.TemplateType
            };
        }

        /// <summary>
        /// Converts the model using the specified core model instance.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(Core.CCMTemplateIdentity coreModelObject)
        {
            /// Validate arguments
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The nested identities are converted in place, so they must be non-null and no
            // PropertyChanged is raised for those three properties.
            this.DocumentPackTemplate.ConvertFromCoreModel(coreModelObject.DocumentPackTemplate);
            this.DocumentTemplate.ConvertFromCoreModel(coreModelObject.DocumentTemplate);
            this.Letterbook.ConvertFromCoreModel(coreModelObject.Letterbook);
            // This is an explicit cast from the enum back to short. In an unchecked context, a
            // value outside the short range wraps rather than throws.
            this.TemplateType = (short)coreModelObject.TemplateType;
        }

        /// <summary>
        /// Property changed notification.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName"> The property name. </param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The event starts with an empty handler that outside code cannot unsubscribe, so this
            // check does not fail in practice. The empty handler runs on every raise.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
