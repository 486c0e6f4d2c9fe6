/*
 * Describes a zoom target with a page mode, an optional page number, a region, an optional level
 * and an enabled flag. PageMode and Region are carried as shorts on the wire and cast to and from
 * the core enums during conversion. The nullable members pass through as-is, so a null PageNumber
 * or Level stays null in both directions. No value is validated.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using CommonServer = DalsaTix.Core.Model.Common;
using ServerCapture = DalsaTix.Core.Model.Capture;
using ServerSettings = DalsaTix.Core.Model.Enumerations;
namespace Agility.Sdk.Model.Capture
{
  [DataContract(Name = "ZoomArea", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class ZoomArea : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ZoomArea>
  {
    #region ICoreModelConvertible<ZoomArea> Members

    public DalsaTix.Core.Model.Capture.ZoomArea ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Capture.ZoomArea
      {
        PageMode = (ServerSettings.ZoomAreaPageMode)this.PageMode,
        PageNumber = this.PageNumber,
        Region = (ServerSettings.ZoomAreaRegion)this.Region,
        Level = this.Level,
        Enabled = this.Enabled
      };
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ZoomArea coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // Enum values are narrowed to short, the form the data contract carries.
      this.PageMode = (short)coreModelObject.PageMode;
      this.PageNumber = coreModelObject.PageNumber;
      this.Region = (short)coreModelObject.Region;
      this.Level = coreModelObject.Level;
      this.Enabled = coreModelObject.Enabled;
    }

    #endregion

    public ZoomArea()
    {
    }

    [DataMember(Name = "PageMode", Order = 0, IsRequired = false)]
    public short PageMode { get; set; }

    /// <summary>
    /// A nullable member can carry "no value" separately from 0, and both conversions keep that
    /// distinction.
    /// </summary>
    [DataMember(Name = "PageNumber", Order = 1, IsRequired = false)]
    public int? PageNumber { get; set; }

    [DataMember(Name = "Region", Order = 2, IsRequired = false)]
    public short Region { get; set; }

    [DataMember(Name = "Level", Order = 3, IsRequired = false)]
    public int? Level { get; set; }

    [DataMember(Name = "Enabled", Order = 4, IsRequired = false)]
    public bool Enabled { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }
  }
}
