using Galtarix.CEBPM.DataLayer.Api;
using System.Security;
using System.Text;

namespace Galtarix.CEBPM.DataLayer.Extensions.hOCR
{
    /// <summary>
    /// Static class to export textual representation to hOCR format.
    /// </summary>
    public static class HOcrBuilder
    {
        /// <summary>
        /// Get the textual representation for the page.
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public static string ToHOcr(this IPage page)
        {
            // Produces one ocr_par paragraph holding a span per word, in line order and then word
            // order within each line. A page with no text lines still yields the empty paragraph
            // tags.
            var sb = new StringBuilder();

            // Wrap everything in paragraph
            sb.AppendLine("<p class='ocr_par'>");

            foreach (var textLine in page.TextLines)
                ToHOcr(textLine, sb);

            sb.AppendLine("</p>");
            return sb.ToString();
        }

        private static void ToHOcr(this ITextLine line, StringBuilder sb)
        {
            foreach (var word in line.Words)
                ToHOcr(word, sb);
        }

        private static void ToHOcr(this IWord word, StringBuilder sb)
        {
            // hOCR bbox takes corner coordinates, not a size. For example, Left 10, Top 20, Width
            // 30 and Height 5 give "bbox 10 20 40 25". The text is escaped so that characters such
            // as <, & and ' cannot break the markup or the single-quoted attributes.
            sb.AppendLine(string.Format("<span class='ocrx_word' title='bbox {0} {1} {2} {3}'>{4}</span>",
                word.Left, word.Top, word.Left + word.Width, word.Top + word.Height, SecurityElement.Escape(word.Text)));
        }
    }
}
