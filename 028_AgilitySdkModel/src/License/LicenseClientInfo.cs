/*
 * Gathers a client license's state into one data-contract type and converts it to and from the
 * core licensing type. That state covers absolute, non-expirable and periodic volume counters,
 * feature counts, expiry and period dates, identity, flags, and three nested lists. Scalars are
 * copied one to one. The lists of expirable volumes, reserve features and term licenses are
 * converted element by element through each element type's own conversion methods, so this class
 * drives the conversion of the whole tree. ConvertToCoreModel appends into lists the new core
 * object already owns, while ConvertFromCoreModel replaces an SDK list only when the core side
 * supplies one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Collections.Generic;

namespace Agility.Sdk.Model.License
{
  /// <summary>
  /// The LicenseClientInfo object for communication using the SDK
  /// </summary>
  [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class LicenseClientInfo : ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseClientInfo>, IExtensibleDataObject
  {
    #region Membervariable

    /// <summary>
    /// Members up to IsSystemLicense use explicit backing fields, and the later ones are
    /// auto-properties; neither kind validates anything, so negative counts or a current value
    /// above its max are stored as given.
    /// </summary>
    private long absoluteVolumeCurrent;
    private long absoluteVolumeMax;
    /// <summary>
    /// The constructor creates no list, so this stays null until a caller assigns it or
    /// ConvertFromCoreModel receives a non-null core list. Readers must allow for null.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
    private List<LicenseClientExpirableVolume> expirableVolumes;
    private System.DateTime expires;
    private long featureCountCurrent;
    private long featureCountMax;
    private int id;
    private string name;
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
    private long nonExpirableAbsoluteVolumeCurrent;
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
    private long nonExpirableAbsoluteVolumeMax;
    private long periodicVolumeCurrent;
    private long periodicVolumeMax;
    private short periodicVolumeTime;
    private DateTime periodStart;
    /// <summary>
    /// Like the expirable list, this starts null, and ConvertToCoreModel skips it while it is null.
    /// </summary>
    private List<LicenseClientReserveFeature> reserveFeatures;
    private int reserveId;
    private bool isSystemLicense;

    #endregion

    #region Ctor
    /// <summary>
    /// Ctor
    /// </summary>
    public LicenseClientInfo()
    {
    }
    #endregion


    #region Properties

    /// <summary>
    /// Orders 0 to 22 give every member its own rank, so the wire order follows the declaration
    /// order here rather than alphabetical order.
    /// </summary>
    [DataMember(Name = "AbsoluteVolumeCurrent", Order = 0, IsRequired = false)]
    public long AbsoluteVolumeCurrent
    {
      get
      {
        return absoluteVolumeCurrent;
      }
      set
      {
        absoluteVolumeCurrent = value;
      }
    }

    [DataMember(Name = "AbsoluteVolumeMax", Order = 1, IsRequired = false)]
    public long AbsoluteVolumeMax
    {
      get
      {
        return absoluteVolumeMax;
      }
      set
      {
        absoluteVolumeMax = value;
      }
    }

    /// <summary>
    /// A message without this element leaves the property null rather than an empty list; only an
    /// element present with no items yields an empty list.
    /// </summary>
    [DataMember(Name = "ExpirableVolumes", Order = 2, IsRequired = false)]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
    public List<LicenseClientExpirableVolume> ExpirableVolumes
    {
      get
      {
        return expirableVolumes;
      }
      set
      {
        expirableVolumes = value;
      }
    }

    /// <summary>
    /// Unset dates stay at DateTime.MinValue after default construction or deserialization, and
    /// both conversions pass that value on unchanged.
    /// </summary>
    [DataMember(Name = "Expires", Order = 3, IsRequired = false)]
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

    [DataMember(Name = "FeatureCountCurrent", Order = 4, IsRequired = false)]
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

    [DataMember(Name = "FeatureCountMax", Order = 5, IsRequired = false)]
    public long FeatureCountMax
    {
      get
      {
        return featureCountMax;
      }
      set
      {
        featureCountMax = value;
      }
    }

    [DataMember(Name = "Id", Order = 6, IsRequired = false)]
    public int Id
    {
      get
      {
        return id;
      }
      set
      {
        id = value;
      }
    }

    [DataMember(Name = "Name", Order = 7, IsRequired = false)]
    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }

    [DataMember(Name = "NonExpirableAbsoluteVolumeCurrent", Order = 8, IsRequired = false)]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
    public long NonExpirableAbsoluteVolumeCurrent
    {
      get
      {
        return nonExpirableAbsoluteVolumeCurrent;
      }
      set
      {
        nonExpirableAbsoluteVolumeCurrent = value;
      }
    }

    [DataMember(Name = "NonExpirableAbsoluteVolumeMax", Order = 9, IsRequired = false)]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Expirable", Justification = "ok")]
    public long NonExpirableAbsoluteVolumeMax
    {
      get
      {
        return nonExpirableAbsoluteVolumeMax;
      }
      set
      {
        nonExpirableAbsoluteVolumeMax = value;
      }
    }

    [DataMember(Name = "PeriodicVolumeCurrent", Order = 10, IsRequired = false)]
    public long PeriodicVolumeCurrent
    {
      get
      {
        return periodicVolumeCurrent;
      }
      set
      {
        periodicVolumeCurrent = value;
      }
    }

    [DataMember(Name = "PeriodicVolumeMax", Order = 11, IsRequired = false)]
    public long PeriodicVolumeMax
    {
      get
      {
        return periodicVolumeMax;
      }
      set
      {
        periodicVolumeMax = value;
      }
    }

    /// <summary>
    /// Declared as short, so only values from -32768 to 32767 fit, both in this object and in what
    /// it exchanges.
    /// </summary>
    [DataMember(Name = "PeriodicVolumeTime", Order = 12, IsRequired = false)]
    public short PeriodicVolumeTime
    {
      get
      {
        return periodicVolumeTime;
      }
      set
      {
        periodicVolumeTime = value;
      }
    }
  
    [DataMember(Name = "PeriodStart", Order = 13, IsRequired = false)]
    public DateTime PeriodStart
    {
      get
      {
        return periodStart;
      }
      set
      {
        periodStart = value;
      }
    }

    [DataMember(Name = "ReserveFeatures", Order = 14, IsRequired = false)]
    public List<LicenseClientReserveFeature> ReserveFeatures
    {
      get
      {
        return reserveFeatures;
      }
      set
      {
        reserveFeatures = value;
      }
    }

    [DataMember(Name = "ReserveId", Order = 15, IsRequired = false)]
    public int ReserveId
    {
      get
      {
        return reserveId;
      }
      set
      {
        reserveId = value;
      }
    }

    [DataMember(Name = "IsSystemLicense", Order = 16, IsRequired = false)]
    public bool IsSystemLicense
    {
      get
      {
        return isSystemLicense;
      }
      set
      {
        isSystemLicense = value;
      }
    }

    /// <summary>
    /// These auto-properties extend the contract at Orders 17 to 22. Because IsRequired is false,
    /// messages that lack them still deserialize and leave false, 0 or null.
    /// </summary>
    [DataMember(Name = "IsVolumeLicense", Order = 17, IsRequired = false)]
    public bool IsVolumeLicense { get; set; }

    [DataMember(Name = "IsFeatureLicense", Order = 18, IsRequired = false)]
    public bool IsFeatureLicense { get; set; }

    [DataMember(Name = "AvailableVolume", Order = 19, IsRequired = false)]
    public long AvailableVolume { get; set; }

    /// <summary>
    /// TermLicenses has no initializer either, so it starts null and is converted only once
    /// something has set it.
    /// </summary>
    [DataMember(Name = "TermLicenses", Order = 20, IsRequired = false)]
    public List<LicenseClientTermLicense> TermLicenses { get; set; }

    [DataMember(Name = "ExpireWarningDays", Order = 21, IsRequired = false)]
    public int ExpireWarningDays { get; set; }

    [DataMember(Name = "TermOnly", Order = 22, IsRequired = false)]
    public bool TermOnly { get; set; }

    #endregion

    #region ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseClientInfo> Members

    /// <summary>
    /// 
    ///   ExtensionDataObject, create uml
    /// </summary>
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Builds a new core object in two phases: first the twenty scalar properties are assigned,
    /// then each non-null SDK list is walked and its converted elements are appended.
    /// </summary>
    public virtual DalsaTix.Core.Model.Licensing.LicenseClientInfo ConvertToCoreModel()
    {
      var licenseClientInfo = new DalsaTix.Core.Model.Licensing.LicenseClientInfo();
      licenseClientInfo.AbsoluteVolumeCurrent = AbsoluteVolumeCurrent;
      licenseClientInfo.AbsoluteVolumeMax = AbsoluteVolumeMax;
      licenseClientInfo.Expires = Expires;
      licenseClientInfo.FeatureCountCurrent = FeatureCountCurrent;
      licenseClientInfo.FeatureCountMax = FeatureCountMax;
      licenseClientInfo.Id = Id;
      licenseClientInfo.Name = Name;
      licenseClientInfo.NonExpirableAbsoluteVolumeCurrent = NonExpirableAbsoluteVolumeCurrent;
      licenseClientInfo.NonExpirableAbsoluteVolumeMax = NonExpirableAbsoluteVolumeMax;
      licenseClientInfo.PeriodicVolumeCurrent = PeriodicVolumeCurrent;
      licenseClientInfo.PeriodicVolumeMax = PeriodicVolumeMax;
      licenseClientInfo.PeriodicVolumeTime = PeriodicVolumeTime;
      licenseClientInfo.PeriodStart = PeriodStart;
      licenseClientInfo.ReserveId = ReserveId;
      licenseClientInfo.IsSystemLicense = IsSystemLicense;
      licenseClientInfo.IsFeatureLicense = IsFeatureLicense;
      licenseClientInfo.IsVolumeLicense = IsVolumeLicense;
      licenseClientInfo.AvailableVolume = AvailableVolume;
      licenseClientInfo.ExpireWarningDays = ExpireWarningDays;
      licenseClientInfo.TermOnly = TermOnly;

      // Items are added to the list exposed by the freshly constructed core object, so that list
      // must already exist after construction. A null SDK list adds nothing and leaves the core
      // list as constructed. For example, two expirable volumes here become two new core entries
      // appended there.
      if (ExpirableVolumes != null)
      {
        foreach (LicenseClientExpirableVolume expirableVolume in ExpirableVolumes)
        {
          // Each element must be non-null because its own ConvertToCoreModel is invoked. Each call
          // returns a new core object, so the SDK tree and the core tree share no element
          // instances.
          licenseClientInfo.ExpirableVolumes.Add(expirableVolume.ConvertToCoreModel());
        }
      }

      if (ReserveFeatures != null)
      {
        foreach (LicenseClientReserveFeature reserveFeature in ReserveFeatures)
        {
          licenseClientInfo.ReserveFeatures.Add(reserveFeature.ConvertToCoreModel());
        }
      }

      // The conversion is recursive here: each term license also converts its own reserve features
      // into its new core object.
      if (TermLicenses != null)
      {
        foreach (LicenseClientTermLicense clientTermLicense in TermLicenses)
        {
          licenseClientInfo.TermLicenses.Add(clientTermLicense.ConvertToCoreModel());
        }
      }

      return licenseClientInfo;
    }

    /// <summary>
    /// Rebuilds this object in place from a core object, interleaving scalar copies with list
    /// rebuilds. No step reads a value set by an earlier one, so the order has no effect on the
    /// result.
    /// </summary>
    public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseClientInfo coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      AbsoluteVolumeCurrent = coreModelObject.AbsoluteVolumeCurrent;
      AbsoluteVolumeMax = coreModelObject.AbsoluteVolumeMax;
      // A non-null core list replaces the SDK list with a freshly built one, but a null core list
      // leaves the current SDK list untouched. For example, an instance already holding three
      // volumes still holds those three after converting from a core object whose list is null.
      if (coreModelObject.ExpirableVolumes != null)
      {
        ExpirableVolumes = new List<LicenseClientExpirableVolume>();
        foreach (DalsaTix.Core.Model.Licensing.LicenseClientExpirableVolume expirableVolume in coreModelObject.ExpirableVolumes)
        {
          // Each element starts empty and is then filled, so the element's own not-null check runs
          // on every core item.
          var volume = new LicenseClientExpirableVolume();
          volume.ConvertFromCoreModel(expirableVolume);
          ExpirableVolumes.Add(volume);
        }
      }
      Expires = coreModelObject.Expires;
      FeatureCountCurrent = coreModelObject.FeatureCountCurrent;
      FeatureCountMax = coreModelObject.FeatureCountMax;
      Id = coreModelObject.Id;
      Name = coreModelObject.Name;
      NonExpirableAbsoluteVolumeCurrent = coreModelObject.NonExpirableAbsoluteVolumeCurrent;
      NonExpirableAbsoluteVolumeMax = coreModelObject.NonExpirableAbsoluteVolumeMax;
      PeriodicVolumeCurrent = coreModelObject.PeriodicVolumeCurrent;
      PeriodicVolumeMax = coreModelObject.PeriodicVolumeMax;
      PeriodicVolumeTime = coreModelObject.PeriodicVolumeTime;
      PeriodStart = coreModelObject.PeriodStart;
      // Reserve features follow the same rule: a replacement list is built only when the core side
      // has a list, otherwise the existing one stays.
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
      ReserveId = coreModelObject.ReserveId;
      IsSystemLicense = coreModelObject.IsSystemLicense;
      IsFeatureLicense = coreModelObject.IsFeatureLicense;
      IsVolumeLicense = coreModelObject.IsVolumeLicense;
      AvailableVolume = coreModelObject.AvailableVolume;

      // Each term license fills its own reserve-feature list in turn, so the whole nested
      // structure comes back as new SDK objects.
      if (coreModelObject.TermLicenses != null)
      {
        TermLicenses = new List<LicenseClientTermLicense>();
        foreach (DalsaTix.Core.Model.Licensing.LicenseClientTermLicense reserveFeature in coreModelObject.TermLicenses)
        {
          var feature = new LicenseClientTermLicense();
          feature.ConvertFromCoreModel(reserveFeature);
          TermLicenses.Add(feature);
        }
      }

      // With these two, the same twenty scalars that ConvertToCoreModel writes are read back here,
      // which keeps the two directions symmetric.
      ExpireWarningDays = coreModelObject.ExpireWarningDays;
      TermOnly = coreModelObject.TermOnly;
    }

    #endregion
  }
}
