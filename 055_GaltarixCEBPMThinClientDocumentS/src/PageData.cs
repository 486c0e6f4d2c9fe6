using System.Collections.Generic;
using System.Text;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    public class PageData : Galtarix.CEBPM.ThinClient.DocumentServices.StreamData
    {
        public string Id { get; set; }

        public IEnumerable<FieldIdentityValuePair> Properties { get; set; }

        public string FilePath { get; set; }

        public string MimeType { get; set; }

        /// <summary>
        /// The OCR result of the page, as the capture client sent it.
        /// </summary>
        public string OcrData { get; set; }

        public bool ContainsImage()
        {
			// A page has an image if it has a stream or a non-empty file path; either one is
			// enough.
			return (Stream != null) || (!string.IsNullOrEmpty(FilePath));
		}

		public override string ToString()
		{
			var stringBuilder = new StringBuilder()
				.Append("[PageData: id=").Append(Id)
				.Append(" : mimeType=").Append(MimeType)
				.Append(" : filePath='").Append(FilePath).Append("'")
				.Append(" : stream=").Append((Stream != null)  ? "NotNull" : "Null")
				.Append(" : properties=[");
			// A null Properties is treated as empty, because enumerating a null sequence
			// throws.
			foreach ( var property in Properties ?? new FieldIdentityValuePair[0] )
			{
				stringBuilder.Append(property);
			}
			stringBuilder.Append("] : FieldIdentityValuePair]");
			return stringBuilder.ToString();
		}
	}
}
