using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using BaseCoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Integration.Garrotix
{
  /// <summary>
  /// Represents SignDoc-template related settings for a SignDoc event category.
  /// </summary>
  [DataContract(Name = "GarrotixTemplateSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Garrotix")]
  public class SignDocTemplateSettings : IExtensibleDataObject, ICoreModelConvertible<BaseCoreModel.Integration.Garrotix.SignDocTemplateSettings>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SignDocTemplateSettings"/> class.
    /// </summary>
    public SignDocTemplateSettings()
    {
      // ConvertFromCoreModel dereferences Recipients and Documents without a null check, so the
      // constructor must create them; a deserialized instance keeps these only if the payload or
      // serializer supplies them.
      Recipients = new DocumentRecipientCollection();
      Documents = new SigningDocumentCollection();
      // EmailBody and EmailSubject start as empty texts, so ConvertToCoreModel always emits a rule
      // for them unless a caller sets them to null.
      EmailBody = new DynamicInlineText();
      EmailSubject = new DynamicInlineText();
    }

    /// <summary>
    /// Gets or sets the SignDoc template.
    /// </summary>
    /// <value>The SignDoc template.</value>
    [DataMember(Name = "Template", Order = 1, IsRequired = false)]
    public SignDocTemplateIdentity Template { get; set; }

    /// <summary>
    /// Gets or sets the recipients for the signing documents.
    /// </summary>
    /// <value>
    /// <para> The recipients for the signing documents represented by a
    /// <see cref="DocumentRecipientCollection" /> </para>
    /// </value>
    [DataMember(Name = "Recipients", Order = 2, IsRequired = false)]
    public DocumentRecipientCollection Recipients { get; set; }

    /// <summary>
    /// Gets or sets the signing documents.
    /// </summary>
    /// <value>
    /// <para> The signing documents represented by a
    /// <see cref="SigningDocumentCollection" /> </para>
    /// </value>
    [DataMember(Name = "Documents", Order = 3, IsRequired = false)]
    public SigningDocumentCollection Documents { get; set; }

    /// <summary>
    /// Gets or sets the email subject template
    /// </summary>
    /// <value>The email subject template.</value>
    [DataMember(Name = "EmailSubject", Order = 4, IsRequired = false)]
    public DynamicInlineText EmailSubject { get; set; }

    /// <summary>
    /// Gets or sets the email body template.
    /// </summary>
    /// <value>The email body template.</value>
    [DataMember(Name = "EmailBody", Order = 5, IsRequired = false)]
    public DynamicInlineText EmailBody { get; set; }

    /// <summary>
    /// Gets or sets the extension data.
    /// </summary>
    /// <value>The extension data.</value>
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Converts the current SDK model to its respective Core model.
    /// </summary>
    /// <returns>
    /// The Core model which represents the current SDK model.
    /// </returns>
    public virtual BaseCoreModel.Integration.Garrotix.SignDocTemplateSettings ConvertToCoreModel()
    {
      BaseCoreModel.Integration.Garrotix.SignDocTemplateSettings coreModel = new BaseCoreModel.Integration.Garrotix.SignDocTemplateSettings();

      // Template is optional; when it is null the core model keeps whatever default its own
      // constructor gives.
      if (this.Template != null)
      {
        coreModel.Template = this.Template.ConvertToCoreModel();
      }

      // Recipients and Documents are filled into the collections the core model already owns
      // rather than assigned, so the core model's constructor must create them.
      if (this.Recipients != null)
      {
        this.Recipients.ConvertCollectionToCoreModel(coreModel.Recipients);
      }

      if (this.Documents != null)
      {
        this.Documents.ConvertCollectionToCoreModel(coreModel.Documents);
      }

      // EmailBody maps to EmailBodyRule and EmailSubject to EmailSubjectRule; the SDK text is
      // turned into a rule, not copied as a string.
      if (this.EmailBody != null)
      {
        coreModel.EmailBodyRule = this.EmailBody.ConvertToRule();
      }

      if (this.EmailSubject != null)
      {
        coreModel.EmailSubjectRule = this.EmailSubject.ConvertToRule();
      }

      return coreModel;
    }

    /// <summary>
    /// Converts from core model.
    /// </summary>
    /// <param name="coreModelObject">The core model object.</param>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Needed", MessageId = "0")]
    public virtual void ConvertFromCoreModel(BaseCoreModel.Integration.Garrotix.SignDocTemplateSettings coreModelObject)
    {
      // A null core template leaves this.Template untouched, so a value set earlier survives the
      // conversion.
      if (coreModelObject.Template != null)
      {
        this.Template = new SignDocTemplateIdentity();
        this.Template.ConvertFromCoreModel(coreModelObject.Template);
      }

      // These calls add into the existing SDK collections; calling ConvertFromCoreModel twice on
      // one instance may therefore depend on how those collections handle repeated input.
      this.Recipients.ConvertFromCoreModel(coreModelObject.Recipients);
      this.Documents.ConvertFromCoreModel(coreModelObject.Documents);

      // The guard tests EmailSubject but reads EmailSubjectRule, so the rule is converted only
      // when the core model's EmailSubject is non-null.
      if (coreModelObject.EmailSubject != null)
      {
        this.EmailSubject.ConvertFromRule(coreModelObject.EmailSubjectRule);
      }

      // Same pairing as above: EmailBody is tested, EmailBodyRule is read.
      if (coreModelObject.EmailBody != null)
      {
        this.EmailBody.ConvertFromRule(coreModelObject.EmailBodyRule);
      }
    }

    /// <summary>
    /// Called when [property changed].
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="propertyName", Justification="temp")]
    protected void OnPropertyChanged(string propertyName)
    {
    }
  }
}
