using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Threading.Tasks;

namespace Agility.Sdk.Services.Rest
{
    /// <summary>
    /// Reads a multipart/form-data body into memory and splits it: parts without a file name are
    /// plain form fields and go to <see cref="FormData"/>; parts with a file name go to
    /// <see cref="Files"/>, in the order they appear in the body.
    /// </summary>
    public class RestMultipartFormDataStreamProvider : MultipartMemoryStreamProvider
    {
        /// <summary>
        /// The plain form fields, by name.
        /// </summary>
        public NameValueCollection FormData { get; } = new NameValueCollection();

        /// <summary>
        /// The file parts.
        /// </summary>
        public IList<HttpContent> Files { get; } = new List<HttpContent>();

        /// <summary>
        /// Sorts the parts once the whole body has been read.
        /// </summary>
        public override async Task ExecutePostProcessingAsync()
        {
            foreach (HttpContent content in this.Contents)
            {
                var disposition = content.Headers.ContentDisposition;
                if (disposition != null && string.IsNullOrEmpty(disposition.FileName) && string.IsNullOrEmpty(disposition.FileNameStar))
                {
                    this.FormData.Add((disposition.Name ?? string.Empty).Trim('"'), await content.ReadAsStringAsync().ConfigureAwait(false));
                }
                else
                {
                    this.Files.Add(content);
                }
            }
        }
    }
}
