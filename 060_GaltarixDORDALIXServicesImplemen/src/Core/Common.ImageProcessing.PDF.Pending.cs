namespace Galtarix.Common.ImageProcessing.PDF
{
    public class ImageOnlyPdfGenerator
    {
        public global::DummyNs.D__ImageOnlyPdfGenerator__CreatePdf CreatePdf(params object[] a) { return null; }
    }
}
