/*
 * Holds an expiry time with a current and a maximum volume count, and maps these field for field
 * onto the core licensing type of the same shape. Private fields back plain get/set properties.
 * ConvertToCoreModel builds a fresh core object from the fields, and ConvertFromCoreModel copies
 * them back after a not-null check. LicenseClientInfo keeps a list of these objects and calls both
 * methods on each element when it converts itself.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.License
{
  /// <summary>
  /// SDK Class to hold information about an an expirable license volume category for a client license.
  /// </summary>
  [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk")]
  [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
  public class LicenseClientExpirableVolume : ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseClientExpirableVolume>, IExtensibleDataObject
  {
    #region Membervariable

    private System.DateTime expires;
    private long volumeCurrent;
    private long volumeMax;

    #endregion

    #region Ctor
    /// <summary>
    /// Ctor
    /// </summary>
    public LicenseClientExpirableVolume()
    {
    }
    #endregion


    #region Properties

    /// <summary>
    /// All three members share Order 1, so the serializer orders them alphabetically within that
    /// rank: Expires, VolumeCurrent, VolumeMax. A message without Expires leaves DateTime.MinValue,
    /// and missing volumes stay 0.
    /// </summary>
    [DataMember(Name = "Expires", Order = 1, IsRequired = false)]
    public System.DateTime Expires
    {
      get
      {
        return expires;
      }
      set
      {
        expires = value;
      }
    }

    [DataMember(Name = "VolumeCurrent", Order = 1, IsRequired = false)]
    public long VolumeCurrent
    {
      get
      {
        return volumeCurrent;
      }
      // No check ties the two counts together, so VolumeCurrent above VolumeMax, or negative
      // values, are stored as given.
      set
      {
        volumeCurrent = value;
      }
    }

    [DataMember(Name = "VolumeMax", Order = 1, IsRequired = false)]
    public long VolumeMax
    {
      get
      {
        return volumeMax;
      }
      set
      {
        volumeMax = value;
      }
    }
    #endregion

    #region ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseClientExpirableVolume> Members

    /// <summary>
    /// 
    ///   ExtensionDataObject, create uml
    /// </summary>
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// DateTime and long are value types, so the new core object shares nothing with this one;
    /// later edits to either side don't show up in the other.
    /// </summary>
    public virtual DalsaTix.Core.Model.Licensing.LicenseClientExpirableVolume ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Licensing.LicenseClientExpirableVolume()
      {
        Expires = Expires,
        VolumeCurrent = VolumeCurrent,
        VolumeMax = VolumeMax
      };
    }

    public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseClientExpirableVolume coreModelObject)
    {
      // The check runs before any property is touched, so a rejected argument can't leave this
      // object half overwritten.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      Expires = coreModelObject.Expires;
      VolumeCurrent = coreModelObject.VolumeCurrent;
      VolumeMax = coreModelObject.VolumeMax;
    }

    #endregion
  }
}
