namespace Galtarix.DORDALIX.DataModel.WCF.Administrative
{
    public class AdminDestination
    {
    }

    public class AdminDestinationField
    {
    }

    public class AdminDestinationFieldType
    {
    }

    public class AdminDestinationFieldValue
    {
    }

    public class AdminForm
    {
    }

    public class AdminObjectCreateResponse<T>
    {
    }

    public class AdminObjectDeleteResponse<T>
    {
    }

    public class AdminObjectInfoResponse<T>
    {
    }

    public class AdminObjectListRequest<T>
    {
    }

    public class AdminObjectListResponse<T>
    {
    }

    public class AdminObjectMulitpleInfoResponse
    {
    }

    public class AdminObjectUpdateMulitpleRequest
    {
    }

    public class AdminPackage
    {
    }

    public class AdminPackageCreateRequest
    {
    }

    public class AdminPackageImportRequest
    {
    }

    public class AdminPackageImportResponse
    {
    }

    public class AdminPackageInfoResponse
    {
    }

    public class AdminPackageUpdateRequest
    {
    }

    public class AdminPackageUploadResponse
    {
    }

    public class AdminProfile
    {
    }

    public class AdminProfileCreateRequest
    {
    }

    public class AdminProfileInfoResponse
    {
    }

    public class AdminProfileUpdateRequest
    {
    }

    public class AdminScanSetting
    {
    }

    public class AdminScanSettingFlags
    {
    }

    public class AdminShortcut
    {
    }

    public class AdminShortcutConfigRequest
    {
    }

    public class AdminShortcutConfigResponse
    {
    }

    public class AdminShortcutCreateRequest
    {
    }

    public class AdminShortcutInfoResponse
    {
    }

    public class AdminShortcutListResponse
    {
    }

    public class AdminShortcutUpdateRequest
    {
    }

    public class AppInfoResponse
    {
    }

    public class ButtonConfigResponse
    {
    }

    public class ClientConfigurationRequest
    {
    }

    public class CoversheetRequest
    {
    }

    public class CoversheetResponse
    {
    }

    public class DeleteSelectedResponse
    {
    }

    public class DisplaySettingsRequest
    {
    }

    public class DisplaySettingsResponse
    {
    }

    public class GetDocumentListResponse
    {
    }

    public class GetJobHistoryLogsResponse
    {
    }

    public class GetTransactionHistoryListResponse
    {
    }

    public class GridDisplaySettingsRequest
    {
    }

    public class GridDisplaySettingsResponse
    {
    }

    public class JobSubmitRequest
    {
    }

    public class LastSyncTimeResponse
    {
    }

    public class LocalizeResponse
    {
    }

    public class PageSubmitRequest
    {
    }

    public class PreferenceScanSettingsRequest
    {
    }

    public class PreferenceScanSettingsResponse
    {
    }

    public class ProxyServerSettingResponse
    {
    }

    public class ScanSettingResponse
    {
    }

    public class SessionIDResponse
    {
    }

    public class SyncDataRequest
    {
    }

    public class SyncDataResponse
    {
    }

    public class SyncableDataModel
    {
    }

    public class ThinclientConfigurationResponse
    {
    }

    public class TransactionUpdateRequest
    {
    }

    public class UpdateTransactionRequest
    {
    }

    public class UpdateTransactionResponse
    {
    }

    public class WebScanGetLicenseResponse
    {
    }

    public class AdminObjectUpdateResponse<T>
    {
    }

    public class TaldeRoServiceHelper
    {
    }
}
