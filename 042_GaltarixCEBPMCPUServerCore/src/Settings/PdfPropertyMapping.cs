/*
 * Pairs a property value with a source label, and three constant labels are defined for it; the
 * constructor stores both strings without checking the source against them.
 */
namespace Galtarix.CEBPM.CPUServer.Core.Settings
{
    public class PdfPropertyMapping
    {
        public const string StaticSource = "Static";
        public const string DynamicSource = "Dynamic";
        public const string DocumentTypeSource = "Document Type";

        public PdfPropertyMapping(string source, string value)
        {
            Source = source;
            Value = value;
        }

        public string Source { get; private set; }

        public string Value { get; private set; }
    }
}
