namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    public class Destination
    {
    }

    public class Device
    {
    }

    public class Shortcut
    {
    }

    public class Profile
    {
    }

    public class Category
    {
    }

    public class ClientDevice
    {
    }

    public class MFPDevice
    {
    }

    public class DeviceType
    {
    }

    public class Package
    {
    }

    public class ButtonType
    {
    }

    public enum LoginMethod
    {
        None,
        Password,
        BasicAuthentication,
        SessionOnly,
    }

    public class AdminCustomizations
    {
    }

    public class AdminPermission
    {
    }

    public class AdminShortcutOptionsXml
    {
    }

    public class BrivotixAppDeployer
    {
    }

    public class ButtonConfigurationRequestUserCredential
    {
    }

    public class ButtonContext
    {
    }

    public class CaptureEnvironment
    {
    }

    public class CertificateValidator
    {
    }

    public class CsfUrlMap
    {
    }

    public class CustomMetadataHelper
    {
    }

    public class Customization
    {
    }

    public class DORDALIXBaseException : System.Exception
    {
    }

    public class DORDALIXInterfaceManager
    {
    }

    public class DateDataType
    {
    }

    public class DestinationBase
    {
    }

    public class DestinationContexts
    {
    }

    public class DestinationCredentials
    {
    }

    public class DestinationServiceHelper
    {
    }

    public class DeviceConverter
    {
    }

    public class DeviceLog
    {
    }

    public class DeviceOptionsXml
    {
    }

    public class DordalixLicenseException : System.Exception
    {
    }

    public class DordalixSettings
    {
    }

    public class EmailAddressDataType
    {
    }

    public class FieldsNotAvailableException : System.Exception
    {
    }

    public class FileSizeFormatProvider
    {
    }

    public class GridSetting
    {
    }

    public class HashCalculator
    {
    }

    public class HpRegister
    {
    }

    public interface IAdminAudit
    {
    }

    public interface IDestinationFactory
    {
    }

    public interface IGroupToken
    {
    }

    public interface IIdentityStore
    {
    }

    public interface IKFSFormType
    {
    }

    public interface IKFSFormTypeManager
    {
    }

    public interface IKFSInterface
    {
    }

    public interface IKFSInterfaceManager
    {
    }

    public class ImageAnnotator
    {
    }

    public class ImageRedactor
    {
    }

    public class ImageResizer
    {
    }

    public class ImageTagInfo
    {
    }

    public class ItemType
    {
    }

    public class JavaButtonType
    {
    }

    public class JavaMfpSuggested
    {
    }

    public class JavaSearchListEntry
    {
    }

    public class JobHistoryLogQuery
    {
    }

    public class MultipartRequestParameter
    {
    }

    public class MultipartRequestParser
    {
    }

    public class MultipartStreamCreationDelegate
    {
    }

    public class NameFormat
    {
    }

    public class ObjectAssociationHelper
    {
    }

    public class ObjectDatabaseAssociationHelper
    {
    }

    public class PackageAssociationsXml
    {
    }

    public class PageOptionsXml
    {
    }

    public class PaperSize
    {
    }

    public class PathDataType
    {
    }

    public class PermissionsResolver
    {
    }

    public class PhoneNumberDataType
    {
    }

    public class PreferenceScanSetting
    {
    }

    public class ProfileOptionsXml
    {
    }

    public class RESTfulIndexField
    {
    }

    public class ResponseStatus
    {
    }

    public class ReturnCodes
    {
    }

    public class Role
    {
    }

    public class RoleOptions
    {
    }

    public class SSOAuthentication
    {
    }

    public class ShortcutOptionsXml
    {
    }

    public class SpaceChecker
    {
    }

    public class StringDataType
    {
    }

    public class SystemResourceChecker
    {
    }

    public class TiffCompressionTag
    {
    }

    public class TransactionHistory
    {
    }

    public class TransactionMetadata
    {
    }

    public class URLDataType
    {
    }

    public class UserInfoXml
    {
    }
}
