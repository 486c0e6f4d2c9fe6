namespace Galtarix.DORDALIX.DataModel.Common.Document
{
    public class ImageRotator
    {
        public global::DummyNs.D__ImageRotator__Rotate Rotate(params object[] a) { return null; }
        public enum Rotation
        {
            NONE,
            QUADRANT1,
            QUADRANT2,
            QUADRANT3,
        }
    }

    public class PageCreator
    {
        public global::DummyNs.D__PageCreator__PreviewAndThumbnailImages PreviewAndThumbnailImages(params object[] a) { return null; }
        public static bool IsPageEDoc(params object[] a) { return null; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Document.Page> CreatePages(params object[] a) { return null; }
    }
}
