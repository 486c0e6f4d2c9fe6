using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Galtarix.TaldeRo.Common.Model;
using Galtarix.TaldeRo.Common.Model.DeviceDataModels;

namespace Galtarix.TaldeRo.Common.Interfaces.Device.Services
{
  /// <summary>
  /// Interface for device package service endpoint.
  /// </summary>
  [ServiceContract]
  public interface IDevicePackageService
  {
    /// <summary>
    /// Retrieve value of organization specific settings that are to be overridden in a device package.
    /// </summary>
    /// <param name="sessionData">Session data as request arguments.</param>
    /// <returns>A list of key-value pairs of organization specific settings.</returns>
    [OperationContract]
    [WebInvoke(Method = "POST", UriTemplate = "/overridablesettings/")]
    GetOverridableSettingResponse GetOverridableSettings(Stream sessionData);

    /// <summary>
    /// Gets the device package for the specified application type and application identifier.
    /// </summary>
    /// <param name="request">The get device package request.</param>
    /// <returns>Encrypted device package.</returns>
    [OperationContract]
    [WebInvoke(Method = "POST", UriTemplate = "/devicepackage/")]
    GetDevicePackageResponse GetDevicePackage(GetDevicePackageRequest request);

    /// <summary>
    /// Sets the device package.
    /// </summary>
    /// <param name="request">The set device package request.</param>
    /// <returns>Id of the saved device package.</returns>
    [OperationContract]
    [WebInvoke(Method = "POST", UriTemplate = "/devicepackage/set/")]
    SetDevicePackageResponse SetDevicePackage(SetDevicePackageRequest request);

    /// <summary>
    /// Deletes the device package.
    /// </summary>
    /// <param name="request">The delete device package request.</param>
    /// <returns>The result of the operation.</returns>
    [OperationContract]
    [WebInvoke(Method = "POST", UriTemplate = "/devicepackage/delete/")]
    DeleteDevicePackageResponse DeleteDevicePackage(DeleteDevicePackageRequest request);

    /// <summary>
    /// Initializes the service checking and adding any needed application settings.
    /// requires modification to the AppSettings.config file.
    /// </summary>
    [OperationContract]
    void Initialize();
  }
}
