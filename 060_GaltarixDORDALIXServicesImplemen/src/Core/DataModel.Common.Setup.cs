namespace Galtarix.DORDALIX.DataModel.Common.Setup
{











    public class AdminCustomizations
    {
        public global::System.Collections.Generic.List<string> IconList { get; set; }
    }



    public class BrivotixAppDeployer
    {
        public static global::DummyNs.D__BrivotixAppDeployer__DeployBrivotixApp DeployBrivotixApp(params object[] a) { return null; }
    }

    public class ButtonConfigurationRequestUserCredential
    {
        public string User { get; set; }
    }

    public class ButtonContext
    {
        public static int Destination { get; set; }
        public static int Shortcut { get; set; }
    }

    public class CaptureEnvironment
    {
        public static bool IsCaptureInstalled { get; set; }
    }

    public class CertificateValidator
    {
    }

    public class CsfUrlMap
    {
    }


    public class Customization
    {
        public static global::System.Collections.Generic.List<string> GetIconList(params object[] a) { return null; }
        public global::System.IO.Stream GetCustomizationIcon(params object[] a) { return null; }
        public global::DummyNs.D__Customization__DeleteIcon DeleteIcon(params object[] a) { return null; }
        public global::DummyNs.D__Customization__UploadCustomizationIcon UploadCustomizationIcon(params object[] a) { return null; }
    }

    public class DORDALIXBaseException : System.Exception
    {
        public bool CanRetry { get; set; }
        public int ErrorCode { get; set; }
    }

    public class DORDALIXInterfaceManager
    {
    }

    public class DateDataType
    {
    }

    public class DestinationBase
    {
        public global::DummyNs.D__DestinationBase__GetPageLevelBarcodes GetPageLevelBarcodes(params object[] a) { return null; }
        public global::DummyNs.D__DestinationBase__PerformPageLevelBarcodes PerformPageLevelBarcodes(params object[] a) { return null; }
        public global::DummyNs.D__DestinationBase__ExpandFieldMacros ExpandFieldMacros(params object[] a) { return null; }
        public static global::DummyNs.D__DestinationBase__SetErrorMessage SetErrorMessage(params object[] a) { return null; }
        public static global::DummyNs.D__DestinationBase__GetAllowSplitLoginPasswordField GetAllowSplitLoginPasswordField(params object[] a) { return null; }
    }

    public class DestinationContexts
    {
        public static int Destination { get; set; }
        public static int Shortcut { get; set; }
    }


    public class DestinationServiceHelper
    {
        public static global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut GetShortcut(params object[] a) { return null; }
        public static global::Galtarix.DORDALIX.DataModel.Common.Setup.Destination GetDestination(params object[] a) { return null; }
        public static global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton CreateClientButton(params object[] a) { return null; }
        public static string GetShortcutID(params object[] a) { return null; }
        public static global::DummyNs.D__DestinationServiceHelper__GetDestinationShortcut GetDestinationShortcut(params object[] a) { return null; }
    }





    public class DordalixSettings
    {
        public static global::DummyNs.D__DordalixSettings__Settings Settings { get; set; }
    }

    public class EmailAddressDataType
    {
    }

    public class FieldsNotAvailableException : System.Exception
    {
    }


    public class GridSetting
    {
    }


    public class HpRegister
    {
        public static global::DummyNs.D__HpRegister__Register Register(params object[] a) { return null; }
    }


    public interface IDestinationFactory
    {
        global::Galtarix.Common.Destinations.IDestination2 InstantiateDestination(params object[] a);
        bool AllowSetupCredentials { get; set; }
        string Name { get; set; }
    }



    public interface IKFSFormType
    {
        global::DummyNs.D__IKFSFormType__FormTypeName FormTypeName { get; set; }
        global::DummyNs.D__IKFSFormType__BatchClassName BatchClassName { get; set; }
        bool IsLoosePages { get; set; }
    }

    public interface IKFSFormTypeManager
    {
        global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Setup.IKFSFormType> RetrieveAllFormTypes(params object[] a);
    }

    public interface IKFSInterface
    {
        global::Galtarix.DORDALIX.DataModel.Common.Setup.IKFSFormTypeManager FormTypeManager { get; set; }
    }

    public interface IKFSInterfaceManager
    {
        global::Galtarix.DORDALIX.DataModel.Common.Setup.IKFSInterface DORDALIXInterface { get; set; }
    }

    public class ImageAnnotator
    {
        public global::DummyNs.D__ImageAnnotator__AnnotateImage AnnotateImage(params object[] a) { return null; }
    }

    public class ImageRedactor
    {
        public global::DummyNs.D__ImageRedactor__RedactImage RedactImage(params object[] a) { return null; }
    }

    public class ImageResizer
    {
        public global::DummyNs.D__ImageResizer__CreateThumbnailBmp24Bpp CreateThumbnailBmp24Bpp(params object[] a) { return null; }
        public global::DummyNs.D__ImageResizer__CreateThumbnail CreateThumbnail(params object[] a) { return null; }
    }

    public class ImageTagInfo
    {
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.TiffCompressionTag GetTiffCompression(params object[] a) { return null; }
    }

    public enum ItemType
    {
        Manual,
    }

    public enum JavaButtonType
    {
        Icon,
        Builtin,
    }

    public class JavaMfpSuggested
    {
        public string Value { get; set; }
        public string DisplayValue { get; set; }
    }

    public class JavaSearchListEntry
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Value { get; set; }
    }






    public class ObjectAssociationHelper
    {
        public static global::DummyNs.D__ObjectAssociationHelper__FilterAssociations FilterAssociations(params object[] a) { return null; }
        public static global::DummyNs.D__ObjectAssociationHelper__FilterAndConvertAssociations FilterAndConvertAssociations(params object[] a) { return null; }
    }

    public class ObjectDatabaseAssociationHelper
    {
        public static global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminProfile> FilterAndConvertAssociations(params object[] a) { return null; }
    }


    public class PageOptionsXml
    {
        public string ToXml(params object[] a) { return null; }
        public string Thumbprint { get; set; }
    }


    public class PathDataType
    {
    }


    public class PhoneNumberDataType
    {
    }

    public class PreferenceScanSetting
    {
    }


    public class RESTfulIndexField
    {
        public global::DummyNs.D__RESTfulIndexField__Name Name { get; set; }
    }

    public enum ResponseStatus
    {
        CouldNotAuthenticateUser,
    }

    public class ReturnCodes
    {
        public static global::DummyNs.D__ReturnCodes__RespCodes RespCodes { get; set; }
    }



    public class SSOAuthentication
    {
    }



    public class StringDataType
    {
        public global::DummyNs.D__StringDataType__IsValid IsValid(params object[] a) { return null; }
    }


    public enum TiffCompressionTag
    {
        COMPRESSION_UNKNOWN,
        COMPRESSION_CCITT3,
    }

    public class TransactionHistory
    {
        public global::System.DateTime DateCreated { get; set; }
        public global::System.DateTime DateSubmitted { get; set; }
        public string DestinationName { get; set; }
        public string ID { get; set; }
        public string UserName { get; set; }
        public int Pages { get; set; }
        public string Status { get; set; }
    }


    public class URLDataType
    {
    }

}
