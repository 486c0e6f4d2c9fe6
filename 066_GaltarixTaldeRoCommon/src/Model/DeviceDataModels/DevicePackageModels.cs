using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galtarix.TaldeRo.Common.Model.DeviceDataModels
{
  /// <summary>
  /// An organization specific setting that a device package may override.
  /// </summary>
  [DataContract]
  public class OverridableSetting
  {
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public string Namespace { get; set; }

    [DataMember]
    public string Value { get; set; }

    [DataMember]
    public bool IsAllowUpload { get; set; }

    [DataMember]
    public bool IsObscured { get; set; }

    [DataMember]
    public bool IsOverridable { get; set; }

    [DataMember]
    public bool IsPreviewable { get; set; }

    [DataMember]
    public string UploadFileExtension { get; set; }
  }

  /// <summary>
  /// The overridable settings of an organization.
  /// </summary>
  [DataContract]
  public class GetOverridableSettingResponse
  {
    [DataMember]
    public List<OverridableSetting> Settings { get; set; }
  }

  /// <summary>
  /// Asks for the device package of a session, with the parts to include.
  /// </summary>
  [DataContract]
  public class GetDevicePackageRequest
  {
    [DataMember]
    public string SessionId { get; set; }

    [DataMember]
    public bool IncludeDevices { get; set; }

    [DataMember]
    public bool IncludeDeviceProfiles { get; set; }

    [DataMember]
    public bool IncludeDeviceSettings { get; set; }
  }

  /// <summary>
  /// The device package data.
  /// </summary>
  [DataContract]
  public class GetDevicePackageResponse
  {
    [DataMember]
    public string PackageData { get; set; }
  }

  /// <summary>
  /// Saves a device package with its overridable settings.
  /// </summary>
  [DataContract]
  public class SetDevicePackageRequest
  {
    [DataMember]
    public string SessionId { get; set; }

    [DataMember]
    public string PackageData { get; set; }

    [DataMember]
    public IList<OverridableSetting> OverridableSettings { get; set; }

    [DataMember]
    public bool OverwriteDevices { get; set; }

    [DataMember]
    public bool OverwriteDeviceProfiles { get; set; }

    [DataMember]
    public bool OverwriteDeviceSettings { get; set; }
  }

  /// <summary>
  /// The result of saving a device package.
  /// </summary>
  [DataContract]
  public class SetDevicePackageResponse
  {
    [DataMember]
    public string ErrorCode { get; set; }

    [DataMember]
    public string ErrorMessage { get; set; }
  }

  /// <summary>
  /// Deletes the device package data that an import installed.
  /// </summary>
  [DataContract]
  public class DeleteDevicePackageRequest
  {
    [DataMember]
    public string SessionId { get; set; }

    [DataMember]
    public string NewPackageData { get; set; }
  }

  /// <summary>
  /// The result of deleting a device package.
  /// </summary>
  [DataContract]
  public class DeleteDevicePackageResponse
  {
    [DataMember]
    public string ErrorMessage { get; set; }
  }
}
