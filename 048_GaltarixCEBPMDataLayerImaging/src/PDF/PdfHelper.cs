/*
 * Splits a PDF into one-page PDF streams and merges PDF streams back into one PDF, with PdfSharp
 * opening every source in import mode. Split reaches the source through Open, which tries the
 * stream first without a password and then with each SecureString candidate in list order. ToPlain
 * turns a candidate into a plain string only for that call. Merge adds a rotation to every page it
 * copies and sets the document information only when metadata is given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfMetadata = Galtarix.CEBPM.ProcessingService.Interfaces.PdfMetadata;

namespace Galtarix.CEBPM.DataLayer.Imaging.PDF
{
    /// <summary>
    /// Splits a PDF into one-page PDFs and merges PDFs into one.
    /// </summary>
    public static class PdfHelper
    {
        /// <summary>
        /// Hands each page of the PDF, as a one-page PDF stream, to the callback with its
        /// zero-based index. An encrypted PDF is opened with the first password candidate that
        /// fits.
        /// </summary>
        public static void Split(Stream pdf, Action<Stream, int> pageCallback, List<SecureString> passwords)
        {
            using (var source = Open(pdf, passwords))
            {
                for (int index = 0; index < source.PageCount; index++)
                {
                    // Each page goes into a fresh document that keeps the source's PDF version,
                    // and the stream is rewound so the callback reads it from the start.
                    var page = new PdfDocument();
                    page.Version = source.Version;
                    page.AddPage(source.Pages[index]);
                    var pageStream = new MemoryStream();
                    page.Save(pageStream, false);
                    pageStream.Position = 0;
                    pageCallback(pageStream, index);
                }
            }
        }

        /// <summary>
        /// Writes the pages of the PDFs, in order and each turned by its rotation, as one PDF with
        /// the document information of the metadata.
        /// </summary>
        public static void Merge((FileStream, ImageRotation)[] pages, Stream output, ProcessingService.Interfaces.PdfMetadata metadata)
        {
            using (var merged = new PdfDocument())
            {
                foreach (var (stream, rotation) in pages)
                {
                    using (var source = PdfReader.Open(stream, PdfDocumentOpenMode.Import))
                    {
                        for (int index = 0; index < source.PageCount; index++)
                        {
                            var page = merged.AddPage(source.Pages[index]);
                            // The rotation's numeric value is added to the page's existing
                            // rotation and wrapped below 360, e.g. a page at 270 plus 180 ends at
                            // 90.
                            page.Rotate = (page.Rotate + (int)rotation) % 360;
                        }
                    }
                }

                // With metadata, a null entry becomes an empty string; without it, the merged
                // document's information is left as PdfSharp sets it.
                if (metadata != null)
                {
                    merged.Info.Title = metadata.Title ?? string.Empty;
                    merged.Info.Subject = metadata.Subject ?? string.Empty;
                    merged.Info.Author = metadata.Author ?? string.Empty;
                    merged.Info.Keywords = metadata.Keywords ?? string.Empty;
                    merged.Info.Creator = metadata.Creator ?? string.Empty;
                }

                merged.Save(output, false);
            }
        }

        private static PdfDocument Open(Stream pdf, List<SecureString> passwords)
        {
            // The null candidate comes first, so an unencrypted PDF opens without any password.
            var candidates = new List<SecureString> { null };
            if (passwords != null)
                candidates.AddRange(passwords);

            PdfReaderException lastError = null;
            foreach (var candidate in candidates)
            {
                try
                {
                    // Each attempt rewinds, because a failed open may have moved the stream.
                    pdf.Position = 0;
                    return candidate == null
                        ? PdfReader.Open(pdf, PdfDocumentOpenMode.Import)
                        : PdfReader.Open(pdf, ToPlain(candidate), PdfDocumentOpenMode.Import);
                }
                catch (PdfReaderException ex)
                {
                    // Only reader errors lead to the next candidate; any other exception leaves
                    // Open at once.
                    lastError = ex;
                }
            }

            throw new ImageOperationException("The PDF cannot be opened: " + (lastError == null ? string.Empty : lastError.Message));
        }

        private static string ToPlain(SecureString secure)
        {
            // The unmanaged copy is zeroed and freed in finally, even if the conversion throws.
            IntPtr text = Marshal.SecureStringToGlobalAllocUnicode(secure);
            try
            {
                return Marshal.PtrToStringUni(text);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(text);
            }
        }
    }
}
