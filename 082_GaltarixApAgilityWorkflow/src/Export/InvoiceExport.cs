/*
 * Exports one invoice to the output folder of its organization's ERP connection. ExportInvoice
 * reads the invoice, the ERP connection and the visible organization fields, and serializes them
 * to XML. It writes that XML either through the connection's XSLT or as a plain .xml file, then
 * writes the invoice document image beside it. The image file has the same base name and an
 * extension taken from the document's MIME type. Failures do not throw from the write steps: the
 * method returns an error message and deletes the file of that step, while an empty string means
 * every step succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.ObjectModel;
using Galtarix.ApAgility.Model.Data;
using Galtarix.ApAgility.Model.Utils;
using Agility.Sdk.Model.Capture;

namespace Galtarix.ApAgility.Workflow.Export
{
    public class InvoiceExport
    {
        /// <summary>
        /// Supplies the database connection provider used by the accessors and the KTA context used
        /// to fetch the document image.
        /// </summary>
        private readonly ServiceContext context;

        public InvoiceExport(ServiceContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Exceptions from reading the invoice, the ERP connection or the fields are not caught and
        /// reach the caller; an invoice without an organization throws ArgumentNullException before
        /// any file is written.
        /// </summary>
        public string ExportInvoice(int invoiceId)
        {
            var invoice = new InvoiceDbAccessor(context.ApaConnectionProvider).ReadInvoice(invoiceId);
            if (!invoice.OrganizationId.HasValue)
            {
                throw new ArgumentNullException("OrganizationId");
            }
            var erpConnection = new ErpConnectionDbAccessor(context.ApaConnectionProvider).GetErpConnectionByOrganizationId(invoice.OrganizationId.Value);
            var orgFields = new OrganizationFieldDbAccessor(context.ApaConnectionProvider).GetVisibleOrganizationFields(invoice.OrganizationId.Value);

            var invoiceXml = InvoiceXmlSerializer.GetInvoiceXml(invoice, orgFields);
            // The base name has no extension: for invoice 42 exported at 03:05:09 it ends in
            // "42_…-03-05-09". The XSLT branch writes it unchanged, the XML branch adds ".xml" and
            // the image export adds its own extension; hh is the 12-hour clock.
            var exportFileName = String.Format("{0}_{1:yyyy-MM-dd-hh-mm-ss}", invoiceId, DateTime.Now);
            var result = String.Empty;
            var exportFileNameWithPath = Path.Combine(erpConnection.OutputPath, exportFileName);

            // The `== true` test treats a false or null ApplyXslt as off, and an empty XSLT text
            // also falls back to the plain XML save.
            if (erpConnection.ApplyXslt == true && !string.IsNullOrEmpty(erpConnection.XsltText))
            {
                try
                {
                    // ConformanceLevel.Auto lets the writer accept either a whole document or a
                    // fragment, depending on what the stylesheet emits.
                    using (var writer = XmlWriter.Create(exportFileNameWithPath, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Auto }))
                    using (var stringReader = new StringReader(erpConnection.XsltText))
                    using (var xsltReader = XmlReader.Create(stringReader))
                    {
                        var xslt = new XslCompiledTransform();
                        xslt.Load(xsltReader);
                        // The null argument list means the stylesheet runs without parameters; a
                        // failure to load or apply it is caught below.
                        xslt.Transform(invoiceXml.CreateReader(), null, writer);
                    }
                }
                catch (Exception exception)
                {
                    // The message carries both the exception text and its stack trace, and any
                    // partly written output is removed.
                    result = string.Format("XSLT transformation failed. Exception details:\n{0}\n{1}", exception.Message, exception.StackTrace);
                    if (File.Exists(exportFileNameWithPath))
                    {
                        File.Delete(exportFileNameWithPath);
                    }
                }
            }
            else
            {
                string fullExportFileName = String.Format("{0}.xml", exportFileName);
                string fullExportFileNameWithPath = Path.Combine(erpConnection.OutputPath, fullExportFileName);
                try
                {
                    // This is the same path as fullExportFileNameWithPath, which the failure
                    // branch deletes.
                    invoiceXml.Save(Path.Combine(erpConnection.OutputPath, fullExportFileName));
                }
                catch (Exception exception)
                {
                    result = string.Format("XML export failed. Exception details:\n{0}\n{1}", exception.Message, exception.StackTrace);
                    if (File.Exists(fullExportFileNameWithPath))
                    {
                        File.Delete(fullExportFileNameWithPath);
                    }
                }
            }
            // The image is exported only when the XML step produced no error message, so a failed
            // transform never leaves an image behind.
            if (result.Length == 0)
            {
                try
                {
                    // ExportInvoiceImage appends the extension to this base path, so for a PDF
                    // document the image lands at the base name plus ".pdf".
                    ExportInvoiceImage(invoice.ApaDocumentId, exportFileNameWithPath);
                }
                catch (Exception exception)
                {
                    result = string.Format("Invoice image export failed. Exception details:\n{0}\n{1}", exception.Message, exception.StackTrace);
                    if (File.Exists(exportFileNameWithPath))
                    {
                        File.Delete(exportFileNameWithPath);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only the MIME types listed here can be exported. Any other type makes the indexer in
        /// ExportInvoiceImage throw KeyNotFoundException, which ExportInvoice reports as an image
        /// export failure.
        /// </summary>
        private static readonly IDictionary<string, string> ExportImageFileMimeMapping =
            new Dictionary<string, string>
        {
            { "image/bmp", ".bmp" },
            { "image/gif", ".gif" },
            { "image/jpeg", ".jpg" },
            { "application/pdf", ".pdf" },
            { "image/png", ".png" },
            { "image/tiff", ".tiff" },
            { "application/msword", ".doc" },
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ".docx" },
            { "application/vnd.ms-excel", ".xls" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ".xlsx" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.template", ".xltx" }
        };


        /// <summary>
        /// Both arguments must be non-empty, otherwise ArgumentNullException is thrown before any
        /// KTA call.
        /// </summary>
        public void ExportInvoiceImage(string apaDocumentId, string path)
        {
            if (string.IsNullOrEmpty(apaDocumentId))
            {
                throw new ArgumentNullException("apaDocumentId");
            }

            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            Document document = context.KtaContext.GetDocument(apaDocumentId);

            // The document's MIME type must be a key of the mapping; the lookup throws for
            // unlisted types.
            string extension = ExportImageFileMimeMapping[document.MimeType];
            path = string.Format("{0}{1}", path, extension);

            using (Stream fieldStream = context.KtaContext.GetDocumentFile(apaDocumentId, null))
            {
                // When KTA returns no stream, no file is written and no error is raised.
                if (fieldStream != null)
                {
                    // FileMode.Create overwrites a file that already exists at this path.
                    using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        fieldStream.CopyTo(fileStream);
                    }
                }
            }
        }
    }
}
