namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// The file of a document page as read back: its bytes, extension and name.
    /// </summary>
    public class PerceptivePageData
    {
        public byte[] Data { get; set; }

        public string Extension { get; set; }

        public string FileName { get; set; }
    }
}
