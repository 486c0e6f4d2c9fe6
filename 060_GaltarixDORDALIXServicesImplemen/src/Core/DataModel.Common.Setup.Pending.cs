namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    public class BrivotixAppDeployer
    {
        public static global::DummyNs.D__BrivotixAppDeployer__DeployBrivotixApp DeployBrivotixApp(params object[] a) { return null; }
    }

    public class Customization
    {
        public static global::System.Collections.Generic.List<string> GetIconList(params object[] a) { return null; }
        public global::System.IO.Stream GetCustomizationIcon(params object[] a) { return null; }
        public global::DummyNs.D__Customization__DeleteIcon DeleteIcon(params object[] a) { return null; }
        public global::DummyNs.D__Customization__UploadCustomizationIcon UploadCustomizationIcon(params object[] a) { return null; }
    }

    public class DestinationBase
    {
        public global::DummyNs.D__DestinationBase__GetPageLevelBarcodes GetPageLevelBarcodes(params object[] a) { return null; }
        public global::DummyNs.D__DestinationBase__PerformPageLevelBarcodes PerformPageLevelBarcodes(params object[] a) { return null; }
        public global::DummyNs.D__DestinationBase__ExpandFieldMacros ExpandFieldMacros(params object[] a) { return null; }
        public static global::DummyNs.D__DestinationBase__SetErrorMessage SetErrorMessage(params object[] a) { return null; }
        public static global::DummyNs.D__DestinationBase__GetAllowSplitLoginPasswordField GetAllowSplitLoginPasswordField(params object[] a) { return null; }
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

    public class HpRegister
    {
        public static global::DummyNs.D__HpRegister__Register Register(params object[] a) { return null; }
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

    public class RESTfulIndexField
    {
        public global::DummyNs.D__RESTfulIndexField__Name Name { get; set; }
    }

    public class ReturnCodes
    {
        public static global::DummyNs.D__ReturnCodes__RespCodes RespCodes { get; set; }
    }

    public class StringDataType
    {
        public global::DummyNs.D__StringDataType__IsValid IsValid(params object[] a) { return null; }
    }
}
