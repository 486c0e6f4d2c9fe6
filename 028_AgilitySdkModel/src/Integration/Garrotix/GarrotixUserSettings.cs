using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.Garrotix
{
  /// <summary>
  /// Represents User Settings for a specific user for a specific tenant.
  /// </summary>
  [DataContract(Name = "GarrotixUserSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Garrotix")]
  public class GarrotixUserSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.Garrotix.GarrotixUserSettings>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GarrotixUserSettings"/> class.
    /// </summary>
    public GarrotixUserSettings()
    {
    }

    /// <summary>
    /// Gets or sets the email subject.
    /// </summary>
    /// <value>The email subject.</value>
    [DataMember(Name = "EmailSubject", Order = 1, IsRequired = false)]
    public string EmailSubject { get; set; }

    /// <summary>
    /// Gets or sets the email message.
    /// </summary>
    /// <value>The email message.</value>
    [DataMember(Name = "EmailMessage", Order = 2, IsRequired = false)]
    public string EmailMessage { get; set; }

    /// <summary>
    /// Gets or sets the extension data.
    /// </summary>
    /// <value>The extension data.</value>
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Converts the current SDK model to its respective Core model.
    /// </summary>
    /// <returns>
    /// The Core model that represents the current SDK model.
    /// </returns>
    public DalsaTix.Core.Model.Integration.Garrotix.GarrotixUserSettings ConvertToCoreModel()
    {
      // Both strings pass through unchanged, null included, so an unset subject or message stays
      // unset in the core model.
      return new DalsaTix.Core.Model.Integration.Garrotix.GarrotixUserSettings
        {
          EmailSubject = this.EmailSubject,
          EmailMessage = this.EmailMessage
        };
    }

    /// <summary>
    /// Converts the specified core model to the respective SDK model.
    /// </summary>
    /// <param name="coreModelObject">The core model object.</param>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Needed", MessageId = "0")]
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Garrotix.GarrotixUserSettings coreModelObject)
    {
      // No null check here; a null coreModelObject throws NullReferenceException on first access.
      this.EmailSubject = coreModelObject.EmailSubject;
      this.EmailMessage = coreModelObject.EmailMessage;
    }
  }
}
