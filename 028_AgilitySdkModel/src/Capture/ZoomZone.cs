/*
 * Holds zoom settings made of a fit flag, an optional level and an enabled flag. The two
 * conversions copy these three values directly in each direction. A null Level stays null in both
 * directions, and no combination of values is checked.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
  [DataContract(Name = "ZoomZone", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class ZoomZone : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ZoomZone>
  {
    #region ICoreModelConvertible<ZoomZone> Members

    public DalsaTix.Core.Model.Capture.ZoomZone ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Capture.ZoomZone
      {
        ZoomToFit = this.ZoomToFit,
        Level = this.Level,
        Enabled = this.Enabled
      };
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ZoomZone coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.ZoomToFit = coreModelObject.ZoomToFit;
      this.Level = coreModelObject.Level;
      this.Enabled = coreModelObject.Enabled;
    }

    #endregion

    public ZoomZone()
    {
    }

    [DataMember(Name = "ZoomToFit", Order = 0, IsRequired = false)]
    public bool ZoomToFit { get; set; }

    /// <summary>
    /// This member is nullable, so an absent level stays distinct from level 0 through
    /// serialization and through both conversions.
    /// </summary>
    [DataMember(Name = "Level", Order = 1, IsRequired = false)]
    public int? Level { get; set; }

    [DataMember(Name = "Enabled", Order = 2, IsRequired = false)]
    public bool Enabled { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }
  }
}
