namespace Galtarix.Common.ImageProcessing.PDF
{
    public class ImageOnlyPdfGenerator
    {
    }
}
