/*
 * Word text and a pixel box copied from a rectangle, fixed after construction, plus two settable
 * flags that the extractor fills from the finder's word so that MergeWords can decide which
 * single-character fragments to join.
 */
using System.Drawing;

namespace Galtarix.CEBPM.DataLayer.PdfLibrary.Implementation
{
    [System.Diagnostics.DebuggerDisplay("Word: {" + nameof(Text) + "}")]
    internal class PdfWord : IPdfWord
    {
        public PdfWord(string text, Rectangle rect, bool rightToLeft)
        {
            Text = text;

            Left = rect.Left;
            Top = rect.Top;
            Width = rect.Width;
            Height = rect.Height;
            RightToLeft = rightToLeft;
        }

        #region IPdfWord

        public string Text { get; private set; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool RightToLeft { get; private set; }

        #endregion  

        /// <summary>
        /// Read for its Link and Eol bits; compound words built from several fragments leave it at
        /// its default.
        /// </summary>
        internal Datalogics.PDFL.WordAttributeFlags Attributes { get; set; }

        internal bool LastWordInRegion { get; set; }
    }
}
