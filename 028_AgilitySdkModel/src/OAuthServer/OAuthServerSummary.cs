using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.OAuthServer
{
  /// <summary>
  /// Summary object representing an OAuth server.
  /// </summary>
  [DataContract(Name = "OAuthServerSummary",
    Namespace = "http://www.docvendor.example/agility/services/sdk")]
  public class OAuthServerSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.OAuthServer.OAuthServerSummary>
  {
    #region Type Properties

    /// <summary>
    /// Gets or sets the server identity.
    /// </summary>
    [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
    public OAuthServerIdentity Identity { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the server is disabled.
    /// </summary>
    [DataMember(Name = "IsDisabled", Order = 2, IsRequired = false)]
    public bool IsDisabled { get; set; }

    #endregion

    #region Read-Only Properties

    /// <summary>
    /// Support the Add-Ins extension data object that will be stored in the database.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    #region Public Methods
    /// <summary>
    /// Convert to core model.
    /// </summary>
    /// <returns>Core model object.</returns>
    public DalsaTix.Core.Model.OAuthServer.OAuthServerSummary ConvertToCoreModel()
    {
      // A missing identity maps to null instead of an empty identity, and ExtensionData is not
      // carried into the core model.
      return new DalsaTix.Core.Model.OAuthServer.OAuthServerSummary
      {
        Identity = this.Identity != null ? this.Identity.ConvertToCoreModel() : null,
        IsDisabled = this.IsDisabled
      };
    }

    /// <summary>
    /// Convert from core model.
    /// </summary>
    /// <param name="coreModelObject">Core model object.</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.OAuthServer.OAuthServerSummary coreModelObject)
    {
      // The source is checked before any of its members are read.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // When the core model has no identity, Identity is left unchanged rather than set to null,
      // so an instance converted into twice keeps the earlier identity.
      if (coreModelObject.Identity != null)
      {
        this.Identity = new OAuthServerIdentity();
        this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
      }

      this.IsDisabled = coreModelObject.IsDisabled;
    }

    #endregion
  }
}
