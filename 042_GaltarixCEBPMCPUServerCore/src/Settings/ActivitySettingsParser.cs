using System;
using System.Linq;
using System.Xml.Linq;
using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    /// <summary>
    /// Reads the settings of one capture action from its configuration XML: each setting is the
    /// element named like the setting (the PDF text extraction mode is PdfTextExtractionMode, as the
    /// core writes it), wherever it stands in the action; a setting that is missing or unreadable
    /// keeps its default. The enhancement profile is the ScanVrsProfile element's XML, and its
    /// ImageEnhancementSettings switches the enhancement on.
    /// </summary>
    public static class ActivitySettingsParser
    {
        public static PdfPreparationSettings ParsePdfPreparationSettings(string xml)
        {
            XElement action = XElement.Parse(xml);
            var settings = new PdfPreparationSettings();
            settings.TextExtractionMode = ReadEnum(action, "PdfTextExtractionMode", settings.TextExtractionMode);
            return settings;
        }

        public static ImageProcessingSettings ParseImageProcessingSettings(string xml)
        {
            XElement action = XElement.Parse(xml);
            var settings = new ImageProcessingSettings(
                ReadBool(action, "ImageEnhancementSettings", false),
                ReadBool(action, "DiscardBlankPages", false),
                action.DescendantsAndSelf("ScanVrsProfile").Select(e => e.ToString()).FirstOrDefault() ?? string.Empty);

            settings.ConvertPageImages = ReadBool(action, "ConvertPageImages", settings.ConvertPageImages);
            settings.ForceGenerateImageThumbnails = ReadBool(action, "ForceGenerateImageThumbnails", settings.ForceGenerateImageThumbnails);
            settings.KeepOriginalImage = ReadBool(action, "KeepOriginalImage", settings.KeepOriginalImage);
            settings.OriginalImageRenditionName = ReadText(action, "OriginalImageRenditionName") ?? settings.OriginalImageRenditionName;
            settings.PdfTextExtractionMode = ReadEnum(action, "PdfTextExtractionMode", settings.PdfTextExtractionMode);
            return settings;
        }

        private static string ReadText(XElement action, string name)
        {
            XElement element = action.DescendantsAndSelf(name).FirstOrDefault();
            return element == null ? null : element.Value.Trim();
        }

        private static bool ReadBool(XElement action, string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(ReadText(action, name), out value) ? value : defaultValue;
        }

        private static T ReadEnum<T>(XElement action, string name, T defaultValue) where T : struct
        {
            T value;
            return Enum.TryParse(ReadText(action, name), true, out value) ? value : defaultValue;
        }
    }
}
