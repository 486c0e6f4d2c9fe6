using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Rules;
using Agility.Sdk.Model.Variables;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.Garrotix
{
    /// <summary>
    /// Defines the settings for a generated document template
    /// </summary>
    [DataContract(Name = "GeneratedDocumentTemplateSettings2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GeneratedDocumentTemplateSettings2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.Garrotix.GeneratedDocumentTemplateSettings>
    {
        /// <summary>
        /// Maps to the same core GeneratedDocumentTemplateSettings as
        /// GeneratedDocumentTemplateSettings. Here the email subject and body are Rule objects that
        /// convert directly, instead of DynamicInlineText. The distinct contract name lets both
        /// shapes exist side by side on the wire.
        /// </summary>
        private short signingOrder;
        private VariableIdentity inputDocument;

        /// <summary>
        /// Initializes a new virgin instance of the <see cref="GeneratedDocumentTemplateSettings2"/> class.
        /// </summary>
        public GeneratedDocumentTemplateSettings2()
        {
            // The constructor creates the collections and rules, which ConvertFromCoreModel uses
            // without a null check. Deserialized instances skip the constructor, so a message that
            // lacks Recipients, SigningMethods, EmailSubject or EmailBody leaves those members
            // null.
            this.Recipients = new DocumentRecipientCollection();
            this.SigningMethods = new SigningMethodCollection();
            this.EmailBody = new Rule();
            this.EmailSubject = new Rule();
        }

        /// <summary>
        /// Gets or sets the name of the document template.
        /// </summary>
        /// <value>
        /// The name of the document template.
        /// </value>
        [DataMember(Name = "DocumentTemplateName", Order = 1, IsRequired = false)]
        public string DocumentTemplateName { get; set; }

        /// <summary>
        /// Gets or sets the recipients.
        /// </summary>
        /// <value>
        /// The recipients.
        /// </value>
        [DataMember(Name = "Recipients", Order = 2, IsRequired = false)]
        public DocumentRecipientCollection Recipients { get; set; }

        /// <summary>
        /// Gets or sets the input document.
        /// </summary>
        /// <value>
        /// The input document.
        /// </value>
        [DataMember(Name = "InputDocument", Order = 3, IsRequired = false)]
        public VariableIdentity InputDocument
        {
            get
            {
                return inputDocument;
            }
            set
            {
                inputDocument = value;
                OnPropertyChanged("InputDocument");
            }
        }

        /// <summary>
        /// Gets or sets the signing methods.
        /// </summary>
        /// <value>
        /// The signing methods.
        /// </value>
        [DataMember(Name = "SigningMethods", Order = 4, IsRequired = false)]
        public SigningMethodCollection SigningMethods { get; set; }

        /// <summary>
        /// Gets or sets the signing order.
        /// </summary>
        /// <value>
        /// The signing order.
        /// </value>
        [DataMember(Name = "SigningOrder", Order = 5, IsRequired = false)]
        public short SigningOrder
        {
            get
            {
                return signingOrder;
            }
            set
            {
                signingOrder = value;
                OnPropertyChanged("SigningOrder");
            }
        }

        /// <summary>
        /// Gets or sets the email subject.
        /// </summary>
        /// <value>
        /// The email subject.
        /// </value>
        [DataMember(Name = "EmailSubject", Order = 6, IsRequired = false)]
        public Rule EmailSubject { get; set; }

        /// <summary>
        /// Gets or sets the email body.
        /// </summary>
        /// <value>
        /// The email body.
        /// </value>
        [DataMember(Name = "EmailBody", Order = 7, IsRequired = false)]
        public Rule EmailBody { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets an <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
        #region ICoreModelConvertible<GeneratedDocumentTemplateSettings> Members

        /// <summary>
        /// Converts the SDK model object to a core model object.
        /// </summary>
        /// <returns>Core model object.</returns>
        public DalsaTix.Core.Model.Integration.Garrotix.GeneratedDocumentTemplateSettings ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.Integration.Garrotix.GeneratedDocumentTemplateSettings();

            result.DocumentTemplateName = this.DocumentTemplateName;
            // Fills the core object's own Recipients collection instead of assigning one, and the
            // same is done for SigningMethods below.
            if (this.Recipients != null)
            {
                this.Recipients.ConvertCollectionToCoreModel(result.Recipients);
            }
            if (InputDocument != null)
            {
                result.InputDocument = InputDocument.ConvertToCoreModel();
            }
            if (this.SigningMethods != null)
            {
                this.SigningMethods.ConvertCollectionToCoreModel(result.SigningMethods);
            }
            // The cast does not check that SigningOrder names a GarrotixDocumentSigningOrder value;
            // any short passes through.
            result.SigningOrder = (DalsaTix.Core.Model.Enumerations.GarrotixDocumentSigningOrder)this.SigningOrder;
            // A null rule leaves the matching core rule at its starting value.
            if (EmailSubject != null)
            {
                result.EmailSubjectRule = EmailSubject.ConvertToCoreModel();
            }
            if (EmailBody != null)
            {
                result.EmailBodyRule = EmailBody.ConvertToCoreModel();
            }
            return result;
        }

        /// <summary>
        /// Converts the core model object into the current SDK model object
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Garrotix.GeneratedDocumentTemplateSettings coreModelObject)
        {
            // Recipients and SigningMethods are refilled in place, and EmailBody and EmailSubject
            // are converted into, so all four must be non-null before this call. InputDocument
            // changes only when the core one is non-null.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DocumentTemplateName = coreModelObject.DocumentTemplateName;
            Recipients.ConvertFromCoreModel(coreModelObject.Recipients);
            if (coreModelObject.InputDocument != null)
            {
                // Replaced with a new instance rather than updated in place.
                InputDocument = new VariableIdentity();
                InputDocument.ConvertFromCoreModel(coreModelObject.InputDocument);
            }
            SigningMethods.ConvertFromCoreModel(coreModelObject.SigningMethods);
            // The signing order goes back through its numeric value. Only values that fit in a
            // short survive the cast unchanged.
            SigningOrder = (short)coreModelObject.SigningOrder;
            EmailBody.ConvertFromCoreModel(coreModelObject.EmailBodyRule);
            EmailSubject.ConvertFromCoreModel(coreModelObject.EmailSubjectRule);
        }

        #endregion
        /// <summary>
        /// Raises the <see cref="E:PropertyChange" /> event if the passed name is valid
        /// property name.
        /// </summary>
        /// <param name="propertyName">Name of the property that was changed.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "propertyName", Justification = "temp")]
        protected void OnPropertyChanged(string propertyName)
        {
        }
    }
}
