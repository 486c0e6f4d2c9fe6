/*
 * Wraps a data-layer document for the thin client. One constructor copies an IDocument's state
 * into serializable properties, Update refreshes them from a data-layer document, and
 * UpdateDataLayer writes them back while queuing reporting actions in a caller-supplied list
 * instead of running them. Four static tables keyed by field-id strings back the
 * GetSystemPropertyValue and SetSystemPropertyValue overloads: two read from a Document or an
 * IDocumentInfo, and two write to a Document or an IDocument. Several lookups reach the data layer
 * through DataLayerDocument, which only the data-layer constructor and UpdateDataLayer assign.
 * HideFieldValues blanks selected field and table-cell values in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using FieldManager = Galtarix.CEBPM.ThinClient.DocumentServices.Manager.FieldManager;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Represents a document.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Document : FieldContainer
    {
        /// <summary>
        /// The extension that stores a pdf representation.
        /// </summary>
        public const string PDF_EXTENSION = "Galtarix.CEBPM.PdfRepresentation";

        /// <summary>
        /// The extension that specifies the name of the source file (if exist)
        /// </summary>
        public const string FileNameExtKey = "Galtarix.CEBPM.FileName";

        /// <summary>
        /// Key of the text extension that holds OriginalId on the data-layer document. The
        /// data-layer constructor and Update read it, UpdateDataLayer and the DLSetters entry write
        /// it, and DocumentInfoGetters loads it directly.
        /// </summary>
        private const string OriginalIdExt = "Galtarix.CEBPM.DocumentOriginalId";

        /// <summary>
        /// Readers used by the instance GetSystemPropertyValue, keyed by field-id strings. Many
        /// keys recur in DocumentInfoGetters, Setters and DLSetters for the corresponding property,
        /// so a caller can use one key whether it holds a Document or only an IDocumentInfo. The
        /// page-count, rejection-by-failure, page-list and extension-name entries go through
        /// DataLayerDocument, so they need a document built from or written to the data layer. The
        /// page-count entry counts data-layer pages, not the loaded Pages list.
        /// </summary>
        private static readonly Dictionary<string, Func<Document, object>> DocumentGetters =
            new Dictionary<string, Func<Document, object>>()
            {
                { "F938266C4CC640FC8C289D1FE732CD3E", d=>d.Id},
                { "43F14EB486E140B299C8679914101812", d=>d.OriginalId}, /* ext */
                { "AC1929D2A30444979E0E2205BCC5F533", d=>d.Name},
                { "F54574DE15514CD58572E40F8BEA6FE2", d=>d.ParentId},
                { "9573A20A21AB4B3CB21137F139966C72", d=>d.Type.Id},
                { "0AFBFAD4D6C74C9BBD809DFD6AB799AF", d=>d.Type.Name},
                { "5EDE5526336A438C9B1B521BC603F57D", d=>d.Type.Version},
                { "EDDA201B9E9C46BD8121F24B2E72A1CE", d=>d.MimeType},
                { "7D7F45CFFD4147298DDE9651686B5E34", d=>d.MimeType},
                { "D735014F88744E3899D6AB8EAA84634A", d=>d.ReviewValid},
                { "D03C74648AA54281B6DC8891BA8BAB13", d=>d.ReviewForceValid},
                { "5B83535412F142669762C8C08CFE690F", d=>d.Valid},
                { "037EE38EF08F48B485DD62F0214E5C34", d=>d.Verified},
                { "EEB1999168994F5FB9FF3B3048B4647D", d=>d.Fields},
                { "9DE528380F6C4B5FBDB0825A2A3BC683", d=>d.ReadOnly},
                { "A6E9047F80954F12A9F17896705012C3", d=>d.Rejected},
                { "66A8E1BB50B94C829C9016A5D34BB608", d=>d.OnlineLearningComments},
                { "DD30500FCB0C467193110FB8631ECAB2", d=>Convert.ToInt16(d.OnlineLearningOptions)},
                { "2B4DDB6410E44F7DA94139788CDAECB4", d=>d.DataLayerDocument.Pages.Count},
                { "A852B51DCC6A47E68146B5DA8C56BD6E", d=>d.RejectionReason},
                { "D0D4F7EB416C4E91BD8A10FC805D5390", d=>d.ErrorDescription},
                { "CBF5FD7FF3364B7AB575EC7654E15CD4", d=>!d.ClassificationUnconfident},
                { "81B878806BE04AF487871A477513255D", d=>d.GetPages()},
                { "A26F4EB254824DBFB181B698AAE15605", d=>d.Rejected || d.Pages.Any(page=>page.Rejected)},
                { "E98B7081499C4DF1A3CD89288FEF376B", d => GetIsRejectedByFailure(d)},
                { "1F8220766FAF42278F5CF8081DBF6D87", d => d.FileName},
                { "8A2B611345804ACCB73EB50C51781558", d => d.VariantInfo != null ? d.VariantInfo.Name : ""},
                { "274CA95D14694C5DB9F0C2586364A300", d => d.VariantInfo == null ? null: d.VariantInfo.Id},
                { "496742CFDA58453A85D318306F3224BE", d => d.VariantInfo != null ? d.VariantInfo.Version : 0},
                {
                    "62807D67F4054668BAB1B20B9EDCEF5C", d=>
                    {
                        // LoadPartialDocument is called before ExtensionNames is read, the same
                        // step UpdateDataLayer takes before it touches data-layer members; each
                        // call copies the names into a new list.
                        d.DataLayerDocument.LoadPartialDocument();
                        return d.DataLayerDocument.ExtensionNames.ToList();
                    }
                }
            };

        /// <summary>
        /// Same keys, read straight from an IDocumentInfo with no Document built; the original-id,
        /// fields, page and extension-name entries call a Load method on every lookup. Some keys
        /// exist only here, among them classification results, creation and access times, lock
        /// state, source-file id and extension, and original document types; the timestamps pass
        /// through Utils.ConvertToLocalTime. Fields are built with ActivityType.NoActivity. The
        /// variant-name entry returns the raw name, whereas DocumentGetters returns an empty string
        /// when there is no variant.
        /// </summary>
        private static readonly Dictionary<string, Func<IDocumentInfo, object>> DocumentInfoGetters =
            new Dictionary<string, Func<IDocumentInfo, object>>()
            {
                { "F938266C4CC640FC8C289D1FE732CD3E", d=> d.Id},
                { "43F14EB486E140B299C8679914101812", d=> d.LoadTextExtension(OriginalIdExt)},
                { "AC1929D2A30444979E0E2205BCC5F533", d=> d.DisplayName},
                { "F54574DE15514CD58572E40F8BEA6FE2", d=> d.ParentFolderId},
                { "9573A20A21AB4B3CB21137F139966C72", d=> d.DocumentType.Id},
                { "0AFBFAD4D6C74C9BBD809DFD6AB799AF", d=> d.DocumentType.Name},
                { "5EDE5526336A438C9B1B521BC603F57D", d=> d.DocumentType.Version},
                { "EDDA201B9E9C46BD8121F24B2E72A1CE", GetMimeType},
                { "7D7F45CFFD4147298DDE9651686B5E34", GetMimeType},
                { "D735014F88744E3899D6AB8EAA84634A", d=> d.ReviewValid},
                { "D03C74648AA54281B6DC8891BA8BAB13", d=> d.ReviewForceValid},
                { "5B83535412F142669762C8C08CFE690F", d=> d.Valid},
                { "037EE38EF08F48B485DD62F0214E5C34", d=> d.Verified},
                { "EEB1999168994F5FB9FF3B3048B4647D", d=> ToFields(d.LoadFields(), false, ActivityType.NoActivity)},
                { "9DE528380F6C4B5FBDB0825A2A3BC683", d=> d.Indivisible},
                { "A6E9047F80954F12A9F17896705012C3", d=> d.Rejected},
                { "66A8E1BB50B94C829C9016A5D34BB608", d=> d.OnlineLearningComments},
                { "DD30500FCB0C467193110FB8631ECAB2", d=> Convert.ToInt16(d.OnlineLearningOptions)},
                { "2B4DDB6410E44F7DA94139788CDAECB4", d=> d.LoadPages().Count},
                { "81B878806BE04AF487871A477513255D", d=> d.LoadPages().Select(p=>new Page(p)).ToList()},
                { "A852B51DCC6A47E68146B5DA8C56BD6E", d=> d.RejectionReason},
                { "D0D4F7EB416C4E91BD8A10FC805D5390", d=> d.ErrorDescription},
                { "CBF5FD7FF3364B7AB575EC7654E15CD4", d=> !d.ClassificationUnconfident},
                { "A26F4EB254824DBFB181B698AAE15605", d=> d.Rejected || d.LoadPages().Any(page => page.Rejected)},
                { "E98B7081499C4DF1A3CD89288FEF376B", d => GetIsRejectedByFailure(d) },
                {
                    "EAFC9B1E37CF4868BEAF3E7ADFDB0039", d =>
                    {
                        // A missing result list maps to null, not to an empty list, matching how
                        // the data-layer constructor copies ClassificationResults.
                        if (d.ClassificationResults == null)
                        {
                            return null;
                        }

                        return d.ClassificationResults.Select(r => new ClassificationResult(r)).ToList();
                    }
                },
                { "561427B7EF7745C7A0EC27FB357CA52C", d=> Utils.ConvertToLocalTime(d.CreatedAt)},
                { "8748EB7C13414D08A777D5C73AA9CDA5", d=> Utils.ConvertToLocalTime(d.LastAccessedAt)},
                { "A33EDBF33B844FD0803866894C6D18A1", d=> d.Locked},
                { "243290C0A90B41A88558DAEBCBBBF421", d=> Utils.ConvertToLocalTime(d.LockedAt)},
                { "4089A99F008D4FB2A5B154D9FFD6ACD2", d=> d.LockedBy},
                { "0770B991FC034872B087884C21AE80E4", d=> d.SeparationProceeded},
                { "B987564B78EB47829D91BFEDEE024BC2", d=> d.SourceFile == null ? null : d.SourceFile.Id},
                { "80B73BDC5ED44EE79473E4672782EEA4", d=> d.SourceFile == null || string.IsNullOrEmpty(d.SourceFile.MimeType) ? null :
                    DataLayer.Api.MimeType.FromContentType(d.SourceFile.MimeType).FileExtension},
                { "B56F93CF5E5A4D4189E17BCA487F4854", d=> d.ValidateAllPerformed},
                { "63C1C23BB51F4D128FD743CA36084A3C", d=> d.ReviewForceValidReason},
                { "05C0B57FE10143F7B3B38E39E8CAB567", d=> d.OriginalDocumentType == null ? null : d.OriginalDocumentType.Id  },
                { "1413471B0BCF4B60960D1D7277AC18ED", d=> d.OriginalTypeBeforeRedirection == null ? null : d.OriginalTypeBeforeRedirection.Id },
                { "55052E26435F466B9DC5CD92A33615F3", d=> d.IsReclassified },
                { "62807D67F4054668BAB1B20B9EDCEF5C", d=> d.LoadExtensionNames().ToList() },
                { "1F8220766FAF42278F5CF8081DBF6D87", d=> d.LoadTextExtension(FileNameExtKey) },
                { "8A2B611345804ACCB73EB50C51781558", d => d.DocumentTypeVariantName},
                { "274CA95D14694C5DB9F0C2586364A300", d => d.DocumentTypeVariantIdentity == null ? null: d.DocumentTypeVariantIdentity.Id},
                { "496742CFDA58453A85D318306F3224BE", d => d.DocumentTypeVariantIdentity != null ? d.DocumentTypeVariantIdentity.Version : 0},
            };

        /// <summary>
        /// Writers for SetSystemPropertyValue(Document, ...). Strings go through Convert.ToString
        /// with null kept as null, and booleans and doubles go through Convert, so a null value
        /// sets false or 0.0. Entries with a plain (string) cast accept null but throw
        /// InvalidCastException for a non-string value. Two different keys both set Rejected.
        /// </summary>
        private static readonly Dictionary<string, Action<Document, object>> Setters =
            new Dictionary<string, Action<Document, object>>()
            {
                {"F938266C4CC640FC8C289D1FE732CD3E", (Document d, object v) => d.Id = v == null ? null : Convert.ToString(v)},
                { "43F14EB486E140B299C8679914101812", (Document d, object v)=> d.OriginalId = v == null ? null : Convert.ToString(v)}, /* ext */
                {"AC1929D2A30444979E0E2205BCC5F533", (Document d, object v) => d.Name = v == null ? null : Convert.ToString(v)},
                {"87CD1C8417224896876BC80C77D21A01", (Document d, object v) => d.TypeXml = (string) v},
                { "7872F2D382B048F4AED692E44F4F37F2", (Document d, object v)=> d.TypeClsGroupId = v == null ? null : Convert.ToString(v)},
                { "EFDE0676D892425A990BA9795FB2F009", (Document d, object v)=> d.TypeClsGroupVersion = Convert.ToDouble(v)},
                {"D735014F88744E3899D6AB8EAA84634A", (Document d, object v)=> d.ReviewValid = Convert.ToBoolean(v)},
                {"D03C74648AA54281B6DC8891BA8BAB13", (Document d, object v)=> d.ReviewForceValid = Convert.ToBoolean(v)},
                {"5B83535412F142669762C8C08CFE690F", (Document d, object v ) =>d.Valid = Convert.ToBoolean(v)},
                {"037EE38EF08F48B485DD62F0214E5C34", (Document d, object v ) =>d.Verified = Convert.ToBoolean(v)},
                {"CD0F9328210B4DE4B9B8A306B20BF8FC", (Document d, object v ) =>d.Rejected = Convert.ToBoolean(v)},
                {"A6E9047F80954F12A9F17896705012C3", (Document d, object v ) =>d.Rejected = Convert.ToBoolean(v)},
                {"A852B51DCC6A47E68146B5DA8C56BD6E", (Document d, object v)=> d.RejectionReason = (string) v},
                {"DD30500FCB0C467193110FB8631ECAB2", (Document d, object v)=> d.OnlineLearningOptions = v.GetEnumValue<OnlineLearningOptions>()},
                {"66A8E1BB50B94C829C9016A5D34BB608", (Document d, object v)=> d.OnlineLearningComments = (string) v},
                {"D0D4F7EB416C4E91BD8A10FC805D5390", (Document d, object v)=> d.ErrorDescription = (string) v},
                { "1F8220766FAF42278F5CF8081DBF6D87", (Document d, object v)=> d.FileName = (string) v}
            };


        /// <summary>
        /// Writers that go straight to an IDocument. The original-id and file-name keys go through
        /// the private SetTextExtension, so a null or empty value leaves the stored extension as it
        /// was; the type-XML key calls SetDocumentTypeFromXml. ClassificationUnconfident and
        /// RejectedByFailure appear in this table but not in Setters.
        /// </summary>
        private static readonly Dictionary<string, Action<IDocument, object>> DLSetters =
            new Dictionary<string, Action<IDocument, object>>()
            {
                { "43F14EB486E140B299C8679914101812", (IDocument d, object v)=>SetTextExtension(d, OriginalIdExt, v == null ? null : Convert.ToString(v))}, /* ext */
                { "87CD1C8417224896876BC80C77D21A01", (IDocument d, object v)=> d.SetDocumentTypeFromXml((string) v)},
                {"CBF5FD7FF3364B7AB575EC7654E15CD4", (IDocument d, object v)=> d.ClassificationUnconfident = Convert.ToBoolean(v)},
                {"D735014F88744E3899D6AB8EAA84634A", (IDocument d, object v)=> d.ReviewValid = Convert.ToBoolean(v)},
                {"D03C74648AA54281B6DC8891BA8BAB13", (IDocument d, object v)=> d.ReviewForceValid = Convert.ToBoolean(v)},
                {"5B83535412F142669762C8C08CFE690F", (IDocument d, object v ) =>d.Valid = Convert.ToBoolean(v)},
                {"037EE38EF08F48B485DD62F0214E5C34", (IDocument d, object v ) =>d.Verified = Convert.ToBoolean(v)},
                {"CD0F9328210B4DE4B9B8A306B20BF8FC", (IDocument d, object v ) =>d.Rejected = Convert.ToBoolean(v)},
                {"A6E9047F80954F12A9F17896705012C3", (IDocument d, object v ) =>d.Rejected = Convert.ToBoolean(v)},
                {"A852B51DCC6A47E68146B5DA8C56BD6E", (IDocument d, object v)=> d.RejectionReason = (string) v},
                {"E98B7081499C4DF1A3CD89288FEF376B", (IDocument d, object v)=> d.RejectedByFailure = Convert.ToBoolean(v)},
                {"DD30500FCB0C467193110FB8631ECAB2", (IDocument d, object v)=> d.OnlineLearningOptions = v.GetEnumValue<OnlineLearningOptions>()},
                {"66A8E1BB50B94C829C9016A5D34BB608", (IDocument d, object v)=> d.OnlineLearningComments = (string) v},
                {"D0D4F7EB416C4E91BD8A10FC805D5390", (IDocument d, object v)=> d.ErrorDescription = (string) v},
                { "1F8220766FAF42278F5CF8081DBF6D87", (IDocument d, object v) => SetTextExtension(d, FileNameExtKey, (string)v)}
            };

        #region Ctor

        /// <summary>
        /// Passes nulls for name, parent id and fields and leaves Pages null, so GetPages and the
        /// page loop in Update cannot run until Pages is assigned.
        /// </summary>
        public Document()
            : base(null, null, null)
        {
        }

        /// <summary>
        /// Builds a detached document with no parent and no data-layer document; a null pages
        /// argument becomes an empty list, so Pages is non-null afterwards.
        /// </summary>
        public Document(string name, IList<Page> pages, IList<Field> fields, string docTypeName = null)
            : base(name, null, fields)
        {
            this.TypeName = docTypeName;
            this.ClassificationUnconfident = false;
            this.Pages = pages ?? new List<Page>();
        }

        /// <summary>
        /// Forwards to the type-XML constructor with a null type XML.
        /// </summary>
        [Obsolete("Always pass a doctype xml")]
        public Document(string name, string parentId, IList<Page> pages, IList<Field> fields)
            : this(name, parentId, pages, fields, null)
        {
        }

        public Document(string name, string parentId, IList<Page> pages, IList<Field> fields, string typeXml)
            : base(name, parentId, fields)
        {
#pragma warning disable 612, 618
            this.TypeXml = typeXml;
#pragma warning restore 612, 618
            this.ClassificationUnconfident = false;
            this.Pages = pages ?? new List<Page>();
        }

        /// <summary>
        /// Builds the client document from a data-layer document. A partial dlDoc contributes no
        /// fields and no extension values, and passing accessParentFolder as false leaves the
        /// parent id null. loadOptions decides whether pages, and their words, are materialised.
        /// activity decides whether EnsureConsistency runs, and it is passed to the base together
        /// with the per-variant validity and verification states.
        /// </summary>
        internal Document(IDocument dlDoc, ActivityType activity, DocumentLoadOptions loadOptions = DocumentLoadOptions.Pages, bool accessParentFolder = true)
            : base(dlDoc.Id, dlDoc.DisplayName, accessParentFolder ? dlDoc.ParentFolderId : null,
                   dlDoc.IsPartial ? null : dlDoc.Fields, false, dlDoc.ReviewValid, dlDoc.ReviewForceValid, dlDoc.Valid, dlDoc.Verified,
                   dlDoc.ErrorDescription, activity, dlDoc.ActivityVariantValidityStates, dlDoc.ActivityVariantVerificationStates)
        {
            // Stored first, so that instance lookups going through DataLayerDocument, such as
            // GetPages and GetIsRejectedByFailure, have a source.
            this.DataLayerDocument = dlDoc;

            // Extension values are read only from non-partial documents; a partial one leaves
            // OriginalId and FileName null.
            if (!dlDoc.IsPartial)
            {
                this.OriginalId = dlDoc.GetTextExtension(OriginalIdExt);
                this.FileName = dlDoc.GetTextExtension(FileNameExtKey);
            }

            // For verification activity only, EnsureConsistency runs on dlDoc before its type,
            // pages and classification state are copied, so the copies below are taken after it.
            if (activity == ActivityType.VerificationActivity)
            {
                dlDoc.EnsureConsistency();
            }

            // Name, version and id are copied from the wrapped type so they match Type; without a
            // data-layer type all four stay at their defaults.
            if (dlDoc.DocumentType != null)
            {
                this.Type = new DocumentType(dlDoc.DocumentType);                
                this.TypeName = this.Type.Name;
                this.TypeVersion = this.Type.Version;
                this.TypeId = this.Type.Id;
            }

            // Starts from Indivisible; the source-file check below can turn ReadOnly on but never
            // off.
            this.ReadOnly = dlDoc.Indivisible;
            this.Rejected = dlDoc.Rejected;
            this.RejectionReason = dlDoc.RejectionReason;
            this.Verified = dlDoc.Verified;
            this.OnlineLearningOptions = dlDoc.OnlineLearningOptions;
            this.OnlineLearningComments = dlDoc.OnlineLearningComments;

            this.VariantInfo = CreateVariantInfo(dlDoc);
            this.CreatedAt = dlDoc.CreatedAt.ConvertToLocalTime();
            // Without the Pages flag the list is empty rather than null; the Words flag becomes
            // the second argument of CreatePages.
            this.Pages = loadOptions.HasFlag(DocumentLoadOptions.Pages)
                ? PageFactory.CreatePages(dlDoc.Pages, loadOptions.HasFlag(DocumentLoadOptions.Words))
                : new List<Page>();
            // Taken from dlDoc.Pages whatever loadOptions says. Loading a five-page document
            // without the Pages flag gives an empty Pages list and OriginalPageCount 5.
            this.OriginalPageCount = dlDoc.Pages.Count;
            if (!dlDoc.IsPartial)
            {
                // Partial documents get no CalculatedBinaryInfo. GetCalculatedBinaryInfo tries a
                // PDF extension first, then the source file, then the first page's file.
                this.CalculatedBinaryInfo = GetCalculatedBinaryInfo(dlDoc);
            }
            // Without a source file, SourceFileId and MimeType stay null, which also skips the
            // read-only check below.
            var sourceFile = dlDoc.SourceFile;
            if (sourceFile != null)
            {
                this.SourceFileId = sourceFile.Id;
                this.MimeType = sourceFile.MimeType;
            }

            if (this.SourceFileId != null && !this.ReadOnly)
            {
                // A document with a source file whose first page has no source file becomes
                // read-only. With no pages the expression is false, so ReadOnly stays false.
                this.ReadOnly = dlDoc.Pages.Count > 0 && dlDoc.Pages[0].SourceFile == null;
            }

            // Null classification results from the data layer stay null here.
            this.ClassificationResults = dlDoc.ClassificationResults == null ? null : dlDoc.ClassificationResults.ToList();
            this.ClassificationUnconfident = dlDoc.ClassificationUnconfident;

            // Statistics are gathered only for full documents. A null stat from GetDocumentStat
            // leaves TotalTime and NumKeyStrokes at 0, and SetFieldsStatistics then applies
            // per-field statistics to Fields.
            if (!dlDoc.IsPartial)
            {
                var stat = ActivityStatisticsManager.GetDocumentStat(dlDoc);
                this.TotalTime = stat != null ? stat.TimeSpent : 0;
                this.NumKeyStrokes = stat != null ? stat.KeyStrokes : 0;
                ActivityStatisticsManager.SetFieldsStatistics(this.Fields, dlDoc);
            }
        }

        /// <summary>
        /// Returns null when dlDoc is null or has no variant name. A name with no variant identity
        /// gives a VariantInfo whose Id and Version keep their defaults.
        /// </summary>
        private static VariantInfo CreateVariantInfo(IDocument dlDoc)
        {
            if (dlDoc != null && !string.IsNullOrEmpty(dlDoc.DocumentTypeVariantName))
            {
                var variantInfo = new VariantInfo
                {
                    Name = dlDoc.DocumentTypeVariantName
                };
                if (dlDoc.DocumentTypeVariantIdentity != null)
                {
                    variantInfo.Id = dlDoc.DocumentTypeVariantIdentity.Id;
                    variantInfo.Version = dlDoc.DocumentTypeVariantIdentity.Version;
                }
                return variantInfo;
            }
            return null;
        }

        /// <summary>
        /// Names passed, together with FieldProperties, to FieldManager.SetFieldProperties in
        /// UpdateDataLayer; it has no DataMember attribute, so data-contract serialization leaves
        /// it out.
        /// </summary>
        internal IList<string> FieldsWithSetValues { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the document type name.
        /// </summary>
        [DataMember(Name = "className")]
        public string TypeName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the document type version.
        /// </summary>
        [DataMember(Name = "classVersion")]
        public double TypeVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the document type identifier.
        /// </summary>
        [DataMember(Name = "classId")]
        public string TypeId
        {
            get;
            set;
        }

        /// <summary>
        /// Mirrors the OriginalIdExt text extension. It is read in the data-layer constructor for
        /// non-partial documents and in Update, and UpdateDataLayer writes it back only when it is
        /// non-empty.
        /// </summary>
        [DataMember]
        public string OriginalId
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned through Setters; Convert.ToString turns the value into a string, and null stays
        /// null.
        /// </summary>
        [DataMember]
        public string TypeClsGroupId
        {
            get;
            set;
        }

        [DataMember]
        public double TypeClsGroupVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Copied as a new list from the data layer, or null when the data layer has none.
        /// UpdateDataLayer writes it back, together with ClassificationUnconfident, only when it is
        /// non-null.
        /// </summary>
        [DataMember(Name = "classificationResults")]
        public List<DataLayer.Api.ClassificationResult> ClassificationResults
        {
            get;
            set;
        }

        /// <summary>
        /// Set to false by the detached constructors and copied from the data layer otherwise; the
        /// getter tables expose its negation.
        /// </summary>
        [DataMember(Name = "classificationUnconfident")]
        public bool ClassificationUnconfident
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the document type.
        /// </summary>
        [DataMember(Name = "type")]
        public DocumentType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Document"/> is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        [DataMember(Name = "readOnly")]
        public bool ReadOnly
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the source data identifier.
        /// </summary>
        /// <value>The source data identifier</value>
        [DataMember(Name = "sourceFileId")]
        public string SourceFileId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the source file MIME type.
        /// </summary>
        [DataMember(Name = "mimeType")]
        public string MimeType
        {
            get;
            set;
        }

        /// <summary>
        /// Filled for non-partial data-layer documents by GetCalculatedBinaryInfo; null when no PDF
        /// extension, source file or first-page file is found.
        /// </summary>
        [DataMember]
        public BinaryInfo CalculatedBinaryInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pages.
        /// </summary>
        [DataMember(Name = "pages")]
        public IList<Page> Pages
        {
            get;
            set;
        }

        /// <summary>
        /// Page count of the data-layer document at construction, independent of how many pages
        /// were loaded into Pages.
        /// </summary>
        [DataMember]
        public int OriginalPageCount
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Document"/> is rejected.
        /// </summary>
        /// <value><c>true</c> if rejected; otherwise, <c>false</c>.</value>
        [DataMember(Name = "rejected")]
        public bool Rejected
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the rejection reason.
        /// </summary>
        /// <value>The rejection reason.</value>
        [DataMember(Name = "rejectReason")]
        public string RejectionReason
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the online learning options.
        /// </summary>
        [DataMember(Name = "olOptions")]
        public OnlineLearningOptions OnlineLearningOptions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the online learning comments.
        /// </summary>
        [DataMember(Name = "olComments")]
        public string OnlineLearningComments
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        [DataMember(Name = "srcFileName")]
        public string FileName
        {
            get;
            set;
        }

        /// <summary>
        /// Null when the data-layer document has no variant name. CreateVariantInfo builds it, and
        /// UpdateDataLayer writes it back when its name is non-empty.
        /// </summary>
        [DataMember(Name = "variantInfo")]
        public VariantInfo VariantInfo
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a collection of hidden fields or some fields have
        /// been hidden from the document.
        /// </summary>
        [DataMember(Name = "hiddenFields")]
        public IList<HiddenFieldSelector> HiddenFields
        {
            get;
            set;
        }

        /// <summary>
        /// Date where document was created.
        /// </summary>
        public DateTime? CreatedAt
        {
            get;
            // Assigned by the data-layer constructor and by Update from dlDoc.CreatedAt converted
            // to local time; without a DataMember attribute it is left out of data-contract
            // serialization.
            internal set;
        }

        /// <summary>
        /// The data-layer document this object was built from or last written to; UpdateDataLayer
        /// replaces it with the dlDoc it was given. On a detached document, lookups that use it
        /// have nothing to read until UpdateDataLayer has run.
        /// </summary>
        internal IDocument DataLayerDocument
        {
            get;
            private set;
        }

        /// <summary>
        /// Per-field properties that UpdateDataLayer applies through
        /// FieldManager.SetFieldProperties at its end, when the list is non-empty.
        /// </summary>
        internal IList<FieldProperties> FieldProperties
        {
            get; set;
        }

        /// <summary>
        /// Gets the number of key strokes.
        /// </summary>
        /// <value>The number of key strokes.</value>
        [DataMember(Name = "numKeyStrokes")]
        public int NumKeyStrokes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the total amount of time in milliseconds.
        /// </summary>
        /// <value>The total amount of time in milliseconds.</value>
        [DataMember(Name = "totalTime")]
        public long TotalTime
        {
            get;
            set;
        }

        /// <summary>
        /// Updates document, documentLayer and all other related resources, based on actual documentLayer.
        /// </summary>
        internal void Update(IDocument dlDoc)
        {
            // Refreshes this object from dlDoc without replacing DataLayerDocument. Unlike the
            // constructor, it reads extensions, fields and statistics whether or not dlDoc is
            // partial, and dlDoc.ParentFolder must be non-null. The source file, MimeType and
            // ClassificationResults are not refreshed here.
            Id = dlDoc.Id;
            OriginalId = dlDoc.GetTextExtension(OriginalIdExt);
            FileName = dlDoc.GetTextExtension(FileNameExtKey);
            ParentId = dlDoc.ParentFolder.Id;
            Name = dlDoc.DisplayName;
            Valid = dlDoc.Valid;
            ReviewForceValid = dlDoc.ReviewForceValid;
            ReviewValid = dlDoc.ReviewValid;
            Verified = dlDoc.Verified;
            // A null data-layer type leaves the previous Type in place; TypeName, TypeVersion and
            // TypeId are not refreshed here.
            if (dlDoc.DocumentType != null)
            {
                Type = new DocumentType(dlDoc.DocumentType);
            }

            // Fields are rebuilt from dlDoc before the statistics step at the end, which writes
            // into this.Fields.
            SetFields(dlDoc.Fields, false);
            ReadOnly = dlDoc.Indivisible;
            Rejected = dlDoc.Rejected;
            RejectionReason = dlDoc.RejectionReason;
            ReviewValid = dlDoc.ReviewValid;
            ClassificationUnconfident = dlDoc.ClassificationUnconfident;
            this.VariantInfo = CreateVariantInfo(dlDoc);
            CreatedAt = dlDoc.CreatedAt.ConvertToLocalTime();

            // Pairs pages by position, not by id: the i-th client page is updated from the i-th
            // data-layer page. dlDoc must therefore have at least Pages.Count pages, and extra
            // data-layer pages are ignored.
            for (var i = 0; i < Pages.Count; i++)
            {
                Pages[i].Update(dlDoc.Pages.ElementAt(i));
            }

            // Same statistics step as in the constructor; a null stat gives zeros.
            var stat = ActivityStatisticsManager.GetDocumentStat(dlDoc);
            this.TotalTime = stat != null ? stat.TimeSpent : 0;
            this.NumKeyStrokes = stat != null ? stat.KeyStrokes : 0;
            ActivityStatisticsManager.SetFieldsStatistics(this.Fields, dlDoc);
        }


        /// <summary>
        /// Updates the data layer document and its related resources based on this document.
        /// </summary>
        internal IDocument UpdateDataLayer(IDocument dlDoc, IRepository dlRepository, IList<Action<IGaltarixReporting>> delayedReports, ActivityType activity)
        {
            // Writes this document's state into dlDoc in a fixed order: text extensions, the
            // review, online-learning and rejection members, variant, classification, a queued
            // rejection report, source file, pages, fields and field properties. It then records
            // dlDoc as DataLayerDocument and returns it. Reports are appended to delayedReports
            // and are not run here. Any exception is logged with its stack trace and rethrown.
            var logger = Logger.GetInstance();
            logger.LogInfo("BEGIN Document.UpdateDataLayer: dlDoc.Id = " + dlDoc.Id);
            try
            {
                // The partial document is loaded before extensions are written, when either value
                // is set. SetTextExtension skips null or empty values, so a cleared OriginalId or
                // FileName leaves the stored extension unchanged.
                if (this.OriginalId != null || this.FileName != null)
                {
                    dlDoc.LoadPartialDocument();
                }
                SetTextExtension(dlDoc, OriginalIdExt, this.OriginalId);
                SetTextExtension(dlDoc, FileNameExtKey, this.FileName);

                // Compared before the copy below overwrites dlDoc.Rejected, so it is true exactly
                // when the stored rejection flag is about to change.
                var rejectionReasonChanged = this.Rejected != dlDoc.Rejected;
                // All seven members are written together, after loading the partial document, when
                // any of them differs; when none differs, dlDoc is not loaded for this step.
                if (this.HasChanges(dlDoc))
                {
                    dlDoc.LoadPartialDocument();

                    dlDoc.ReviewValid = ReviewValid;
                    dlDoc.ReviewForceValid = ReviewForceValid;
                    dlDoc.OnlineLearningComments = OnlineLearningComments;
                    dlDoc.OnlineLearningOptions = OnlineLearningOptions;
                    dlDoc.Indivisible = ReadOnly;
                    dlDoc.Rejected = Rejected;
                    dlDoc.RejectionReason = RejectionReason;
                }

                // A variant without a name is not written, so an existing variant on dlDoc is not
                // cleared by this method.
                if (this.VariantInfo != null && !string.IsNullOrEmpty(this.VariantInfo.Name))
                {
                    dlDoc.LoadPartialDocument();
                    dlDoc.DocumentTypeVariantName = this.VariantInfo.Name;
                    dlDoc.SetDocumentTypeVariantIdentity(this.VariantInfo.Id, this.VariantInfo.Version);
                }

                // A null ClassificationResults means nothing is written, and the stored
                // unconfident flag is then left as it was too.
                if (this.ClassificationResults != null)
                {
                    dlDoc.LoadPartialDocument();
                    dlDoc.SetClassificationResults(this.ClassificationResults);
                    dlDoc.ClassificationUnconfident = this.ClassificationUnconfident;
                }

                if (rejectionReasonChanged)
                {
                    // The action reads dlDoc.Rejected when the caller runs it, not now. It then
                    // reports either a rejection with the current reason or an unrejection.
                    delayedReports.Add(reporting =>
                    {
                        if (dlDoc.Rejected)
                        {
                            reporting.ReportRejectDocument(dlDoc.Id, dlDoc.RejectionReason);
                        }
                        else
                        {
                            reporting.ReportUnrejectDocument(dlDoc.Id);
                        }
                    });
                }
                try
                {
                    logger.LogInfo("SourceFileId = '" + SourceFileId + '\'');
                    // The source file is relinked only when a repository is given, SourceFileId is
                    // non-empty and it differs from dlDoc's current source file. If
                    // BinaryStorage.Find returns null, the existing link is kept.
                    if (dlRepository != null && !string.IsNullOrEmpty(SourceFileId))
                    {
                        if (dlDoc.SourceFile == null || !SourceFileId.Equals(dlDoc.SourceFile.Id))
                        {
                            logger.LogInfo("BEGIN map source data with document");
                            var data = dlRepository.BinaryStorage.Find(SourceFileId);
                            if (data != null)
                            {
                                dlDoc.SourceFile = data;
                            }
                            logger.LogInfo("END map source data with document");
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.LogError("[Document.UpdateDataLayer] map source data with document [ERROR]: " + ex.Message);
                    logger.LogError("[Document.UpdateDataLayer] map source data with document [STACKTRACE]: " + ex.StackTrace);
                    // Rethrown with throw, so the outer catch logs it again with the original
                    // stack trace.
                    throw;
                }

                // Pages are written after the source file is linked and before the fields.
                UpdateDocumentPages(dlDoc, dlRepository, delayedReports);

                Logger.GetInstance().LogInfo("Document.UpdateDataLayer: id = " + dlDoc.Id);

                if (Fields != null && Fields.Count > 0)
                {
                    dlDoc.LoadPartialDocument();
                    // Fields are written only when this document has at least one. The second
                    // argument is true when dlDoc has no id yet.
                    UpdateDataLayerFields(dlDoc.Fields, string.IsNullOrEmpty(dlDoc.Id), activity);
                }

                // Runs after the field values above are written, and passes FieldsWithSetValues
                // along with the properties.
                if (FieldProperties != null && FieldProperties.Count > 0)
                {
                    dlDoc.LoadPartialDocument();
                    FieldManager.SetFieldProperties(dlDoc.Fields, FieldProperties, FieldsWithSetValues);
                }

                // Recorded only on success; an exception leaves the previous DataLayerDocument in
                // place.
                this.DataLayerDocument = dlDoc;
                return dlDoc;
            }
            catch (Exception ex)
            {
                logger.LogError("[Document.UpdateDataLayer] [ERROR]: " + ex.Message);
                logger.LogError("[Document.UpdateDataLayer] [STACKTRACE]: " + ex.StackTrace);
                throw;
            }
            finally
            {
                // Logged in finally, so the END line appears after success and after a rethrown
                // error alike.
                logger.LogInfo("END Document.UpdateDataLayer: dlDoc.Id = " + dlDoc.Id);
            }
        }

        private bool HasChanges(IDocument dlDoc)
        {
            // Lists the members copied in UpdateDataLayer's change block. The static string.Equals
            // treats two nulls as equal, but null and an empty string as different, so "" against
            // null counts as a change.
            return (dlDoc.ReviewValid != ReviewValid ||
                    dlDoc.ReviewForceValid != ReviewForceValid ||
                    !string.Equals(dlDoc.OnlineLearningComments, OnlineLearningComments) ||
                    dlDoc.OnlineLearningOptions != OnlineLearningOptions ||
                    dlDoc.Indivisible != ReadOnly ||
                    dlDoc.Rejected != Rejected ||
                    !string.Equals(dlDoc.RejectionReason, RejectionReason));
        }

        /// <summary>
        /// Applies each client page to a data-layer page: a page whose id counts as new adds a page
        /// to dlDoc, and any other page is matched by id. page.UpdateDataLayer does the writing and
        /// queues its own reports. A null Pages does nothing, and on failure both page lists are
        /// logged before the exception is rethrown.
        /// </summary>
        private void UpdateDocumentPages(IDocument dlDoc, IRepository dlRepository, IList<Action<IGaltarixReporting>> delayedReports)
        {
            Logger logger = Logger.GetInstance();
            try
            {
                if (Pages != null)
                {
                    var newPages = new List<IPage>();

                    // The queue length before any page report is queued marks where the add-pages
                    // report is inserted, so it comes before the page reports. With 3 queued
                    // actions, pages that queue two more fill slots 3 and 4, and the insert at 3
                    // moves them to 4 and 5.
                    int indexOfAddingPagesToReport = delayedReports.Count;
                    foreach (Page page in Pages)
                    {
                        var pageId = page.Id;
                        IPage dlPage;
                        // Utils.IsNew decides from the id alone whether a new data-layer page is
                        // created; the partial document is loaded before AddPage.
                        if (Utils.IsNew(pageId))
                        {
                            dlDoc.LoadPartialDocument();
                            dlPage = dlDoc.AddPage();
                            newPages.Add(dlPage);
                        }
                        else
                        {
                            // First throws when no data-layer page has this id, which sends
                            // control to the diagnostic catch below; each data-layer page's Id
                            // must be non-null for Equals.
                            dlPage = dlDoc.Pages.First(p => p.Id.Equals(pageId));
                        }

                        // Runs for new and existing pages alike, after the data-layer page is
                        // chosen.
                        page.UpdateDataLayer(dlPage, delayedReports, dlRepository);
                    }

                    // One report covers every added page; the page ids are read when the report
                    // runs.
                    if (newPages.Any())
                    {
                        delayedReports.Insert(indexOfAddingPagesToReport, reporting => reporting.ReportAddPages(dlDoc.Id,
                            newPages.Select(page => page.Id)));
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs both page lists numbered from 1, with page ids and image or source-file
                // ids, so the two lists can be compared; null entries are logged rather than
                // dereferenced.
                logger.LogError("[Document.UpdateDataLayer] iterate pages [ERROR]: " + ex.Message);
                logger.LogError("[Document.UpdateDataLayer] iterate pages [STACKTRACE]: " + ex.StackTrace);
                if (Pages != null)
                {
                    var pagesCount = Pages.Count;
                    logger.LogError("Pages count = " + pagesCount);
                    for (var i = 0; i < pagesCount; i++)
                    {
                        var page = Pages[i];
                        if (page == null)
                        {
                            logger.LogError(i + 1 + ". page is null");
                        }
                        else
                        {
                            logger.LogError(i + 1 + ". page: id = '" + page.Id + "' : page.imageId = '" + page.ImageId + '\'');
                        }
                    }
                }
                else
                {
                    logger.LogError("Pages is NULL");
                }

                if (dlDoc.Pages != null)
                {
                    var pagesCount = dlDoc.Pages.Count;
                    logger.LogError("dlDoc.Pages count = " + pagesCount);
                    for (var i = 0; i < pagesCount; i++)
                    {
                        var dlPage = dlDoc.Pages[i];
                        if (dlPage == null)
                        {
                            logger.LogError(i + 1 + ". dlPage is null");
                        }
                        else
                        {
                            logger.LogError(i + 1 + ". dlPage: id = '" + dlPage.Id + "' : dlPage.imageId = '" + (
                                dlPage.SourceFile == null ? "NULL sourcefile" : dlPage.SourceFile.Id) + '\'');
                        }
                    }
                }
                else
                {
                    logger.LogError("dlDoc.Pages is NULL");
                }

                throw;
            }
        }

        /// <summary>
        /// Returns a in a document contained page by specified ID
        /// </summary>
        /// <returns>The found page or NULL if none was found.</returns>
        public Page GetPageById(string pageId)
        {
            Page item = null;
            if (Pages != null)
            {
                // Returns null when Pages is null or no page matches; each page's Id must be
                // non-null for the Equals call.
                item = Pages.FirstOrDefault(test => test.Id.Equals(pageId));
            }
            return item;
        }

        /// <summary>
        /// Looks fieldId up in DocumentGetters for this document; the meaning of the return value
        /// and of the out type is decided by Utils.GetPropertyValueFromDict.
        /// </summary>
        public bool GetSystemPropertyValue(string fieldId, out object value, out Type type)
        {
            return Utils.GetPropertyValueFromDict(DocumentGetters, this, fieldId, out value, out type);
        }

        /// <summary>
        /// Same lookup against DocumentInfoGetters, for callers that hold only an IDocumentInfo.
        /// </summary>
        public static bool GetSystemPropertyValue(IDocumentInfo docInfo, string fieldId, out object value, out Type type)
        {
            return Utils.GetPropertyValueFromDict(DocumentInfoGetters, docInfo, fieldId, out value, out type);
        }

        /// <summary>
        /// Writes the value into doc through the Setters table.
        /// </summary>
        public static bool SetSystemPropertyValue(Document doc, string fieldId, object value)
        {
            return Utils.SetPropertyValueFromDict(Setters, doc, fieldId, value);
        }

        /// <summary>
        /// Writes the value into the data-layer document through DLSetters, with no Document
        /// wrapper involved.
        /// </summary>
        public static bool SetSystemPropertyValue(IDocument dlDoc, string fieldId, object value)
        {
            return Utils.SetPropertyValueFromDict(DLSetters, dlDoc, fieldId, value);
        }

        internal static bool GetIsRejectedByFailure(Document document)
        {
            // Reads through DataLayerDocument, so the document must have been built from or
            // written to the data layer.
            return GetIsRejectedByFailure(document.DataLayerDocument);
        }

        internal static bool GetIsRejectedByFailure(IDocumentInfo document)
        {
            // True when the document itself is rejected and flagged as rejected by failure, or
            // when any loaded page satisfies Page.GetIsRejectedByFailure. Pages are loaded only
            // when the first test is false.
            return
                (document.Rejected && document.RejectedByFailure) ||
                document.LoadPages().Any(Page.GetIsRejectedByFailure);
        }

        private static void SetTextExtension(IExtendedData dlDoc, string key, string value)
        {
            // Null or empty values are ignored, so this helper can add or replace an extension but
            // cannot clear one.
            if (!string.IsNullOrEmpty(value))
            {
                dlDoc.SetTextExtension(key, value);
            }
        }

        private static BinaryInfo GetCalculatedBinaryInfo(IDocumentInfo dlDocInfo)
        {
            // Sources are tried in order. A PDF binary extension wins and is reported with
            // PDF_EXTENSION as its id and the PDF MIME type; otherwise the document's source file
            // is used, and failing that the first page's source file.
            var pdfBinaryData = dlDocInfo.LoadBinaryExtension(PDF_EXTENSION);
            if (pdfBinaryData != null)
            {
                return new BinaryInfo { Id = PDF_EXTENSION, MimeType = Utils.MIMETYPE_PDF };
            }

            // Select followed by FirstOrDefault yields the first page's SourceFile, so a first
            // page with no file gives null even when later pages have one; a document with no
            // pages also gives null.
            var binaryData = dlDocInfo.SourceFile
                             ?? dlDocInfo.LoadPages().Select(p => p.SourceFile).FirstOrDefault();

            return
                binaryData != null
                    ? new BinaryInfo { Id = binaryData.Id, MimeType = binaryData.MimeType }
                    : null;
        }

        private static object GetMimeType(IDocumentInfo d)
        {
            // Returns the MIME type of whichever binary GetCalculatedBinaryInfo picks, or null;
            // both MIME-type keys in DocumentInfoGetters use this helper.
            var binaryInfo = GetCalculatedBinaryInfo(d);
            return binaryInfo != null ? binaryInfo.MimeType : null;
        }

        /// <summary>
        /// Blanks the values of the selected fields before the document goes to a client that must
        /// not see them. A selector with ignored columns blanks only those columns of its table;
        /// one without blanks the whole field. Fields are matched by id, else by name.
        /// </summary>
        public void HideFieldValues(IEnumerable<HiddenFieldSelector> hiddenFields)
        {
            // Nothing happens when either the selectors or the fields are null.
            if (hiddenFields == null || this.Fields == null)
            {
                return;
            }

            foreach (HiddenFieldSelector selector in hiddenFields)
            {
                // The id is matched across all fields first; the name is used only when no field
                // has the selector's id.
                Field field = this.Fields.FirstOrDefault(f => f.Id == selector.Id) ?? this.Fields.FirstOrDefault(f => f.Name == selector.Name);
                if (field == null)
                {
                    continue;
                }

                // A selector without ignored columns blanks the field and its ValidatedText.
                // Because columns then stays null below, it also blanks every cell of the field's
                // table.
                bool wholeField = selector.IgnoredColumns == null || selector.IgnoredColumns.Count == 0;
                if (wholeField)
                {
                    HideValue(field);
                    field.ValidatedText = string.Empty;
                }

                if (field.Table == null || field.Table.Rows == null)
                {
                    continue;
                }

                // Collects the indices of mapped columns that match an ignored column by id, or by
                // name when the ignored column has no id. For example, an ignored column with an
                // empty id and the name "Total" matches a mapped column named "Total" and adds its
                // index.
                HashSet<int> columns = wholeField ? null : new HashSet<int>(field.Table.ColumnsMapping
                    .Where(c => selector.IgnoredColumns.Any(ic => ic.Id == c.Id || (string.IsNullOrEmpty(ic.Id) && ic.Name == c.Name)))
                    .Select(c => c.Index));
                foreach (TableRow row in field.Table.Rows.Where(r => r.Cells != null))
                {
                    // Cells are chosen by comparing their Col with those indices; rows with null
                    // Cells are skipped.
                    foreach (TableCell cell in row.Cells.Where(c => columns == null || columns.Contains(c.Col)))
                    {
                        HideValue(cell);
                    }
                }
            }
        }

        private static void HideValue(BaseField field)
        {
            // Clears the text, date and number values so that no typed copy of the value remains.
            field.Value = string.Empty;
            field.DateValue = null;
            field.DoubleValue = null;
        }

        private IList<Page> GetPages()
        {
            // When Pages is empty but the data layer has pages, fills Pages from DataLayerDocument
            // on first use and keeps the result. Pages must be non-null here, and
            // DataLayerDocument must be non-null too when Pages is empty.
            if (!this.Pages.Any() && this.DataLayerDocument.Pages.Count > 0)
            {
                this.Pages = this.DataLayerDocument.Pages.Select(p => new Page(p)).ToList();             
            }
            return this.Pages;
        }
    }
}
