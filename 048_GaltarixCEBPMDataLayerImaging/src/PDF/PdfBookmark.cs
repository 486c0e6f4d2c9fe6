using System.Drawing;

namespace Galtarix.CEBPM.DataLayer.Imaging.PDF
{
    /// <summary>
    /// A bookmark (outline entry) of a PDF: its title, text color and the zero-based page it
    /// opens.
    /// </summary>
    public class PdfBookmark
    {
        public PdfBookmark(string text, Color color, int pageIndex)
        {
            Text = text;
            Color = color;
            PageIndex = pageIndex;
        }

        public string Text { get; }

        public Color Color { get; }

        public int PageIndex { get; }
    }
}
