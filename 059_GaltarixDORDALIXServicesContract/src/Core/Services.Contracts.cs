using System.ServiceModel;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.DataModel.WCF.Synchronization;
using Galtarix.DORDALIX.DataModel.WCF.Update;

namespace Galtarix.DORDALIX.Services.Contracts
{
    /// <summary>
    /// Device administration (part of the admin console services).
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IAdminDeviceService
    {
    }

    /// <summary>
    /// The shortcut and index field configuration that devices show, and its validation.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IDestinationService
    {
        [OperationContract]
        ButtonConfigurationResponse GetButtonConfiguration(ButtonConfigurationRequest request);

        [OperationContract]
        ButtonConfigurationResponse GetButtonConfigurationOnValueChange(ButtonOnValueChangeRequest request);

        [OperationContract]
        ButtonConfigurationResponse ValidateBeforeSubmit(ButtonOnValueChangeRequest request);

        [OperationContract]
        FieldValidationResponse ValidateField(FieldValidationRequest request);

        [OperationContract]
        bool Ping();

        [OperationContract]
        bool LoginEnabled();
    }

    /// <summary>
    /// Device registration, licensing and configuration.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IDeviceService
    {
        [OperationContract]
        DeviceConfigurationResponse GetDeviceConfiguration(DeviceConfigurationRequest request);

        [OperationContract]
        DeviceConfigurationResponse GetLoginOnlyConfiguration(DeviceConfigurationRequest request);

        [OperationContract]
        DeviceConfigurationResponse LicenseCheckOnly(DeviceConfigurationRequest request);

        [OperationContract]
        ResponseBase CheckLicense();
    }

    /// <summary>
    /// Client self-update: the list of update files and their content.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IDordalixUpdateService
    {
        [OperationContract]
        FileListResponse GetUpdates(string value);

        [OperationContract]
        DORDALIXPatchFile GetFile(FileIdentifierWrapper path);
    }

    /// <summary>
    /// Scan jobs: a transaction is started, receives its pages and is ended (released).
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IScanJobService
    {
        [OperationContract]
        StartTransactionResponse StartTransaction(StartTransactionRequest request);

        [OperationContract]
        ScanPageResponse ScanPage(ScanPageRequest request);

        [OperationContract]
        EndTransactionResponse EndTransaction(EndTransactionRequest request);

        [OperationContract]
        UpdateTransactionResponse UpdateTransaction(UpdateTransactionRequest request);

        [OperationContract]
        GetJobHistoryLogsResponse GetJobHistoryLogs(GetJobHistoryLogsRequest request);
    }

    /// <summary>
    /// Parameters kept in a device session.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IDeviceSessionParameterService
    {
        [OperationContract]
        DeviceSessionParameterResponse GetDeviceSessionParameter(DeviceSessionParameterRequest request);
    }
}
