/*
 * Holds settable static strings that are shared across the process for helper messages and labels.
 */
namespace Galtarix.DORDALIX.DataModel.Helpers.Resources
{
    public class DataModelHelperResources
    {
        public static string Error_PDFAVersion13 { get; set; }
        public static string Error_PDFVersion13_14_JPEG2K { get; set; }
        public static string ColorModeBlackAndWhite { get; set; }
    }
}
