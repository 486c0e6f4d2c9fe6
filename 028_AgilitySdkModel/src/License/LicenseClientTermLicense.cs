/*
 * Holds one term license as a data-contract type convertible to and from the core licensing type.
 * Its data is start and end dates, usage, unit and remaining counts, an expiry flag, warning days,
 * and a list of reserve features. Scalars are copied directly, and reserve features are converted
 * element by element through LicenseClientReserveFeature's own methods. LicenseClientInfo calls
 * these conversions for each item of its TermLicenses list, which makes this type the middle level
 * of that tree.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.License
{
  /// <summary>
  /// SDK Class to hold information about a term license for a client license.
  /// </summary>
  [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class LicenseClientTermLicense : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseClientTermLicense>
  {
    public LicenseClientTermLicense()
    {
    }

    /// <summary>
    /// Orders 0 to 7 follow declaration order. No member is checked against another, so an EndDate
    /// before StartDate, or Remaining above Units, is stored as given.
    /// </summary>
    [DataMember(Name = "StartDate", Order = 0, IsRequired = false)]
    public DateTime StartDate { get; set; }

    [DataMember(Name = "EndDate", Order = 1, IsRequired = false)]
    public DateTime EndDate { get; set; }

    [DataMember(Name = "Usages", Order = 2, IsRequired = false)]
    public long Usages { get; set; }

    [DataMember(Name = "Units", Order = 3, IsRequired = false)]
    public long Units { get; set; }

    [DataMember(Name = "Remaining", Order = 4, IsRequired = false)]
    public long Remaining { get; set; }

    /// <summary>
    /// IsExpired is a stored flag that is copied in both directions; it is never computed from
    /// EndDate here.
    /// </summary>
    [DataMember(Name = "IsExpired", Order = 5, IsRequired = false)]
    public bool IsExpired { get; set; }

    /// <summary>
    /// There is no initializer, so this stays null until a caller assigns it or
    /// ConvertFromCoreModel receives a non-null core list.
    /// </summary>
    [DataMember(Name = "ReserveFeatures", Order = 6, IsRequired = false)]
    public List<LicenseClientReserveFeature> ReserveFeatures { get; set; }

    [DataMember(Name = "WarningDays", Order = 7, IsRequired = false)]
    public int WarningDays { get; set; }

    #region ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseClientTermLicense> Members

    /// <summary>
    /// 
    ///   ExtensionDataObject, create uml
    /// </summary>
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// The scalars go into the object initializer. Reserve features are then appended to the list
    /// the new core object exposes, so that list must exist after construction; a null SDK list
    /// appends nothing.
    /// </summary>
    public virtual DalsaTix.Core.Model.Licensing.LicenseClientTermLicense ConvertToCoreModel()
    {
      var clientTermLicense =  new DalsaTix.Core.Model.Licensing.LicenseClientTermLicense()
      {
        StartDate = StartDate,
        EndDate = EndDate,
        Usages = Usages,
        Units = Units,
        Remaining = Remaining,
        IsExpired = IsExpired,
        WarningDays = WarningDays
      };

      if (ReserveFeatures != null)
      {
        foreach (var orderType in ReserveFeatures)
        {
          clientTermLicense.ReserveFeatures.Add(orderType.ConvertToCoreModel());
        }
      }

      return clientTermLicense;
    }

    /// <summary>
    /// Copies the six scalars before the list and WarningDays after it. A null core list keeps
    /// whatever list this instance already held, while a non-null one is replaced by newly
    /// converted elements.
    /// </summary>
    public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseClientTermLicense coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      StartDate = coreModelObject.StartDate;
      EndDate = coreModelObject.EndDate;
      Usages = coreModelObject.Usages;
      Units = coreModelObject.Units;
      Remaining = coreModelObject.Remaining;
      IsExpired = coreModelObject.IsExpired;

      if (coreModelObject.ReserveFeatures != null)
      {
        ReserveFeatures = new List<LicenseClientReserveFeature>();
        foreach (DalsaTix.Core.Model.Licensing.LicenseClientReserveFeature reserveFeature in coreModelObject.ReserveFeatures)
        {
          var feature = new LicenseClientReserveFeature();
          feature.ConvertFromCoreModel(reserveFeature);

          ReserveFeatures.Add(feature);
        }
      }

      WarningDays = coreModelObject.WarningDays;
    }

    #endregion
  }
}
