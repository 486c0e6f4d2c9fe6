using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Constants;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// type to represent a capture document
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    [DataContract]
    [DebuggerDisplay("Name = {Name}, Inherited = {IsInherited}, Id = {Identity.Id}, #field = {Fields.Count}")]
    public class Document : RuntimeFieldContainer
    {
        private string? _tableAsJsonData = null;

        /// <summary>
        /// parameterless constructor
        /// </summary>
        public Document()
        {
            // Fields and Pages start as empty collections, so they are never null after
            // construction.
            Initialize();
        }

        /// <summary>
        /// constructor with capture document
        /// </summary>
        /// <param name="document"> The document.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "document", Justification = "Required")]
        public Document(Galtarix.CEBPM.ThinClient.DocumentServices.Document document)
        {
            ArgumentValidator.ValidateForNotNull(nameof(document), document);

            // Initialize must run before the loops below, because they add into the collections it
            // creates.
            Initialize();

            //set list of fields
            if (document.Fields != null)
            {
                foreach (Galtarix.CEBPM.ThinClient.DocumentServices.Field field in document.Fields)
                {
                    RuntimeFieldData data = new RuntimeFieldData(field);
                    Fields.Add(data);
                }
            }

            if (document.Pages != null)
            {
                foreach (Galtarix.CEBPM.ThinClient.DocumentServices.Page page in document.Pages)
                {
                    Page p = new Page(page);

                    Pages.Add(p);
                }

                // NumberOfPages is set only when the source has a page list. Otherwise it stays 0
                // and matches the empty Pages collection.
                this.NumberOfPages = document.Pages.Count;
            }

            ErrorDescription = document.ErrorDescription;
            Id = document.Id;
            OnlineLearningComments = document.OnlineLearningComments;
            Name = document.Name;
            ParentId = document.ParentId;
            ReviewForceValid = document.ReviewForceValid;
            ReviewValid = document.ReviewValid;
            Rejected = document.Rejected;
            RejectionReason = document.RejectionReason;
            // This narrowing cast can wrap silently if the source value exceeds the target range.
            // The same applies to OnlineLearningOptions below.
            TotalTime = (int)document.TotalTime;
            ReadOnly = document.ReadOnly;
            OnlineLearningOptions = (short)document.OnlineLearningOptions;
            MimeType = document.MimeType;
            this.CreatedAt = document.CreatedAt;

            if (document.CalculatedBinaryInfo is not null)
            {
                CalculatedMimeType = document.CalculatedBinaryInfo.MimeType;
            }

            NumKeyStrokes = document.NumKeyStrokes;

            Galtarix.CEBPM.ThinClient.DocumentServices.DocumentType sourceDocType = document.Type;
            if (sourceDocType != null)
            {
                DocumentType = new DocumentTypeSummary(sourceDocType);
                // The group identity is built from the source type's group fields. It replaces any
                // group the DocumentTypeSummary constructor may have set.
                DocumentType.DocumentGroup = new DocumentGroupIdentity() { Id = sourceDocType.GroupId, Version = sourceDocType.GroupVersion, Name = sourceDocType.GroupName };
            }
            TypeXml = document.TypeXml;
            Valid = document.Valid;
            Verified = document.Verified;
            FileName = document.FileName;

            SourceFileId = document.SourceFileId;

            PopulateSystemFields(document);

            PropulateVariantIdentity(document.VariantInfo);

            // The raw table JSON is kept as a string and only parsed on demand by
            // ExportTableToJson.
            RetrieveTableJson(document);
        }

        /// <summary>
        /// The number of keystrokes that were required to verify the document
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Num", Justification = "required")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "KeyStrokes", Justification = "required")]
        [DataMember]
        public int NumKeyStrokes  { get; set; }

        /// <summary>
        /// Comments for when this document is used for training purposes
        /// </summary>
        [DataMember]
        public string? OnlineLearningComments { get; set; }

        /// <summary>
        /// Options for the online learning methods
        /// </summary>
        [DataMember]
        public short OnlineLearningOptions { get; set; }

        /// <summary>
        /// List of pages associated with the document
        /// </summary>
        [DataMember]
        public PageCollection Pages { get; set; }

        /// <summary>
        /// Indicates if this is a read-only document
        /// </summary>
        [DataMember]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Whether this document was rejected
        /// </summary>
        [DataMember]
        public bool Rejected { get; set; }

        /// <summary>
        /// The rejection reason
        /// </summary>
        [DataMember]
        public string? RejectionReason { get; set; }

        /// <summary>
        /// The base mimetype of the captured content. This will always be a base mimetype, such as "image/tiff" or "application/pdf", never an additional variant like "tiff-g4" or "pdf-image"
        /// </summary>
        [DataMember]
        public string? MimeType { get; set; }

        /// <summary>
        /// The calculated mimetype of the captured content. This will always be the mimetype of the content processed by capture, and will reflect the correct variant such as "tiff-g4" or "pdf-image" which may differ from MimeType
        /// </summary>
        [DataMember]
        public string? CalculatedMimeType { get; set; }

        /// <summary>
        /// Total time recorded for verification
        /// </summary>
        [DataMember]
        public int TotalTime { get; set; }

        /// <summary>
        /// DocType to which this document belongs
        /// </summary>
        [DataMember]
        public DocumentTypeSummary? DocumentType { get; set; }
        
        /// <summary>
        /// filename of the captured document content, including its extension, not including path
        /// </summary>
        [DataMember]
        public string? FileName { get; set; }

        /// <summary>
        /// The DocType Variant used for the document
        /// </summary>
        [DataMember]
        public VariantIdentity? DocTypeVariantIdentity { get; set; }

        /// <summary>
        /// The system fields for the document
        /// </summary>
        [DataMember]
        public RuntimeFieldCollection? SystemFields { get; set; }

        /// <summary>
        /// The number of pages in the document
        /// </summary>
        [DataMember]
        public int NumberOfPages { get; set; }

        /// <summary>
        /// The DateTime when the document was created
        /// </summary>
        [DataMember]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// The Id of the DocumentFile from which this document was extracted. This would only be non-null for a document from a multi-section file.
        /// </summary>
        [DataMember]
        public string? SourceFileId { get; set; }

        /// <summary>
        /// Encrypts sensitive property of the document
        /// </summary>
        /// <param name="sessionId">session id used for encryption</param>
        /// <returns></returns>
        public Document EncryptProperties(string? sessionId)
        {
            // Only the pages hold properties that are encrypted here. The method returns this
            // instance so calls can be chained.
            if (Pages != null)
            {
                foreach (Page page in Pages)
                {
                    page.EncryptProperties(sessionId);
                }
            }

            return this;
        }

        public JToken ExportTableToJson()
        {
            if (string.IsNullOrEmpty(_tableAsJsonData))
            {
                return new JArray();
            }

            // Line breaks are stripped before parsing, and parse errors are reported inside the
            // result rather than thrown.
            string tableData = _tableAsJsonData.Replace("\r\n", "").Replace("\n", "");

            // The result is always a JSON token. For example, a stored single object {"a":1} comes
            // back as [{"a":1}], while a stored array comes back unchanged.
            return GenerateJsonDataForTables(tableData);
        }

        private void PropulateVariantIdentity(Galtarix.CEBPM.ThinClient.DocumentServices.VariantInfo? info)
        {
            if (info != null)
            {
                DocTypeVariantIdentity = new VariantIdentity()
                {
                    Name = info.Name,
                    Id = info.Id,
                    Version = info.Version
                };
            }
        }

        private void PopulateSystemFields(Galtarix.CEBPM.ThinClient.DocumentServices.Document document)
        {
            SystemFields = new RuntimeFieldCollection();
            var systemFieldNames = CaptureConfigurationConstants.GetDocumentTypeSystemFields();
            foreach (CaptureField systemField in systemFieldNames)
            {
                // Each system field value comes back typed for the source library. The checks
                // below convert known source types into this model's serializable types. Anything
                // else is stored unchanged.
                document.GetSystemPropertyValue(systemField.Identity.Id, out object value , out Type type);

                // The checks run one after another on the reassigned value. A converted value no
                // longer matches the source types, so at most one conversion applies.
                if (value is IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.Page> pages)
                {
                    PageCollection collection = new PageCollection();
                    collection.PopulatePages(pages.ToList());
                    value = collection;
                }

                if (value is IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.Field> fields)
                {
                    value = new RuntimeFieldDataCollection(fields.ToList());
                }

                if (value is Galtarix.CEBPM.ThinClient.DocumentServices.VariantInfo variantInfo)
                {
                    value = new VariantIdentity() { Id = variantInfo.Id, Name = variantInfo.Name, Version = variantInfo.Version };
                }

                if (value is IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.Barcode> barcodeCollection)
                {
                    BarcodeCollection col = new BarcodeCollection();
                    foreach (Galtarix.CEBPM.ThinClient.DocumentServices.Barcode barcode in barcodeCollection)
                    {
                        col.Add(new Barcode(barcode));
                    }

                    value = col;
                }

                if (value is IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.PatchCode> patchCodeCollection)
                {
                    PatchcodeCollection col = new PatchcodeCollection();
                    foreach (Galtarix.CEBPM.ThinClient.DocumentServices.PatchCode barcode in patchCodeCollection)
                    {
                        col.Add(new Patchcode(barcode));
                    }

                    value = col;
                }

                // Every configured system field gets an entry, even when its value is null.
                RuntimeField field = new RuntimeField() { Id = systemField.Identity.Id, Value = value };
                SystemFields.Add(field);
            }
        }

        private void Initialize()
        {
            this.Fields = new RuntimeFieldDataCollection();
            this.Pages = new PageCollection();
        }

        /// <summary>
        /// Invoked by WCF to initialize an object before it is de-serialized.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContract deserialization does not run constructors, so without this Fields and
            // Pages would stay null whenever the payload omits them.
            Initialize();
        }

        private void RetrieveTableJson(Galtarix.CEBPM.ThinClient.DocumentServices.Document document)
        {
            document.GetSystemPropertyValue(CaptureConfigurationConstants.TableDataAsJson.Key, out object? value, out Type type);
            // A null value becomes an empty string, which ExportTableToJson turns into an empty
            // array.
            _tableAsJsonData = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private JToken GenerateJsonDataForTables(string tableJsonData)
        {
            var combinedJson = new JArray();
            if (string.IsNullOrEmpty(tableJsonData))
            {
                return combinedJson;
            }

            try
            {
                var tablesJsonData = JToken.Parse(tableJsonData);

                // A single table object is wrapped so callers can treat the result as a list. Any
                // other token, such as an array, is returned as parsed.
                if (tablesJsonData is JObject)
                {
                    combinedJson.Add(tablesJsonData);
                    
                    return combinedJson;
                }
             
                return tablesJsonData;
            }
            catch (Newtonsoft.Json.JsonReaderException ex)
            {
                // Malformed JSON does not throw. The array holds the message with the raw data,
                // then the exception text, so callers see two strings instead of table objects.
                combinedJson.Add("An error occurred while generating the JSON for the tables. : " + tableJsonData);
                combinedJson.Add(ex.ToString());

                return combinedJson;
            }
        }
    }
}
