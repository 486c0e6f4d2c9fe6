/*
 * Represents one page's repository binary as a file that can be written out under a base path;
 * reading it back is refused, because CDoc imports source files itself.
 */
using System;
using System.IO;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Properties;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert.IO
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724", Justification = "Binary is a very fine name for this class.")]
    internal class Binary : File
    {
        private readonly IBinaryData _binary;
        private readonly string _fileId;
        private readonly int _pageIndex;

        public Binary(IBinaryData binary, string fileId, int pageIndex)
        {
            _binary = binary;
            _fileId = fileId;
            _pageIndex = pageIndex;
        }

        internal override string FileName
        {
            get
            {
                // The mime type's file extension is appended directly, so id doc1, page 2 and an
                // extension of ".tif" give "doc1.2.tif".
                return string.Format("{0}.{1}{2}", _fileId, _pageIndex, Extension);
            }
        }

        private string Extension
        {
            get
            {
                return MimeType.FromContentType(_binary.MimeType).FileExtension;
            }
        }

        public override void Save(string basePath)
        {
            using (FileStream fs = System.IO.File.Create(GetFullPath(basePath)))
            using (Stream stream = _binary.Download())
            {
                stream.CopyTo(fs);
                // File.Create overwrites an existing file; Flush(true) pushes the bytes through to
                // disk before the stream closes.
                fs.Flush(true);
            }
        }

        public override void Load(string basePath)
        {
            throw new InvalidOperationException(Resources.Binary_Load_This_element_is_handled_on_CDoc_level_);
        }
    }
}
