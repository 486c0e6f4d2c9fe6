namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using DataLayer.Imaging;

    public class FileRetrievingOptions
    {

        public FileRetrievingOptions()
        {
            // Defaults to page images. The other options default to false, null or empty.
            this.ExportFormats = DocumentExportFormats.PageImages;
        }



        public string FileType { get; set; }
        public bool CombinePages { get; set; }
        public bool SkipFirstPage { get; set; }
        public ICompressionSettings TiffCompressionOption { get; set; }



        public DocumentExportFormats ExportFormats { get; set; }
    }
}
