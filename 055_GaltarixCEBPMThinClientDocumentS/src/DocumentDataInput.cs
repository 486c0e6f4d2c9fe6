/*
 * Bundles the inputs of one document data request: a stream object, its MIME type, field values
 * and properties, page data, file path, variant info and a thumbnail flag.
 */
using System.Collections.Generic;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    public class DocumentDataInput
    {
        public string MimeType { get; set; }

        public object StreamData { get; set; }

        public bool GenerateThumbnails { get; set; }

        public IEnumerable<FieldIdentityValuePair> Properties { get; set; }

        public IEnumerable<FieldProperties> FieldProperties { get; set; }

        public IEnumerable<PageData> PageDataList { get; set; }

        public FilePathData FilePath { get; set; }

        public VariantInfo VariantInfo { get; set; }

        public DocumentDataInput()
        {
            // Unless a caller sets another type, the data is labeled as generic binary.
            this.MimeType = "application/octet-stream";
        }
    }
}
