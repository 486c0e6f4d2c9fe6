/*
 * Target PDF version; Default, being unmapped, triggers no version conversion.
 */
namespace Galtarix.CEBPM.PdfCreator
{
    public enum PdfVersion
    {
        Default,

        Pdf13 = 3,

        Pdf14,

        Pdf15,

        Pdf16,

        Pdf17
    }
}
