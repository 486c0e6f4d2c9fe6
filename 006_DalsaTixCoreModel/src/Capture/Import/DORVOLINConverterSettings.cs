namespace DalsaTix.Core.Model.Capture.Import
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("Advanced", Namespace="", IsNullable=false)]
    public class DORVOLINConverterSettings {
        
        private GENERAL gENERALField;
        
        private EML2PDF eML2PDFField;
        
        private PDF2PDF pDF2PDFField;
        
        private TEXT2PDF tEXT2PDFField;
        
        private EXCEL2PDF eXCEL2PDFField;
        
        private HTML2PDF hTML2PDFField;
        
        private MHT2PDF mHT2PDFField;
        
        private ANY2PDF aNY2PDFField;
        
        private EXTERNALRESOURCELOADING eXTERNALRESOURCELOADINGField;
        
        private PDF2PDFA pDF2PDFAField;
        
        private DOC2HTML dOC2HTMLField;
        
        private DOC2PDF dOC2PDFField;
        
        private FLATTENXFA fLATTENXFAField;
        
        private SKIPCONVERSION sKIPCONVERSIONField;
        
        private PDFCONCATENATION pDFCONCATENATION;
        
        public GENERAL GENERAL {
            get {
                return this.gENERALField;
            }
            set {
                this.gENERALField = value;
            }
        }
        public EML2PDF EML2PDF {
            get {
                return this.eML2PDFField;
            }
            set {
                this.eML2PDFField = value;
            }
        }
        public PDF2PDF PDF2PDF {
            get {
                return this.pDF2PDFField;
            }
            set {
                this.pDF2PDFField = value;
            }
        }
        public TEXT2PDF TEXT2PDF {
            get {
                return this.tEXT2PDFField;
            }
            set {
                this.tEXT2PDFField = value;
            }
        }

        public EXCEL2PDF EXCEL2PDF {
            get {
                return this.eXCEL2PDFField;
            }
            set {
                this.eXCEL2PDFField = value;
            }
        }
        public HTML2PDF HTML2PDF {
            get {
                return this.hTML2PDFField;
            }
            set {
                this.hTML2PDFField = value;
            }
        }
        public MHT2PDF MHT2PDF {
            get {
                return this.mHT2PDFField;
            }
            set {
                this.mHT2PDFField = value;
            }
        }
        public ANY2PDF ANY2PDF {
            get {
                return this.aNY2PDFField;
            }
            set {
                this.aNY2PDFField = value;
            }
        }
        public EXTERNALRESOURCELOADING EXTERNALRESOURCELOADING {
            get {
                return this.eXTERNALRESOURCELOADINGField;
            }
            set {
                this.eXTERNALRESOURCELOADINGField = value;
            }
        }
        public PDF2PDFA PDF2PDFA {
            get {
                return this.pDF2PDFAField;
            }
            set {
                this.pDF2PDFAField = value;
            }
        }
        public DOC2HTML DOC2HTML {
            get {
                return this.dOC2HTMLField;
            }
            set {
                this.dOC2HTMLField = value;
            }
        }
        public DOC2PDF DOC2PDF {
            get {
                return this.dOC2PDFField;
            }
            set {
                this.dOC2PDFField = value;
            }
        }
        public FLATTENXFA FLATTENXFA {
            get {
                return this.fLATTENXFAField;
            }
            set {
                this.fLATTENXFAField = value;
            }
        }
        public SKIPCONVERSION SKIPCONVERSION {
            get {
                return this.sKIPCONVERSIONField;
            }
            set {
                this.sKIPCONVERSIONField = value;
            }
        }
        public PDFCONCATENATION PDFCONCATENATION {
            get {
                return this.pDFCONCATENATION;
            }
            set {
                this.pDFCONCATENATION = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GENERAL {
        
        private string originalDocumentFolderField;
        
        private bool enablePageHeaderField;
        
        private string encodingTypeField;
        
        private bool enableAttachmentListField;
        
        private bool debugLogField;
        
        private bool removeBlankPages;
        
        public GENERAL() {
            this.originalDocumentFolderField = "";
            this.enablePageHeaderField = true;
            this.encodingTypeField = "UTF-8";
            this.enableAttachmentListField = true;
            this.debugLogField = false;
            this.removeBlankPages = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string OriginalDocumentFolder {
            get {
                return this.originalDocumentFolderField;
            }
            set {
                this.originalDocumentFolderField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnablePageHeader {
            get {
                return this.enablePageHeaderField;
            }
            set {
                this.enablePageHeaderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        [System.ComponentModel.DefaultValueAttribute("UTF-8")]
        public string EncodingType {
            get {
                return this.encodingTypeField;
            }
            set {
                this.encodingTypeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableAttachmentList {
            get {
                return this.enableAttachmentListField;
            }
            set {
                this.enableAttachmentListField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool DebugLog {
            get {
                return this.debugLogField;
            }
            set {
                this.debugLogField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool RemoveBlankPages
        {
            get
            {
                return this.removeBlankPages;
            }
            set
            {
                this.removeBlankPages = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SKIPCONVERSION {
        
        private bool inputPDFisaValidPDFAField;
        
        private bool inputPDFhasAttachmentsField;
        
        private bool inputPDFisSignedField;
        
        private bool inputPDFhasUnknownFontsField;
        
        public SKIPCONVERSION() {
            this.inputPDFisaValidPDFAField = false;
            this.inputPDFhasAttachmentsField = false;
            this.inputPDFisSignedField = false;
            this.inputPDFhasUnknownFontsField = false;
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool InputPDFisaValidPDFA {
            get {
                return this.inputPDFisaValidPDFAField;
            }
            set {
                this.inputPDFisaValidPDFAField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool InputPDFhasAttachments {
            get {
                return this.inputPDFhasAttachmentsField;
            }
            set {
                this.inputPDFhasAttachmentsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool InputPDFisSigned {
            get {
                return this.inputPDFisSignedField;
            }
            set {
                this.inputPDFisSignedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool InputPDFhasUnknownFonts {
            get {
                return this.inputPDFhasUnknownFontsField;
            }
            set {
                this.inputPDFhasUnknownFontsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PDFCONCATENATION {
        
        private bool enableBookmarks;
        
        private bool enablePageNumber;
        
        public PDFCONCATENATION() {
            this.enableBookmarks = false;
            this.enablePageNumber = false;
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableBookmarks {
            get {
                return this.enableBookmarks;
            }
            set {
                this.enableBookmarks = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnablePageNumber {
            get {
                return this.enablePageNumber;
            }
            set {
                this.enablePageNumber = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FLATTENXFA {
        
        private bool tryFlatteningXFAWithoutALCField;
        
        private bool removePDFSecurityField;
        
        private bool retainPDFFormStateField;
        
        public FLATTENXFA() {
            this.tryFlatteningXFAWithoutALCField = false;
            this.removePDFSecurityField = false;
            this.retainPDFFormStateField = false;
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool TryFlatteningXFAWithoutALC {
            get {
                return this.tryFlatteningXFAWithoutALCField;
            }
            set {
                this.tryFlatteningXFAWithoutALCField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool RemovePDFSecurity {
            get {
                return this.removePDFSecurityField;
            }
            set {
                this.removePDFSecurityField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool RetainPDFFormState {
            get {
                return this.retainPDFFormStateField;
            }
            set {
                this.retainPDFFormStateField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DOC2PDF {
        
        private bool acceptAllRevisionsField;
        
        private bool removeCommentsField;
        
        private bool extractHiddenText;
        
        private bool underlineHiddenTextField;
        
        private bool italicizeHiddenTextField;
        
        private bool makeHiddenTextBoldField;
        
        public DOC2PDF() {
            this.acceptAllRevisionsField = false;
            this.removeCommentsField = false;
            this.extractHiddenText = false;
            this.underlineHiddenTextField = false;
            this.italicizeHiddenTextField = false;
            this.makeHiddenTextBoldField = false;
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AcceptAllRevisions {
            get {
                return this.acceptAllRevisionsField;
            }
            set {
                this.acceptAllRevisionsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool RemoveComments {
            get {
                return this.removeCommentsField;
            }
            set {
                this.removeCommentsField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ExtractHiddenText {
            get {
                return this.extractHiddenText;
            }
            set {
                this.extractHiddenText = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool UnderlineHiddenText {
            get {
                return this.underlineHiddenTextField;
            }
            set {
                this.underlineHiddenTextField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ItalicizeHiddenText {
            get {
                return this.italicizeHiddenTextField;
            }
            set {
                this.italicizeHiddenTextField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MakeHiddenTextBold {
            get {
                return this.makeHiddenTextBoldField;
            }
            set {
                this.makeHiddenTextBoldField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DOC2HTML {
        
        private bool embedFontsField;
        
        private bool embedImagesField;
        
        private bool originalImageUrlsField;
        
        public DOC2HTML() {
            this.embedFontsField = false;
            this.embedImagesField = false;
            this.originalImageUrlsField = false;
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EmbedFonts {
            get {
                return this.embedFontsField;
            }
            set {
                this.embedFontsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EmbedImages {
            get {
                return this.embedImagesField;
            }
            set {
                this.embedImagesField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool OriginalImageUrls {
            get {
                return this.originalImageUrlsField;
            }
            set {
                this.originalImageUrlsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PDF2PDFA {
        
        private int allowedErrorsField;
        
        private bool allowDowngradeField;
        
        public PDF2PDFA() {
            this.allowedErrorsField = 128;
            this.allowDowngradeField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(128)]
        public int AllowedErrors {
            get {
                return this.allowedErrorsField;
            }
            set {
                this.allowedErrorsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowDowngrade {
            get {
                return this.allowDowngradeField;
            }
            set {
                this.allowDowngradeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EXTERNALRESOURCELOADING {
        
        private bool loadExternalResourcesField;
        
        public EXTERNALRESOURCELOADING() {
            this.loadExternalResourcesField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool LoadExternalResources {
            get {
                return this.loadExternalResourcesField;
            }
            set {
                this.loadExternalResourcesField = value;
            }
        }
    }
}
