namespace Galtarix.DORDALIX.DataModel.Common.Settings.Image
{
    public class ImageNormalizer
    {
        public bool IsMultipage(params object[] a) { return null; }
        public long GetTiffMultiplePages(params object[] a) { return null; }
    }
}
