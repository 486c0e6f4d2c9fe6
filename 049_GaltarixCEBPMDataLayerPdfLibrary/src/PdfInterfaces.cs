/*
 * Public contract of the PDF library: a disposable document exposes a read-only list of pages.
 * Each page can be rendered to a bitmap or split into text lines made of positioned words.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Galtarix.CEBPM.DataLayer.PdfLibrary
{
    public interface IPdfDocument : System.IDisposable
    {
        ReadOnlyCollection<IPdfPage> Pages { get; }
    }

    public interface IPdfPage
   {
        /// <summary>
        /// In the shown implementation these are page units, with width and height swapped for
        /// pages rotated 90 or 270 degrees.
        /// </summary>
        int Width { get; }
        int Height { get; }

        /// <summary>
        /// In the shown implementation, overloads without resolutions use 300 dpi and overloads
        /// without a format use 24-bit RGB.
        /// </summary>
        System.Drawing.Bitmap Draw();
        System.Drawing.Bitmap Draw(ColorFormat format);
        System.Drawing.Bitmap Draw(float horizontalResolution, float verticalResolution);
        System.Drawing.Bitmap Draw(float horizontalResolution, float verticalResolution, ColorFormat format);

        ICollection<IPdfTextLine> ExtractTextLines();
        ICollection<IPdfTextLine> ExtractTextLines(float horizontalResolution, float verticalResolution);
    }

    public interface IPdfTextLine
    {
        int Left { get; }
        int Top { get; }
        int Width { get; }
        int Height { get; }

        ICollection<IPdfWord> Words { get; }
    }

    public interface IPdfWord
    {
        string Text { get; }
        int Left { get; }
        int Top { get; }
        int Width { get; }
        int Height { get; }

        bool RightToLeft { get; }
    }
}
