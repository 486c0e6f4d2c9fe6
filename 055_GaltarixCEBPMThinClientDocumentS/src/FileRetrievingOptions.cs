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

        /// <summary>
        /// Whether annotations and masks go into the exported files.
        /// </summary>
        public DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption IncludeAnnotations { get; set; }

        /// <summary>
        /// The first page exported (0-based) and how many pages from it; a count of 0 means to the end.
        /// </summary>
        public int StartPageIndex { get; set; }

        public int PageCount { get; set; }
    }
}
