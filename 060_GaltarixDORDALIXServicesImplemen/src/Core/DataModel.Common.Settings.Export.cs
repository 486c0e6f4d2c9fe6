namespace Galtarix.DORDALIX.DataModel.Common.Settings.Export
{
    public class ExportSettingHelper
    {
    }

    public class ExportSettingsXml
    {
        public global::DummyNs.D__ExportSettingsXml__PdfCompressionFormat PdfCompressionFormat { get; set; }
        public global::DummyNs.D__ExportSettingsXml__PdfOcrAccuracy PdfOcrAccuracy { get; set; }
        public global::DummyNs.D__ExportSettingsXml__PdfOcrEnabled PdfOcrEnabled { get; set; }
        public string PdfOcrLanguage { get; set; }
        public global::DummyNs.D__ExportSettingsXml__PdfTextPlacement PdfTextPlacement { get; set; }
        public global::DummyNs.D__ExportSettingsXml__PdfVersion PdfVersion { get; set; }
        public global::DummyNs.D__ExportSettingsXml__TiffCompressionMode TiffCompressionMode { get; set; }
        public global::DummyNs.D__ExportSettingsXml__TiffMultipage TiffMultipage { get; set; }
        public global::DummyNs.D__ExportSettingsXml__UserOverrideEnabled UserOverrideEnabled { get; set; }
        public global::DummyNs.D__ExportSettingsXml__InheritFromDestination InheritFromDestination { get; set; }
        public global::DummyNs.D__ExportSettingsXml__ConversionFileType ConversionFileType { get; set; }
        public global::DummyNs.D__ExportSettingsXml__JpegQuality JpegQuality { get; set; }
        public global::DummyNs.D__ExportSettingsXml__PdfCompliance PdfCompliance { get; set; }
        public global::DummyNs.D__ExportSettingsXml__AutoOrientationEnabled AutoOrientationEnabled { get; set; }
        public global::DummyNs.D__ExportSettingsXml__BlankPageRemovalEnabled BlankPageRemovalEnabled { get; set; }
        public global::DummyNs.D__ExportSettingsXml__CropEnabled CropEnabled { get; set; }
        public global::DummyNs.D__ExportSettingsXml__DeskewEnabled DeskewEnabled { get; set; }
    }

    public enum PdfCompliance
    {
        Pdf_A1,
    }

    public enum PdfCompressionFormat
    {
        Pdf_JPEG2K,
    }

    public enum PdfVersion
    {
        Version_13,
        Version_14,
    }
}
