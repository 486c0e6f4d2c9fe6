using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  /// <summary>
  /// Represents a unique identity for a capture control layout.
  /// </summary>
  [DataContract(Name = "CaptureControlLayoutIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class CaptureControlLayoutIdentity : ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity>
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="CaptureControlLayoutIdentity" /> class.
    /// </summary>
    public CaptureControlLayoutIdentity()
    {
      // Id and Name start as empty strings rather than null.
      this.Initialize();
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    /// <value>The id.</value>
    [DataMember(Name = "Id", Order = 0, IsRequired = false)]
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    [DataMember(Name = "Name", Order = 1, IsRequired = false)]
    public string Name { get; set; }
    #endregion

    #region ICoreModel Members

    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity() { Id = this.Id, Name = this.Name, };
    }

    /// <inhertidoc />
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureControlLayoutIdentity coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      // Values from the core object are copied as they are, so null can still appear here despite
      // the empty-string defaults.
      this.Id = coreModelObject.Id;
      this.Name = coreModelObject.Name;
    }
    #endregion

    #region Private Methods
    private void Initialize()
    {
      this.Id = string.Empty;
      this.Name = string.Empty;
    }

    /// <summary>
    /// DataContractSerializer does not run the constructor, so this hook reapplies the defaults
    /// before members are read. Without it, a member missing from the message would be null instead
    /// of empty.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
    {
      this.Initialize();
    }
    #endregion
  }
}
