namespace Galtarix.DORDALIX.DataModel.Common.Settings.Export
{
    public class ExportSettingHelper
    {
    }

    public class ExportSettingsXml
    {
    }

    public class PdfCompliance
    {
    }

    public class PdfCompressionFormat
    {
    }

    public class PdfVersion
    {
    }
}
