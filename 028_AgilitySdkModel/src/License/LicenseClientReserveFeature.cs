/*
 * Holds an expiry time and a current feature count and maps them one to one onto the core
 * licensing type. Both LicenseClientInfo and LicenseClientTermLicense use it as a list element,
 * and their conversions call ConvertToCoreModel or ConvertFromCoreModel once per element. Each
 * method only copies the two values, with a not-null check in the inbound direction.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.License
{
  /// <summary>
  /// SDK Class to hold information about a reserved feature for a license.
  /// </summary>
  [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class LicenseClientReserveFeature : ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseClientReserveFeature>, IExtensibleDataObject
  {
    #region Membervariable

    private System.DateTime expires;
    private long featureCountCurrent;
  
    #endregion


    #region Ctor
    /// <summary>
    /// Ctor
    /// </summary>
    public LicenseClientReserveFeature()
    {
    }
    #endregion


    #region Properties

    /// <summary>
    /// Both members share Order 1, so the serializer orders them alphabetically: Expires, then
    /// FeatureCountCurrent. Missing elements leave DateTime.MinValue and 0.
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

    [DataMember(Name = "FeatureCountCurrent", Order = 1, IsRequired = false)]
    public long FeatureCountCurrent
    {
      get
      {
        return featureCountCurrent;
      }
      set
      {
        featureCountCurrent = value;
      }
    }
    #endregion

    #region ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseClientReserveFeature> Members

    /// <summary>
    /// 
    ///   ExtensionDataObject, create uml
    /// </summary>
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Every call creates a separate core object. Both values are value types, so the result shares
    /// nothing with this instance.
    /// </summary>
    public virtual DalsaTix.Core.Model.Licensing.LicenseClientReserveFeature ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Licensing.LicenseClientReserveFeature()
      {
        Expires = Expires,
        FeatureCountCurrent = FeatureCountCurrent

      };
    }

    public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseClientReserveFeature coreModelObject)
    {
      // The check comes first, so a rejected argument leaves both values as they were.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      Expires = coreModelObject.Expires;
      FeatureCountCurrent = coreModelObject.FeatureCountCurrent;
    }

    #endregion
  }
}
