using System;
using System.Diagnostics;
using System.IO;
using Agility.Sdk.Model.Capture;
using Galtarix.ApAgility.IpaIntegration.FieldMap;
using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.Data;

namespace Galtarix.ApAgility.IpaIntegration.Ipa
{
    /// <summary>
    /// IPA invoice importer. Reads data from ipa document, converts it to APA invoice, and save to the database.
    /// </summary>
    public class IpaInvoiceImporter
    {
        public const string ExtensionName = "Galtarix.APAgility.DocumentData";
        public const string MapFileName = "IpaDataMap.xml";
        public const string LogImportXmlSettingName = "LogImportXml";

        private readonly ServiceContext serviceContext;
        private IpaInvoiceReader invoiceReader;
        private ApDocumentCreator documentCreator;
        private IpaInvoiceConverter invoiceConverter;
        private InvoiceWriter invoiceWriter;
        private MapReader mapReader;

        public IpaInvoiceImporter(ServiceContext serviceContext)
        {
            this.serviceContext = serviceContext;
        }

        /// <summary>
        /// Imports IPA document, converts it to APA invoice and saves to the database
        /// </summary>
        /// <param name="ipaDocumentId">ID of IPA document to import</param>
        /// <param name="dateFormat">IPA date format</param>
        /// <param name="activeFields">List of active document fields</param>
        /// <returns>IPA invoice object</returns>
        public IpaInvoice ImportDocument(string ipaDocumentId, string dateFormat, string activeFields)
        {
            var ipaDoc = GetIpaDocument(ipaDocumentId);
            // The data extension is fetched by the same document ID after GetIpaDocument has
            // validated that ID, its existence and its type.
            var xmlData = serviceContext.KtaContext.GetTextExtension(ipaDocumentId, ExtensionName);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Imported XML:\n{0}", xmlData));

            // Reading creates the map reader on first use, and SaveInvoice reuses it.
            var ipaInvoice = InvoiceReader.Read(ipaDoc, xmlData, activeFields, dateFormat);
            InvoiceConverter.ConvertInvoice(ipaInvoice);
            // Both the APA and IPA document IDs are set to the same incoming ID, and they are set
            // after conversion so the converter does not see them.
            ipaInvoice.Header.SetField(FieldNames.ApaDocumentId, ipaDocumentId);
            ipaInvoice.Header.SetField(FieldNames.IpaDocumentId, ipaDocumentId);

            // Saving comes last, so a failed match or conversion throws before anything is written
            // to the database.
            SaveInvoice(ipaInvoice);

            return ipaInvoice;
        }

        /// <summary>
        /// Sets IPA invoice reader. Used for unit testing.
        /// </summary>
        /// <param name="reader">Reader</param>
        public void SetIpaInvoiceReader(IpaInvoiceReader reader)
        {
            invoiceReader = reader;
        }

        /// <summary>
        /// Sets AP document creator. Used for unit testing.
        /// </summary>
        /// <param name="creator">document creator</param>
        public void SetApDocumentCreator(ApDocumentCreator creator)
        {
            documentCreator = creator;
        }

        /// <summary>
        /// Sets IPA invoice converter. Used for unit testing.
        /// </summary>
        /// <param name="converter">converter</param>
        public void SetInvoiceConverter(IpaInvoiceConverter converter)
        {
            invoiceConverter = converter;
        }

        /// <summary>
        /// Creates APA invoice writer object.
        /// </summary>
        /// <returns>Invoice writer</returns>
        protected virtual InvoiceWriter CreateInvoiceWriter()
        {
            return new InvoiceWriter(serviceContext.ApaConnectionProvider);
        }

        private IpaInvoiceReader InvoiceReader
        {
            get { return invoiceReader ?? (invoiceReader = new IpaInvoiceReader(MapReader)); }
        }

        private ApDocumentCreator DocumentCreator
        {
            get { return documentCreator ?? (documentCreator = new ApDocumentCreator(serviceContext.KtaContext)); }
        }

        private IpaInvoiceConverter InvoiceConverter
        {
            get { return invoiceConverter ?? (invoiceConverter = new IpaInvoiceConverter(serviceContext)); }
        }

        private InvoiceWriter InvoiceWriter
        {
            get { return invoiceWriter ?? (invoiceWriter = CreateInvoiceWriter()); }
        }

        private MapReader MapReader
        {
            get
            {
                if (mapReader == null)
                {
                    // RelativeSearchPath is set for web hosts, where assemblies live in a bin
                    // subfolder; when it is null the map file is looked up in the base directory.
                    var baseFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                        AppDomain.CurrentDomain.RelativeSearchPath ?? string.Empty);
                    var mapFile = Path.Combine(baseFolder, MapFileName);
                    TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Loading field map from {0}", mapFile));
                    // The map file is only referenced here; MapReader loads it on its first Root
                    // access.
                    mapReader = new MapReader(mapFile);
                }
                return mapReader;
            }
        }

        private Document GetIpaDocument(string documentId)
        {
            if (documentId == null)
            {
                throw new Exception("IPA document ID isn't specified");
            }

            var doc = serviceContext.KtaContext.GetDocument(documentId);

            if (doc == null)
            {
                throw new Exception(string.Format("IPA document with ID {0} is not found.", documentId));
            }

            if (!IsIPADocument(doc))
            {
                throw new Exception(string.Format("IPA document with ID {0} has incorrect type", documentId));
            }
            return doc;
        }

        private bool IsIPADocument(Document document)
        {
            // The document type is compared by exact, case-sensitive ID string; any other type
            // makes GetIpaDocument throw.
            return document.DocumentType.Identity.Id == "B1290565473F48E6901FF2BED5965D8E";
        }

        private void SaveInvoice(IpaInvoice invoice)
        {
            // Uses the MapReader property, which creates the map reader if reading has not.
            // Returns the new invoice ID, which is then stored on the header.
            var inserted = InvoiceWriter.CreateInvoice(invoice, MapReader.GetAllHeaderFields(), MapReader.GetAllLineFields());
            invoice.Header.SetField(FieldNames.InvoiceId, inserted);
        }

        private static readonly TraceSource TraceSource = new TraceSource("Galtarix.ApAgility.IpaIntegration");
    }
}
