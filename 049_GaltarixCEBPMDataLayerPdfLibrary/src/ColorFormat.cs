/*
 * Selects the pixel layout a page is rendered into: 24-bit RGB or 8-bit indexed gray.
 */
namespace Galtarix.CEBPM.DataLayer.PdfLibrary
{
    public enum ColorFormat
    {
        Rgb24Bpp,

        Gray8Bpp
    }
}
