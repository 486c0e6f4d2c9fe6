/*
 * Pairs one page's image path with an optional hOCR path; without hOCR the page gets only the
 * image.
 */
namespace Galtarix.CEBPM.PdfCreator
{
    public class PageData
    {
        public PageData(string imageFilePath, string hOcrFilePath = null)
        {
            ImageFilePath = imageFilePath;
            HOcrFilePath = hOcrFilePath;
        }

        public string ImageFilePath { get; set; }

        public string HOcrFilePath { get; set; }
    }
}
