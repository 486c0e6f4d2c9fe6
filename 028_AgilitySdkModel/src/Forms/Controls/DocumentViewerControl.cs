/*
 * Holds the settings of a document viewer form control and converts them to and from the core
 * model DocumentViewerControl. The settings cover toolbar visibility flags, annotation edit
 * permissions, one ImageSettings per toolbar button, and mapped identifiers for the document,
 * folder, session and page counter. Both constructors run Initialize, which applies defaults and
 * creates the nested objects that ConvertFromCoreModel later fills in place. ConvertToCoreModel
 * copies every value onto a new core object and converts nested members only when they are
 * non-null, while ConvertFromCoreModel reads values back and recreates only four images.
 * CreateEvents appends seven viewer events after the base events.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Forms.Events;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Document viewer form control; 
    /// </summary>
    [DataContract(Name = "DocumentViewerControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentViewerControl : FormControl
    {
        /// <summary>
        /// Backing field for Text; Initialize never sets it, so it stays null until assigned or
        /// read back from the core model.
        /// </summary>
        private string text;

        /// <summary>
        /// Visibility flags for annotations, scanning, file upload and printing; Initialize sets
        /// all four to true, showPrint through the ShowPrint setter near the end of Initialize.
        /// </summary>
        private bool showAnnotations;
        private bool showScan;
        private bool showFileUpload;
        private bool showPrint;
        /// <summary>
        /// Initialize creates an empty MappedItem here, and ConvertFromCoreModel fills that
        /// instance in place rather than replacing it, so the field must be non-null whenever a
        /// core DocumentId is read back.
        /// </summary>
        private MappedItem documentId;


        /// <summary>
        /// Created by Initialize and filled in place by ConvertFromCoreModel; on the core side the
        /// matching property is spelled ScanVrsProfileIdenity.
        /// </summary>
        private ScanVrsProfileIdentity scanVrsProfileIdentity;
        /// <summary>
        /// Same in-place rule as documentId: created empty by Initialize, then filled, never
        /// replaced, by ConvertFromCoreModel.
        /// </summary>
        private MappedItem sessionId;

        /// <summary>
        /// Each annotation tool has a draw flag and an ImageSettings for its button; Initialize
        /// sets all five draw flags (highlight, line, freehand, redaction, text) to true and
        /// creates all five images.
        /// </summary>
        private bool drawHighlight;
        private ImageSettings highlightImage;

        private bool drawLine;
        private ImageSettings lineImage;

        private bool drawFreehand;
        private ImageSettings freehandImage;

        private bool drawRedaction;
        private ImageSettings redactionImage;

        private bool drawText;
        private ImageSettings textImage;

        /// <summary>
        /// Navigation and zoom buttons also come in flag and image pairs; Initialize sets all six
        /// flags true and creates every image, because ConvertFromCoreModel writes into these
        /// images in place.
        /// </summary>
        private bool showPreviousPage;
        private ImageSettings previousImage;

        private bool showNextPage;
        private ImageSettings nextImage;

        private bool showZoomOut;
        private ImageSettings zoomOutImage;

        private bool showZoomIn;
        private ImageSettings zoomInImage;

        private bool showFullSize;
        private ImageSettings fullSizeImage;

        private bool showBestFit;
        private ImageSettings bestFitImage;

        private bool showFitToWidth;
        private ImageSettings fitToWidthImage;

        /// <summary>
        /// Button images for file upload and for scanning a new document, both created by
        /// Initialize and filled in place on read-back.
        /// </summary>
        private ImageSettings fileUploadImage;
        private ImageSettings scanImage;

        /// <summary>
        /// Folder and document type identities plus three mapped items; Initialize creates all
        /// five, and ConvertFromCoreModel relies on them being non-null when the core object
        /// carries values.
        /// </summary>
        private FolderTypeIdentity folderType;
        private DocumentTypeIdentity documentType;
        private MappedItem documentTypeId;
        private MappedItem folderId;
        private MappedItem pageCounter;

        /// <summary>
        /// Scanning and page-management toolbar flags; Initialize sets all eight to true.
        /// </summary>
        private bool showImportToExisting;
        private bool showSave;
        private bool showDelete;
        private bool showSelectScanner;
        private bool showStartScan;
        private bool showScanToExisting;
        private bool showPageUp;
        private bool showPageDown;

        /// <summary>
        /// Images for the eight buttons above; Initialize creates each one so read-back can fill
        /// them in place.
        /// </summary>
        private ImageSettings importExistingImage;
        private ImageSettings saveImage;
        private ImageSettings deletePageImage;
        private ImageSettings selectScannerImage;
        private ImageSettings startScanImage;
        private ImageSettings scanExistingImage;
        private ImageSettings pageUpImage;
        private ImageSettings pageDownImage;

        /// <summary>
        /// Edit permissions for the five annotation tools; Initialize sets each to true,
        /// independently of the matching draw flags.
        /// </summary>
        private bool allowEditDrawHighlight;
        private bool allowEditDrawLine;
        private bool allowEditDrawFreehand;
        private bool allowEditDrawRedaction;
        private bool allowEditDrawText;

        /// <summary>
        /// Display format kept as a raw short for the contract and cast to the core
        /// DisplayImageFormat enum in both conversions; Initialize does not set it, so it starts at
        /// the CLR default.
        /// </summary>
        private short displayImageFormat;
        /// <summary>
        /// Both flags default to true in Initialize.
        /// </summary>
        private bool showHelp;
        private bool showPageCounter;

        /// <summary>
        /// Created by Initialize; filled in place when the core object carries a help image.
        /// </summary>
        private ImageSettings helpImage;

        /// <summary>
        /// Not set by Initialize, so rendering stays disabled (false) until assigned or read back.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "eDoc is a word, so it is ok to supress the message")]
        private bool eDocRenderingEnabled;

        /// <summary>
        /// Initialize sets showUndock false and undockImage explicitly to null, unlike the other
        /// images; for that reason both conversions build the undock image only when one exists.
        /// </summary>
        private bool showUndock;
        private ImageSettings undockImage;

        /// <summary>
        /// Defaults to false; its button image is held in permanentRedactImage, which Initialize
        /// creates.
        /// </summary>
        private bool showPermanentRedaction;

        /// <summary>
        /// Mask drawing defaults to off while editing masks defaults to allowed; both images are
        /// created by Initialize.
        /// </summary>
        private bool allowEditDrawMask;
        private ImageSettings permanentRedactImage;
        private ImageSettings drawMaskImage;
        private bool drawMask;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentViewerControl"/> class.
        /// </summary>
        public DocumentViewerControl()
        {
            // Applies the same defaults as the form-identity constructor; base members are left to
            // the base parameterless constructor.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentViewerControl"/> class.
        /// </summary>
        /// <param name="formIdentity">Form identity</param>
        public DocumentViewerControl(FormIdentity formIdentity)
            : base(formIdentity, (short)FormControlType.DocumentViewer)
        {
            // The base constructor receives the identity and the DocumentViewer control type code
            // as a short and runs before Initialize, so the viewer defaults are applied on top of
            // the base state.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the document viewer text
        /// </summary>
        [DataMember(Name = "Text", Order = 1, IsRequired = false)]
        public string Text
        {
            get
            {
                // Returns the stored text, which is null by default.
                return this.text;
            }

            set
            {
                this.text = value;
                // Raised on every assignment, even when the value has not changed.
                this.OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show scan].
        /// </summary>
        /// <value><c>true</c> if [show scan]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowScan", Order = 2, IsRequired = false)]
        public bool ShowScan
        {
            get
            {
                // Defaults to true in Initialize; copied as-is in both conversions.
                return showScan;
            }
            set
            {
                showScan = value;
                // Like most setters here, this one notifies on every assignment with no equality
                // check.
                OnPropertyChanged("ShowScan");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show file upload].
        /// </summary>
        /// <value><c>true</c> if [show file upload]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowFileUpload", Order = 3, IsRequired = false)]
        public bool ShowFileUpload
        {
            get
            {
                // Defaults to true; mapped directly to and from the core ShowFileUpload.
                return showFileUpload;
            }
            set
            {
                showFileUpload = value;
                OnPropertyChanged("ShowFileUpload");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show annotations].
        /// </summary>
        /// <value><c>true</c> if [show annotations]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowAnnotations", Order = 4, IsRequired = false)]
        public bool ShowAnnotations
        {
            get
            {
                // Defaults to true; mapped directly in both directions.
                return showAnnotations;
            }
            set
            {
                showAnnotations = value;
                OnPropertyChanged("ShowAnnotations");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether user interface should offer capability to print documents
        /// </summary>
        /// <value><c>true</c> if [show print]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowPrint", Order = 5, IsRequired = false)]
        public bool ShowPrint
        {
            get
            {
                // Defaults to true; ConvertToCoreModel copies it next to PrintImage near the end
                // rather than with the other flags.
                return showPrint;
            }
            set
            {
                showPrint = value;
                OnPropertyChanged("ShowPrint");
            }
        }

        /// <summary>
        /// Gets or sets the document ID whose pages are to be rendered in the preview
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 6, IsRequired = false)]
        public MappedItem DocumentId
        {
            get
            {
                // May hold null if a caller assigns it; ConvertToCoreModel then leaves the core
                // DocumentId untouched.
                return this.documentId;
            }

            set
            {
                // Only raises OnPropertyChanged when != reports a different value, so assigning
                // the current instance again is silent; assigning null after a non-null value
                // still notifies.
                if (this.documentId != value){
                    this.documentId = value;
                    this.OnPropertyChanged("DocumentId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ScanVrs profile whose scanner settings are to be used when scanning.
        /// </summary> 
        [DataMember(Name = "ScanVrsProfileIdentity", Order = 7, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Need to be like this")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "Need to be like this")]
        public ScanVrsProfileIdentity ScanVrsProfileIdentity
        {
            get
            {
                // Defaults to a new, empty identity from Initialize.
                return scanVrsProfileIdentity;
            }
            set
            {
                // Same change check as DocumentId; an unchanged assignment produces no
                // notification.
                if (scanVrsProfileIdentity != value)
                {
                    scanVrsProfileIdentity = value;
                    OnPropertyChanged("ScanVrsProfileIdentity");
                }
            }
        }

        /// <summary>
        /// Gets or sets the session ID.
        /// </summary>
        /// <value>The session ID.</value>
        [DataMember(Name = "SessionId", Order = 8, IsRequired = false)]
        public MappedItem SessionId
        {
            get
            {
                // Holds the mapped session identifier converted by both conversion methods.
                return this.sessionId;
            }

            set
            {
                // Notifies only on change, matching DocumentId and ScanVrsProfileIdentity; the
                // other reference-typed properties notify on every set.
                if (this.sessionId != value)
                {
                    this.sessionId = value;
                    this.OnPropertyChanged("SessionId");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show highlight toolbar].
        /// </summary>
        /// <value><c>true</c> if [show highlight toolbar]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "DrawHighlight", Order = 9, IsRequired = false)]
        public bool DrawHighlight
        {
            get
            {
                // Defaults to true; its edit permission is the separate AllowEditDrawHighlight.
                return drawHighlight;
          }
            set
            {
                drawHighlight = value;
                OnPropertyChanged("DrawHighlight");
            }
        }

        

        /// <summary>
        /// Gets or sets image settings for the highlight drawing tool
        /// </summary>
        [DataMember(Name = "HighlightImage", Order = 10, IsRequired = false)]
        public ImageSettings HighlightImage
        {
            // Created by Initialize; ConvertToCoreModel converts it only when non-null.
            get { return highlightImage; }
            set
            {
                highlightImage = value;
                OnPropertyChanged("HighlightImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show line toolbar].
        /// </summary>
        [DataMember(Name = "DrawLine", Order = 11, IsRequired = false)]
        public bool DrawLine
        {
            get
            {
                // Defaults to true; AllowEditDrawLine controls editing separately.
                return drawLine;
            }
            set
            {
                drawLine = value;
                OnPropertyChanged("DrawLine");
            }
        }

        

        /// <summary>
        /// Gets or sets the image settings for "Line" annotation tool
        /// </summary>
        [DataMember(Name = "LineImage", Order = 12, IsRequired = false)]
        public ImageSettings LineImage
        {
            // Created by Initialize and filled in place by ConvertFromCoreModel.
            get { return lineImage; }
            set
            {
                lineImage = value;
                OnPropertyChanged("LineImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show freehand toolbar].
        /// </summary>
        [DataMember(Name = "DrawFreehand", Order = 13, IsRequired = false)]
        public bool DrawFreehand
        {
            get
            {
                // Defaults to true; mapped directly to the core DrawFreehand.
                return drawFreehand;
            }
            set
            {
                drawFreehand = value;
                OnPropertyChanged("DrawFreehand");
            }
        }

        /// <summary>
        /// Gets or sets the image settings for "freehand" annotation tool
        /// </summary>
        [DataMember(Name = "FreehandImage", Order = 14, IsRequired = false)]
        public ImageSettings FreehandImage
        {
            // Created by Initialize; replacing it with null makes ConvertFromCoreModel fail when
            // the core object carries a freehand image, because it writes into this instance.
            get { return freehandImage; }
            set
            {
                freehandImage = value;
                OnPropertyChanged("FreehandImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show redaction toolbar].
        /// </summary>
        [DataMember(Name = "DrawRedaction", Order = 15, IsRequired = false)]
        public bool DrawRedaction
        {
            get
            {
                // Defaults to true; this is the annotation redaction tool, separate from
                // ShowPermanentRedaction.
                return drawRedaction;
            }
            set
            {
                drawRedaction = value;
                OnPropertyChanged("DrawRedaction");
            }
        }

     

        /// <summary>
        /// Gets or sets the image settings for "redaction" annotation tool
        /// </summary>
        [DataMember(Name = "RedactionImage", Order = 16, IsRequired = false)]
        public ImageSettings RedactionImage
        {
            // Created by Initialize and filled in place on read-back.
            get { return redactionImage; }
            set
            {
                redactionImage = value;
                OnPropertyChanged("RedactionImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show text toolbar].
        /// </summary>
        [DataMember(Name = "DrawText", Order = 17, IsRequired = false)]
        public bool DrawText
        {
            get
            {
                // Defaults to true; the tool's edit permission is AllowEditDrawText.
                return drawText;
            }
            set
            {
                drawText = value;
                OnPropertyChanged("DrawText");
            }
        }

        

        /// <summary>
        /// Gets or sets the image settings for "text" annotation tool
        /// </summary>
        [DataMember(Name = "TextImage", Order = 18, IsRequired = false)]
        public ImageSettings TextImage
        {
            // Created by Initialize; converted only when non-null.
            get { return textImage; }
            set
            {
                textImage = value;
                OnPropertyChanged("TextImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show previous page toolbar].
        /// </summary>
        [DataMember(Name = "ShowPreviousPage", Order = 19, IsRequired = false)]
        public bool ShowPreviousPage
        {
            get
            {
                // Defaults to true; mapped directly in both conversions.
                return showPreviousPage;
            }
            set
            {
                showPreviousPage = value;
                OnPropertyChanged("ShowPreviousPage");
            }
        }

        

        /// <summary>
        /// Gets or sets custom image of "previous" button on the viewer
        /// </summary>
        [DataMember(Name = "PreviousImage", Order = 20, IsRequired = false)]
        public ImageSettings PreviousImage
        {
            // Created by Initialize and filled in place by ConvertFromCoreModel.
            get { return previousImage; }
            set
            {
                previousImage = value;
                OnPropertyChanged("PreviousImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show next page toolbar].
        /// </summary>
        [DataMember(Name = "ShowNextPage", Order = 21, IsRequired = false)]
        public bool ShowNextPage
        {
            get
            {
                // Defaults to true.
                return showNextPage;
            }
            set
            {
                showNextPage = value;
                OnPropertyChanged("ShowNextPage");
            }
        }

        

        /// <summary>
        /// Gets or sets custome image for "next page" button on the viewer
        /// </summary>
        [DataMember(Name = "NextImage", Order = 22, IsRequired = false)]
        public ImageSettings NextImage
        {
            // Created by Initialize; must stay non-null for read-back of a core NextImage.
            get { return nextImage; }
            set
            {
                nextImage = value;
                OnPropertyChanged("NextImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show zoom out toolbar].
        /// </summary>
        [DataMember(Name = "ShowZoomOut", Order = 23, IsRequired = false)]
        public bool ShowZoomOut
        {
            get
            {
                // Defaults to true.
                return showZoomOut;
            }
            set
            {
                showZoomOut = value;
                OnPropertyChanged("ShowZoomOut");
            }
        }

       

        /// <summary>
        /// Gets or sets image aasociated with the zoom out button
        /// </summary>
        [DataMember(Name = "ZoomOutImage", Order = 24, IsRequired = false)]
        public ImageSettings ZoomOutImage
        {
            // Created by Initialize and filled in place on read-back.
            get { return zoomOutImage; }
            set
            {
                zoomOutImage = value;
                OnPropertyChanged("ZoomOutImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show zoom in toolbar].
        /// </summary>
        [DataMember(Name = "ShowZoomIn", Order = 25, IsRequired = false)]
        public bool ShowZoomIn
        {
            get
            {
                // Defaults to true.
                return showZoomIn;
            }
            set
            {
                showZoomIn = value;
                OnPropertyChanged("ShowZoomIn");
            }
        }

       

        /// <summary>
        /// Gets or sets image asociated with "Zoom in" button 
        /// </summary>
        [DataMember(Name = "ZoomInImage", Order = 26, IsRequired = false)]
        public ImageSettings ZoomInImage
        {
            // Created by Initialize; converted only when non-null.
            get { return zoomInImage; }
            set
            {
                zoomInImage = value;
                OnPropertyChanged("ZoomInImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show full size toolbar].
        /// </summary>
        [DataMember(Name = "ShowFullSize", Order = 27, IsRequired = false)]
        public bool ShowFullSize
        {
            get
            {
                // Defaults to true.
                return showFullSize;
            }
            set
            {
                showFullSize = value;
                OnPropertyChanged("ShowFullSize");
            }
        }

      

        /// <summary>
        /// Gets or sets image asocaited with "fullsize" button
        /// </summary>
        [DataMember(Name = "FullSizeImage", Order = 28, IsRequired = false)]
        public ImageSettings FullSizeImage
        {
            get
            {
                
                // Returns the stored settings, created by Initialize.
                return fullSizeImage;
          }
            set
            {
                fullSizeImage = value;
                OnPropertyChanged("FullSizeImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show best fit toolbar].
        /// </summary>
        [DataMember(Name = "ShowBestFit", Order = 29, IsRequired = false)]
        public bool ShowBestFit
        {
            get
            {
                return showBestFit;
            }
            set
            {
                // Defaults to true.
                showBestFit = value;
                OnPropertyChanged("ShowBestFit");
            }
        }

      

        /// <summary>
        /// Gets or sets the custom image for "BestFit" button
        /// </summary>
        [DataMember(Name = "BestFitImage", Order = 30, IsRequired = false)]
        public ImageSettings BestFitImage
        {
            // Created by Initialize and filled in place by ConvertFromCoreModel.
            get { return bestFitImage; }
            set
            {
                bestFitImage = value;
                OnPropertyChanged("BestFitImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show fit to width toolbar].
        /// </summary>
        [DataMember(Name = "ShowFitToWidth", Order = 31, IsRequired = false)]
        public bool ShowFitToWidth
        {
            get
            {
                // Defaults to true.
                return showFitToWidth;
            }
            set
            {
                showFitToWidth = value;
                OnPropertyChanged("ShowFitToWidth");
            }
        }

       
        /// <summary>
        /// Gets or sets image asociated with "fit to width" button
        /// </summary>
        [DataMember(Name = "FitToWidthImage", Order = 32, IsRequired = false)]
        public ImageSettings FitToWidthImage
        {
            // Created by Initialize; converted only when non-null.
            get { return fitToWidthImage; }
            set
            {
                fitToWidthImage = value;
                OnPropertyChanged("FitToWidthImage");
            }
        }

        /// <summary>
        /// Gets or sets the "Upload file" image.
        /// </summary>
        [DataMember(Name = "FileUploadImage", Order = 33, IsRequired = false)]
        public ImageSettings FileUploadImage
        {
            // Image for the button controlled by ShowFileUpload; created by Initialize.
            get { return fileUploadImage; }
            set
            {
                fileUploadImage = value;
                OnPropertyChanged("FileUploadImage");
            }
        }

        /// <summary>
        /// Gets or sets the "Scan new" image.
        /// </summary>
        [DataMember(Name = "ScanImage", Order = 34, IsRequired = false)]
        public ImageSettings ScanImage
        {
            // Image for the button controlled by ShowScan; created by Initialize and filled in
            // place on read-back.
            get { return scanImage; }
            set
            {
                scanImage = value;
                OnPropertyChanged("ScanImage");
            }
        }


        /// <summary>
        /// Gets or sets the folder type identity.
        /// </summary>
        /// <value>The folder type identity.</value>
        [DataMember(Name = "FolderType", Order = 35, IsRequired = false)]
        public FolderTypeIdentity FolderType
        {
            get
            {
                // Created empty by Initialize; ConvertFromCoreModel fills this instance rather
                // than assigning a new one.
                return folderType;
            }
            set
            {
                folderType = value;
                OnPropertyChanged("FolderType");
            }
        }

        /// <summary>
        /// Gets or sets the document type idnentity
        /// </summary>
        /// <value>The document type.</value>
        [DataMember(Name = "DocumentType", Order = 36, IsRequired = false)]
        public DocumentTypeIdentity DocumentType
        {
            get
            {
                // Created empty by Initialize and filled in place by ConvertFromCoreModel.
                return documentType;
            }
            set
            {
                documentType = value;
                OnPropertyChanged("DocumentType");
            }
        }

        /// <summary>
        /// Gets or sets the folder ID from which to load the pages to render. Has priority over <see cref="DocumentId"/>
        /// </summary>
        [DataMember(Name = "FolderId", Order = 37, IsRequired = false)]
        public MappedItem FolderId
        {
            get
            {
                // Neither conversion here applies any priority between FolderId and DocumentId;
                // both are copied whenever they are non-null.
                return folderId;
            }
            set
            {
                folderId = value;
                OnPropertyChanged("FolderId");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show import existing document toolbar].
        /// </summary>
        /// <value><c>true</c> if [show import existing document toolbar]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowImportToExisting", Order = 38, IsRequired = false)]
        public bool ShowImportToExisting
        {
            // Defaults to true.
            get { return showImportToExisting; }
            set
            {
                showImportToExisting = value;
                OnPropertyChanged("ShowImportToExisting");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show save toolbar].
        /// </summary>
        /// <value><c>true</c> if [show save toolbar]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowSave", Order = 39, IsRequired = false)]
        public bool ShowSave
        {
            // Defaults to true.
            get { return showSave; }
            set
            {
                showSave = value;
                OnPropertyChanged("ShowSave");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show select scanner toolbar].
        /// </summary>
        /// <value><c>true</c> if [show select scanner toolbar]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowSelectScanner", Order = 40, IsRequired = false)]
        public bool ShowSelectScanner
        {
            // Defaults to true.
            get { return showSelectScanner; }
            set
            {
                showSelectScanner = value;
                OnPropertyChanged("ShowSelectScanner");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show scan new toolbar].
        /// </summary>
        /// <value><c>true</c> if [show scan new toolbar]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowStartScan", Order = 41, IsRequired = false)]
        public bool ShowStartScan
        {
            // Defaults to true; shares Order 41 with ShowScanToExisting.
            get { return showStartScan; }
            set
            {
                showStartScan = value;
                OnPropertyChanged("ShowStartScan");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show scan existing toolbar].
        /// </summary>
        /// <value><c>true</c> if [show scan existing toolbar]; otherwise, <c>false</c>.</value>

        [DataMember(Name = "ShowScanToExisting", Order = 41, IsRequired = false)]
        public bool ShowScanToExisting
        {
            // Shares Order 41 with ShowStartScan; DataContractSerializer orders members with equal
            // Order by name, so "ShowScanToExisting" is written before "ShowStartScan" because 'c'
            // sorts before 't' at the sixth character.
            get { return showScanToExisting; }
            set
            {
                showScanToExisting = value;
                OnPropertyChanged("ShowScanToExisting");
            }
        }

        /// <summary>
        /// Gets or sets image associated with import existing document
        /// </summary>
        /// <value>Image</value>
        [DataMember(Name = "ImportExistingImage", Order = 42, IsRequired = false)]
        public ImageSettings ImportExistingImage
        {
            // Created by Initialize; filled in place on read-back.
            get { return importExistingImage; }
            set
            {
                importExistingImage = value;
                OnPropertyChanged("ImportExistingImage");
            }
        }

        /// <summary>
        /// Gets or sets image associated with "save"
        /// </summary>
        /// <value>Image</value>
        [DataMember(Name = "SaveImage", Order = 43, IsRequired = false)]
        public ImageSettings SaveImage
        {
            // Created by Initialize; filled in place on read-back.
            get { return saveImage; }
            set
            {
                saveImage = value;
                OnPropertyChanged("SaveImage");
            }
        }

        /// <summary>
        /// Gets or sets image associated with "Select scanner "
        /// </summary>
        /// <value>Image</value>
        [DataMember(Name = "SelectScannerImage", Order = 44, IsRequired = false)]
        public ImageSettings SelectScannerImage
        {
            // Created by Initialize; filled in place on read-back.
            get { return selectScannerImage; }
            set
            {
                selectScannerImage = value;
                OnPropertyChanged("SelectScannerImage");
            }
        }

        /// <summary>
        /// Gets or sets image associated with "Start scan"
        /// </summary>
        /// <value>Image.</value>
        [DataMember(Name = "StartScanImage", Order = 45, IsRequired = false)]
        public ImageSettings StartScanImage
        {
            // Created by Initialize; filled in place on read-back.
            get { return startScanImage; }
            set
            {
                startScanImage = value;
                OnPropertyChanged("StartScanImage");
            }
        }

        /// <summary>
        /// Gets or sets image associated with "Scan existing"
        /// </summary>
        /// <value>Image.</value>
        [DataMember(Name = "ScanExistingImage", Order = 46, IsRequired = false)]
        public ImageSettings ScanExistingImage
        {
            // Created by Initialize; filled in place on read-back.
            get { return scanExistingImage; }
            set
            {
                scanExistingImage = value;
                OnPropertyChanged("ScanExistingImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [AllowEditDrawHighlight].
        /// </summary>
        /// <value><c>true</c> if [AllowEditDrawHighlight]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AllowEditDrawHighlight", Order = 47, IsRequired = false)]
        public bool AllowEditDrawHighlight
        {
            get
            {
                // Defaults to true in Initialize.
                return allowEditDrawHighlight;
            }
            set
            {
                allowEditDrawHighlight = value;
                OnPropertyChanged("AllowEditDrawHighlight");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [AllowEditDrawFreehand].
        /// </summary>
        /// <value><c>true</c> if [AllowEditDrawFreehand]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AllowEditDrawFreehand", Order = 48, IsRequired = false)]
        public bool AllowEditDrawFreehand
        {
            get
            {
                // Defaults to true.
                return allowEditDrawFreehand;
            }
            set
            {
                allowEditDrawFreehand = value;
                OnPropertyChanged("AllowEditDrawFreehand");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [AllowEditDrawRedaction].
        /// </summary>
        /// <value><c>true</c> if [AllowEditDrawRedaction]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AllowEditDrawRedaction", Order = 49, IsRequired = false)]
        public bool AllowEditDrawRedaction
        {
            get
            {
                // Defaults to true.
                return allowEditDrawRedaction;
            }
            set
            {
                allowEditDrawRedaction = value;
                OnPropertyChanged("AllowEditDrawRedaction");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [AllowEditDrawText].
        /// </summary>
        /// <value><c>true</c> if [AllowEditDrawText]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AllowEditDrawText", Order = 50, IsRequired = false)]
        public bool AllowEditDrawText
        {
            get
            {
                // Defaults to true.
                return allowEditDrawText;
            }
            set
            {
                allowEditDrawText = value;
                OnPropertyChanged("AllowEditDrawText");
            }
       }

        /// <summary>
        /// Gets or sets a value indicating whether [AllowEditDrawLine].
        /// </summary>
        /// <value><c>true</c> if [AllowEditDrawLine]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AllowEditDrawLine", Order = 51, IsRequired = false)]
        public bool AllowEditDrawLine
        {
            get
            {
                // Defaults to true; its Order is 51 even though the field is declared second among
                // the edit permissions.
                return allowEditDrawLine;
            }
            set
            {
                allowEditDrawLine = value;
                OnPropertyChanged("AllowEditDrawLine");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show delete toolbar].
        /// </summary>
        /// <value><c>true</c> if [show delete toolbar]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowDelete", Order = 52, IsRequired = false)]
        public bool ShowDelete
        {
            // Defaults to true.
            get { return showDelete; }
            set
            {
                showDelete = value;
                OnPropertyChanged("ShowDelete");
            }
        }

        /// <summary>
        /// Gets or sets image associated with "Delete Page"
        /// </summary>
        /// <value>Image.</value>
        [DataMember(Name = "DeletePageImage", Order = 53, IsRequired = false)]
        public ImageSettings DeletePageImage
        {
            // Created by Initialize and filled in place on read-back.
            get { return deletePageImage; }
            set
            {
                deletePageImage = value;
                OnPropertyChanged("DeletePageImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show page up toolbar].
        /// </summary>
        /// <value><c>true</c> if [show page up toolbar]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowPageUp", Order = 54, IsRequired = false)]
        public bool ShowPageUp
        {
            // Defaults to true; shares Order 54 with ShowPageDown.
            get { return showPageUp; }
            set
            {
                showPageUp = value;
                OnPropertyChanged("ShowPageUp");
            }
        }

        /// <summary>
        /// Gets or sets image associated with "Add Page"
        /// </summary>
        /// <value>Image.</value>
        [DataMember(Name = "PageUpImage", Order = 55, IsRequired = false)]
        public ImageSettings PageUpImage
        {
            // Image for the page-up button; created by Initialize; shares Order 55 with
            // PageDownImage.
            get { return pageUpImage; }
            set
            {
                pageUpImage = value;
                OnPropertyChanged("PageUpImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show page down toolbar].
        /// </summary>
        /// <value><c>true</c> if [show page down toolbar]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ShowPageDown", Order = 54, IsRequired = false)]
        public bool ShowPageDown
        {
            // Shares Order 54 with ShowPageUp; with equal Order, members are written by name, so
            // "ShowPageDown" comes before "ShowPageUp".
            get { return showPageDown; }
            set
            {
                showPageDown = value;
                OnPropertyChanged("ShowPageDown");
            }
        }

        /// <summary>
        /// Gets or sets image associated with "Add Page"
        /// </summary>
        /// <value>Image.</value>
        [DataMember(Name = "PageDownImage", Order = 55, IsRequired = false)]
        public ImageSettings PageDownImage
        {
            // Shares Order 55 with PageUpImage and is written first by the same name ordering
            // ("PageDown" before "PageUp").
            get { return pageDownImage; }
            set
            {
                pageDownImage = value;
                OnPropertyChanged("PageDownImage");
            }
        }

        /// <summary>
        /// Gets or sets the document type id
        /// </summary>
        [DataMember(Name = "DocumentTypeId", Order = 56, IsRequired = false)]
        public MappedItem DocumentTypeId
        {
            // Created empty by Initialize; filled in place on read-back.
            get { return documentTypeId; }
            set
            {
                documentTypeId = value;
                OnPropertyChanged("DocumentTypeId");
            }
        }

        /// <summary>
        /// Gets or sets the display image format. Currently only JPEG and TIFF
        /// are supported. If the image format is set to JPEG and the associated
        /// image contains a jbig2 encoded image, that will be converted to JPEG 
        /// on the fly.
        /// </summary>
        [DataMember(Name = "DisplayImageFormat", Order = 57, IsRequired = false)]
        public short DisplayImageFormat
        {
            // The short is not range-checked; any value passes through the enum casts in both
            // conversions unchanged, including one that matches no named member.
            get { return this.displayImageFormat; }
            set {
                this.displayImageFormat = value;
                OnPropertyChanged("DisplayImageFormat");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show help toolbar].
        /// </summary>
        [DataMember(Name = "ShowHelp", Order = 58, IsRequired = false)]
        public bool ShowHelp
        {
            // Defaults to true.
            get { return showHelp; }
            set
            {
                showHelp = value;
                OnPropertyChanged("ShowHelp");
            }
        }

        /// <summary>
        /// Gets or sets image associated with "Help"
        /// </summary>
        /// <value>Image</value>
        [DataMember(Name = "HelpImage", Order = 59, IsRequired = false)]
        public ImageSettings HelpImage
        {
            // Created by Initialize; filled in place on read-back.
            get { return helpImage; }
            set
            {
                helpImage = value;
                OnPropertyChanged("HelpImage");
            }
        }
        /// <summary>
        /// PageCounter property to update page counter field for Scanning PageCounter needs to be set as Numerical and input for field
        /// </summary>
        [DataMember(Name = "PageCounter", Order = 60, IsRequired = false)]
        public MappedItem PageCounter
        {
            // Created empty by Initialize and filled in place by ConvertFromCoreModel.
            get { return pageCounter; }
            set
            {
                pageCounter = value;
                OnPropertyChanged("PageCounter");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [page counter toolbar].
        /// </summary>
        [DataMember(Name = "ShowPageCounter", Order = 61, IsRequired = false)]
        public bool ShowPageCounter
        {
            // Defaults to true.
            get { return showPageCounter; }
            set
            {
                showPageCounter = value;
                OnPropertyChanged("ShowPageCounter");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether EDoc rendering is enabled or not
        /// </summary>
        [DataMember(Name = "EDocRenderingEnabled", Order = 62, IsRequired = false)]
        public bool EDocRenderingEnabled
        {
            // Not set by Initialize, so false by default; shares Order 62 with the member named
            // AllowUndock.
            get { return eDocRenderingEnabled; }
            set
            {
                eDocRenderingEnabled = value;
                OnPropertyChanged("EDocRenderingEnabled");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the [undock] is shown or not.
        /// </summary>
        [DataMember(Name = "AllowUndock", Order = 62, IsRequired = false)]
        public bool ShowUndock
        {
            // The wire name is "AllowUndock", not the property name, so contract consumers must
            // use that name; with the shared Order 62 it is written before "EDocRenderingEnabled".
            get { return showUndock; }
            set
            {
                showUndock = value;
                OnPropertyChanged("ShowUndock");
            }
        }

   
        /// <summary>
        /// Gets or sets image settings for the Undock toolbar button
        /// </summary>
        [DataMember(Name = "UndockImage", Order = 63, IsRequired = false)]
        public ImageSettings UndockImage
        {
            // Null by default; when it is null, ConvertToCoreModel leaves the core UndockImage as
            // the core object's own value.
            get { return undockImage; }
            set
            {
                undockImage = value;
                OnPropertyChanged("UndockImage");
            }
        }
        /// <summary>
        /// Gets or sets image settings for the Permanent Redaction toolbar button
        /// </summary>
        [DataMember(Name = "PermanentRedactionImage", Order = 64, IsRequired = false)]
        public ImageSettings PermanentRedactionImage
        {
            // Backed by permanentRedactImage; created by Initialize and filled in place on
            // read-back.
            get { return permanentRedactImage; }
            set
            {
                permanentRedactImage = value;
                OnPropertyChanged("PermanentRedactionImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the [permanent redaction capability] is shown or not.
        /// </summary>
        [DataMember(Name = "ShowPermanentRedaction", Order = 65, IsRequired = false)]
        public bool ShowPermanentRedaction
        {
            // Defaults to false.
            get { return showPermanentRedaction; }
            set
            {
                showPermanentRedaction = value;
                OnPropertyChanged("ShowPermanentRedaction");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show draw mask toolbar].
        /// </summary>
        [DataMember(Name = "DrawMask", Order = 66, IsRequired = false)]
        public bool DrawMask
        {
            get
            {
                // Defaults to false, unlike the other draw flags.
                return drawMask;
            }
            set
            {
                drawMask = value;
                OnPropertyChanged("DrawMask");
            }
        }
       
        /// <summary>
        /// Gets or sets image left setting for the Draw Mask toolbar button
        /// </summary>
        [DataMember(Name = "DrawMaskImage", Order = 67, IsRequired = false)]
        public ImageSettings DrawMaskImage
        {
            // Created by Initialize; filled in place on read-back.
            get { return drawMaskImage; }
            set
            {
                drawMaskImage = value;
                OnPropertyChanged("DrawMaskImage");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [AllowEditDrawMask].
        /// </summary>
        /// <value><c>true</c> if [AllowEditDrawMask]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AllowEditDrawMask", Order = 68, IsRequired = false)]
        public bool AllowEditDrawMask
        {
            get
            {
                // Defaults to true even though DrawMask defaults to false.
                return allowEditDrawMask;
            }
            set
            {
                allowEditDrawMask = value;
                OnPropertyChanged("AllowEditDrawMask");
            }
        }

        /// <summary>
        /// These auto-properties have no backing field and do not call OnPropertyChanged, so
        /// setting them raises no change notification; ShowAddStickyNote defaults to false.
        /// </summary>
        [DataMember(Name = "ShowAddStickyNote", Order = 69, IsRequired = false)]
        public bool ShowAddStickyNote { get; set; }

        /// <summary>
        /// Created by Initialize and filled in place by ConvertFromCoreModel.
        /// </summary>
        [DataMember(Name = "AddStickyNoteImage", Order = 70, IsRequired = false)]
        public ImageSettings AddStickyNoteImage { get; set; }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        [DataMember(Name = "AllowEditStickyNote", Order = 71, IsRequired = false)]
        public bool AllowEditStickyNote { get; set; }

        /// <summary>
        /// Defaults to true; shares Order 72 with DownloadImage.
        /// </summary>
        [DataMember(Name = "ShowDownload", Order = 72, IsRequired = false)]
        public bool ShowDownload { get; set; }

        /// <summary>
        /// Created by Initialize, but ConvertFromCoreModel swaps in a new instance whenever the
        /// core object carries a download image; with the shared Order it is written before
        /// "ShowDownload".
        /// </summary>
        [DataMember(Name = "DownloadImage", Order = 72, IsRequired = false)]
        public ImageSettings DownloadImage { get; set; }

        /// <summary>
        /// Image for the button controlled by ShowPrint; created by Initialize and replaced with a
        /// new instance on read-back.
        /// </summary>
        [DataMember(Name = "PrintImage", Order = 73, IsRequired = false)]
        public ImageSettings PrintImage { get; set; }

        /// <summary>
        /// Not set by Initialize, so the clear-highlight-zone button is hidden (false) by default.
        /// </summary>
        [DataMember(Name = "ShowClearHighlightZone", Order = 74, IsRequired = false)]
        public bool ShowClearHighlightZone { get; set; }

        /// <summary>
        /// Created by Initialize; replaced with a new instance on read-back when the core object
        /// carries one.
        /// </summary>
        [DataMember(Name = "ClearHighlightZoneImage", Order = 75, IsRequired = false)]
        public ImageSettings ClearHighlightZoneImage { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Core model</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // Builds the core viewer object around the converted form identity before any viewer
            // settings are copied.
            DalsaTix.Core.Model.Forms.Controls.DocumentViewerControl  result = new  DalsaTix.Core.Model.Forms.Controls.DocumentViewerControl(FormIdentity.ConvertToCoreModel());

            // The base overload copies the members shared by all form controls; because it returns
            // the base core type, the result is cast back, which needs that overload to return a
            // core DocumentViewerControl.
            result = (DalsaTix.Core.Model.Forms.Controls.DocumentViewerControl)ConvertToCoreModel(result);

            // Value-typed flags and the text are copied straight across; a null Text stays null on
            // the core side.
            result.Text = Text;
            
            result.ShowAnnotations = ShowAnnotations;            
            result.ShowScan = ShowScan;
            result.ShowFileUpload = ShowFileUpload;

            // Annotation tool flags and navigation, zoom and scanning toolbar flags are copied one
            // to one.
            result.DrawHighlight = DrawHighlight;            
            result.DrawLine = DrawLine;
            result.DrawFreehand = DrawFreehand;
            result.DrawRedaction = DrawRedaction;
            result.DrawText = DrawText;
            result.ShowPreviousPage = ShowPreviousPage;
            result.ShowNextPage = ShowNextPage;
            result.ShowZoomOut = ShowZoomOut;
            result.ShowZoomIn = ShowZoomIn;
            result.ShowFullSize = ShowFullSize;
            result.ShowBestFit = ShowBestFit;
            result.ShowFitToWidth = ShowFitToWidth;
            result.ShowImportToExisting = ShowImportToExisting;
            result.ShowSave = ShowSave;
            result.ShowDelete = ShowDelete;
            result.ShowSelectScanner = ShowSelectScanner;
            result.ShowStartScan = ShowStartScan;
            result.ShowScanToExisting = ShowScanToExisting;

            // Edit permissions are copied independently of the draw flags, so a tool can be hidden
            // yet editable, or the reverse.
            result.AllowEditDrawHighlight = AllowEditDrawHighlight;
            result.AllowEditDrawLine = AllowEditDrawLine;
            result.AllowEditDrawFreehand = AllowEditDrawFreehand;
            result.AllowEditDrawRedaction = AllowEditDrawRedaction;
            result.AllowEditDrawText = AllowEditDrawText;
            result.ShowPageUp = ShowPageUp;
            result.ShowPageDown = ShowPageDown;
            result.ShowPageCounter = ShowPageCounter;

            // The stored short is reinterpreted as the core DisplayImageFormat enum with no range
            // check.
            result.DisplayImageFormat = (DisplayImageFormat)this.DisplayImageFormat;
            result.ShowUndock = ShowUndock;
            

            // Each nested member is converted only when non-null; when it is null, the core
            // property keeps whatever its own constructor gave it rather than being cleared.
            if (DocumentId != null)
                result.DocumentId = DocumentId.ConvertToCoreModel();
            
            // The core property name is spelled ScanVrsProfileIdenity.
            if (ScanVrsProfileIdentity != null)
                result.ScanVrsProfileIdenity = ScanVrsProfileIdentity.ConvertToCoreModel();

            if (SessionId != null)
                result.SessionId = SessionId.ConvertToCoreModel();

            
            
            // Image settings follow the same rule: each non-null image is converted to a core
            // ImageSettings, and a null image leaves the core default in place.
            if (HighlightImage != null)
                result.HighlightImage = HighlightImage.ConvertToCoreModel();

            
            if(LineImage != null)
                result.LineImage = LineImage.ConvertToCoreModel();


            if (FreehandImage != null)
                result.FreehandImage = FreehandImage.ConvertToCoreModel();

            if(RedactionImage != null)
            result.RedactionImage = RedactionImage.ConvertToCoreModel();
            

            if (TextImage != null)
                result.TextImage = TextImage.ConvertToCoreModel();

            
            if (PreviousImage != null)
                result.PreviousImage = PreviousImage.ConvertToCoreModel();

            
            if (NextImage != null)
                result.NextImage = NextImage.ConvertToCoreModel();

            
            if (ZoomOutImage != null)
                result.ZoomOutImage = ZoomOutImage.ConvertToCoreModel();

            
            if (ZoomInImage != null)
                result.ZoomInImage = ZoomInImage.ConvertToCoreModel();

           
            if (FullSizeImage != null)
                result.FullSizeImage = FullSizeImage.ConvertToCoreModel();

            
            if (BestFitImage != null)
                result.BestFitImage = BestFitImage.ConvertToCoreModel();

            
            if (FitToWidthImage != null)
                result.FitToWidthImage = FitToWidthImage.ConvertToCoreModel();


            if (FileUploadImage != null)
                result.FileUploadImage = FileUploadImage.ConvertToCoreModel();

            if (ScanImage != null)
                result.ScanImage = ScanImage.ConvertToCoreModel();

         
            // Folder and document type identities, the document type id, the folder id and the
            // page counter are converted under the same null guard.
            if (FolderType != null)
                result.FolderType = FolderType.ConvertToCoreModel();

            if (DocumentType != null)
                result.DocumentType = DocumentType.ConvertToCoreModel();

            if (DocumentTypeId != null)
              result.DocumentTypeId = DocumentTypeId.ConvertToCoreModel();

            if (FolderId != null)
                result.FolderId = FolderId.ConvertToCoreModel();

            if (PageCounter != null)
              result.PageCounter = PageCounter.ConvertToCoreModel();



            // Scanning and page-management button images, each converted only when present.
            if (ImportExistingImage != null)
                result.ImportExistingImage = ImportExistingImage.ConvertToCoreModel();

            if (SaveImage != null)
                result.SaveImage = SaveImage.ConvertToCoreModel();

            if (DeletePageImage != null)
                result.DeletePageImage = DeletePageImage.ConvertToCoreModel();

            if (SelectScannerImage != null)
                result.SelectScannerImage = SelectScannerImage.ConvertToCoreModel();


            if (StartScanImage != null)
                result.StartScanImage = StartScanImage.ConvertToCoreModel();

            if (ScanExistingImage != null)
                result.ScanExistingImage = ScanExistingImage.ConvertToCoreModel();

            if (PageUpImage != null)
                result.PageUpImage = PageUpImage.ConvertToCoreModel();

            if (PageDownImage != null)
                result.PageDownImage = PageDownImage.ConvertToCoreModel();

            // ShowHelp is copied here, between the image conversions, and is converted whether or
            // not HelpImage exists.
            result.ShowHelp = ShowHelp;

            if (HelpImage != null)
                result.HelpImage = HelpImage.ConvertToCoreModel();

            result.EDocRenderingEnabled = EDocRenderingEnabled;

            // UndockImage is null unless something assigned it, so this block usually does not run
            // for a freshly constructed control.
            if (UndockImage != null)
            {
                result.UndockImage = new DalsaTix.Core.Model.Forms.Controls.ImageSettings();
                result.UndockImage = UndockImage.ConvertToCoreModel();
            }
            // Permanent redaction, mask drawing and their images are mapped with the same value
            // copy and null guard.
            result.ShowPermanentRedaction = ShowPermanentRedaction;

            if (PermanentRedactionImage != null)
                result.PermanentRedactionImage = PermanentRedactionImage.ConvertToCoreModel();
            result.AllowEditDrawMask = AllowEditDrawMask;

            result.DrawMask = DrawMask;

            if (DrawMaskImage != null)
                result.DrawMaskImage = DrawMaskImage.ConvertToCoreModel();

            // The auto-properties for sticky notes, download, print and clear-highlight-zone are
            // mapped last, each flag unconditionally and each image only when non-null.
            result.ShowAddStickyNote = ShowAddStickyNote;
            result.AllowEditStickyNote = AllowEditStickyNote;
            if (AddStickyNoteImage != null)
                result.AddStickyNoteImage = AddStickyNoteImage.ConvertToCoreModel();

            result.ShowDownload = ShowDownload;
            if (DownloadImage != null)
                result.DownloadImage = DownloadImage.ConvertToCoreModel();

            result.ShowPrint = ShowPrint;
            if (PrintImage != null)
                result.PrintImage = PrintImage.ConvertToCoreModel();

            result.ShowClearHighlightZone = ShowClearHighlightZone;
            if (ClearHighlightZoneImage != null)
                result.ClearHighlightZoneImage = ClearHighlightZoneImage.ConvertToCoreModel();
            
            // The returned object is the cast result of the base overload, typed as the base core
            // FormControl.
            return result;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // The argument is checked through ArgumentValidator before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Callers must pass a core DocumentViewerControl: the as cast yields null for any
            // other FormControl subtype, and the later reads of obj then fail.
            DalsaTix.Core.Model.Forms.Controls.DocumentViewerControl obj = coreModelObject as DalsaTix.Core.Model.Forms.Controls.DocumentViewerControl;

            // The base members are read back first, then the viewer-specific ones.
            base.ConvertFromCoreModel(coreModelObject);

            // Values are assigned through the property setters, so each field-backed property
            // raises OnPropertyChanged here even when its value does not change.
            Text = obj.Text;
           
            ShowAnnotations = obj.ShowAnnotations;
            ShowScan = obj.ShowScan;
            ShowFileUpload = obj.ShowFileUpload;
            DrawHighlight = obj.DrawHighlight;

            DrawLine = obj.DrawLine;
            DrawFreehand = obj.DrawFreehand;
            DrawRedaction = obj.DrawRedaction;
            DrawText = obj.DrawText;

            ShowPreviousPage = obj.ShowPreviousPage;
            ShowNextPage = obj.ShowNextPage;
            ShowZoomOut = obj.ShowZoomOut;
            ShowZoomIn = obj.ShowZoomIn;
            ShowFullSize = obj.ShowFullSize;
            ShowBestFit = obj.ShowBestFit;
            ShowFitToWidth = obj.ShowFitToWidth;

            ShowImportToExisting = obj.ShowImportToExisting;
            ShowSave = obj.ShowSave;
            ShowDelete = obj.ShowDelete;
            ShowSelectScanner = obj.ShowSelectScanner;
            ShowStartScan = obj.ShowStartScan;
            ShowScanToExisting = obj.ShowScanToExisting;

            AllowEditDrawHighlight = obj.AllowEditDrawHighlight;
            AllowEditDrawLine = obj.AllowEditDrawLine;
            AllowEditDrawFreehand = obj.AllowEditDrawFreehand;
            AllowEditDrawRedaction = obj.AllowEditDrawRedaction;
            AllowEditDrawText = obj.AllowEditDrawText;

            ShowPageDown = obj.ShowPageDown;
            ShowPageUp = obj.ShowPageUp;
            ShowPageCounter = obj.ShowPageCounter;
            // The core enum is narrowed back to the short stored in the contract.
            DisplayImageFormat = (short) obj.DisplayImageFormat;

            ShowUndock = obj.ShowUndock;

            // Nested members are filled in place with ConvertFromCoreModel on the existing
            // instance, so each must be non-null; constructors guarantee this through Initialize,
            // while a null core value leaves the local instance as it was.
            if (obj.DocumentId != null)
                 DocumentId.ConvertFromCoreModel(obj.DocumentId);

            // Reads the core ScanVrsProfileIdenity into the existing ScanVrsProfileIdentity.
            if (obj.ScanVrsProfileIdenity != null)
                 ScanVrsProfileIdentity.ConvertFromCoreModel(obj.ScanVrsProfileIdenity);

            if (obj.SessionId != null)
                 SessionId.ConvertFromCoreModel(obj.SessionId);
            
            
            // Images are filled in place the same way, each relying on the instance Initialize
            // created.
            if (obj.HighlightImage != null)
             HighlightImage.ConvertFromCoreModel(obj.HighlightImage);

             if(obj.LineImage != null)
              LineImage.ConvertFromCoreModel(obj.LineImage);


            if (obj.FreehandImage != null)
              FreehandImage.ConvertFromCoreModel(obj.FreehandImage);

            if (obj.RedactionImage != null)
             RedactionImage.ConvertFromCoreModel(obj.RedactionImage);
            

            if (obj.TextImage != null)
             TextImage.ConvertFromCoreModel(obj.TextImage);

            
            if (obj.PreviousImage != null)
             PreviousImage.ConvertFromCoreModel(obj.PreviousImage);

            
            if (obj.NextImage != null)
                 NextImage.ConvertFromCoreModel(obj.NextImage);

            
            if (obj.ZoomOutImage != null)
                 ZoomOutImage.ConvertFromCoreModel(obj.ZoomOutImage);

            
            if (obj.ZoomInImage != null)
                ZoomInImage.ConvertFromCoreModel(obj.ZoomInImage);

            
            if (obj.FullSizeImage != null)
                FullSizeImage.ConvertFromCoreModel(obj.FullSizeImage);

            
            if (obj.BestFitImage != null)
                BestFitImage.ConvertFromCoreModel(obj.BestFitImage);

            
            if (obj.FitToWidthImage != null)
                 FitToWidthImage.ConvertFromCoreModel(obj.FitToWidthImage);


            if (obj.FileUploadImage != null)
                 FileUploadImage.ConvertFromCoreModel(obj.FileUploadImage);

            if (obj.ScanImage != null)
                 ScanImage.ConvertFromCoreModel(obj.ScanImage);

           
            // Identities and mapped items are updated in place; a null core value keeps the
            // current local one rather than clearing it.
            if (obj.FolderType != null)
                FolderType.ConvertFromCoreModel(obj.FolderType);


            if (obj.DocumentType != null)
                DocumentType.ConvertFromCoreModel(obj.DocumentType);

            if (obj.DocumentTypeId != null)
             DocumentTypeId.ConvertFromCoreModel(obj.DocumentTypeId);

            if (obj.FolderId != null)
             FolderId.ConvertFromCoreModel(obj.FolderId);

            if (obj.PageCounter != null)
             PageCounter.ConvertFromCoreModel(obj.PageCounter);


            if (obj.ImportExistingImage != null)
                 ImportExistingImage.ConvertFromCoreModel(obj.ImportExistingImage);

            if (obj.SaveImage != null)
                 SaveImage.ConvertFromCoreModel(obj.SaveImage);

            if (obj.DeletePageImage != null)
                DeletePageImage.ConvertFromCoreModel(obj.DeletePageImage);

            if (obj.SelectScannerImage != null)
                SelectScannerImage.ConvertFromCoreModel(obj.SelectScannerImage);

       
            if (obj.StartScanImage != null)
                 StartScanImage.ConvertFromCoreModel(obj.StartScanImage);

            if (obj.ScanExistingImage != null)
                 ScanExistingImage.ConvertFromCoreModel(obj.ScanExistingImage);

            if (obj.PageUpImage != null)
                PageUpImage.ConvertFromCoreModel(obj.PageUpImage);

            if (obj.PageDownImage != null)
             PageDownImage.ConvertFromCoreModel(obj.PageDownImage);

            // ShowHelp is read back unconditionally, before the help image.
            ShowHelp = obj.ShowHelp;

            if (obj.HelpImage != null)
                HelpImage.ConvertFromCoreModel(obj.HelpImage);

            EDocRenderingEnabled = obj.EDocRenderingEnabled;

            // Initialize leaves UndockImage null, so a new ImageSettings must be created before
            // filling it; replacing it also triggers the setter's notification.
            if (obj.UndockImage != null)
            {
                UndockImage = new ImageSettings();
                UndockImage.ConvertFromCoreModel(obj.UndockImage);
            }

            // Mask settings are read back directly, and the mask image is filled in place.
            DrawMask = obj.DrawMask;
            AllowEditDrawMask = obj.AllowEditDrawMask;
            if (obj.DrawMaskImage != null)
                DrawMaskImage.ConvertFromCoreModel(obj.DrawMaskImage);

            // Permanent redaction flag and its image, which is filled into the instance created by
            // Initialize.
            ShowPermanentRedaction = obj.ShowPermanentRedaction;
            if (obj.PermanentRedactionImage != null)
                PermanentRedactionImage.ConvertFromCoreModel(obj.PermanentRedactionImage);

            // Sticky note settings go through auto-properties, so no notifications are raised; the
            // image is filled in place.
            ShowAddStickyNote = obj.ShowAddStickyNote;
            AllowEditStickyNote = obj.AllowEditStickyNote;
            if (obj.AddStickyNoteImage != null)
                AddStickyNoteImage.ConvertFromCoreModel(obj.AddStickyNoteImage);

            ShowDownload = obj.ShowDownload;
            if(obj.DownloadImage != null)
            {
                // The download, print and clear-highlight-zone images are replaced with new
                // instances rather than filled in place, which discards any previous settings
                // object, including the one from Initialize.
                DownloadImage = new ImageSettings();
                DownloadImage.ConvertFromCoreModel(obj.DownloadImage);
            }

            ShowPrint = obj.ShowPrint;
            if (obj.PrintImage != null)
            {
                PrintImage = new ImageSettings();
                PrintImage.ConvertFromCoreModel(obj.PrintImage);
            }

            ShowClearHighlightZone = obj.ShowClearHighlightZone;
            if (obj.ClearHighlightZoneImage != null)
            {
                ClearHighlightZoneImage = new ImageSettings();
                ClearHighlightZoneImage.ConvertFromCoreModel(obj.ClearHighlightZoneImage);
            }
        }

        /// <summary>
        /// Creates the events.
        /// </summary>
        public override void CreateEvents()
        {
            // The base events are added first, so the seven viewer events follow them in
            // FormControlEvents.
            base.CreateEvents();

            // Each event starts with an empty action collection, and its type is stored as the
            // short code of the FormEventType member.
            FormEvent evt1 = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)FormEventType.OnShowingSession,
            };
            // Events are appended without checking for existing entries, so calling CreateEvents
            // twice adds each of the seven event types again.
            this.FormControlEvents.Add(evt1);

            FormEvent evt2 = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)FormEventType.OnPageDeleted,
            };
            // Adds the page-deleted event.
            this.FormControlEvents.Add(evt2);

            FormEvent evt3 = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)FormEventType.OnPageMoved,
            };
            // Adds the page-moved event.
            this.FormControlEvents.Add(evt3);

            FormEvent evt4 = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)FormEventType.OnError,
            };
            // Adds the error event.
            this.FormControlEvents.Add(evt4);

            FormEvent evt5 = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)FormEventType.OnLoadingStarted,
            };
            // Loading-started and loading-finished events bracket the viewer's load.
            this.FormControlEvents.Add(evt5);

            FormEvent evt6 = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)FormEventType.OnLoadingFinished,
            };
            this.FormControlEvents.Add(evt6);

            FormEvent evt7 = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)FormEventType.OnSessionClosed,
            };
            // Adds the session-closed event, the last of the seven.
            this.FormControlEvents.Add(evt7);
        }

        /// <summary>
        /// Sets the defaults through the property setters, so field-backed properties raise
        /// OnPropertyChanged during construction; DataContractSerializer does not run constructors,
        /// so members missing from a payload keep CLR defaults instead of these values.
        /// </summary>
        private void Initialize()
        {
            // Creates the nested objects that ConvertFromCoreModel fills in place; without them,
            // read-back of a non-null core value would have nothing to write into.
            DocumentId = new MappedItem();
            ScanVrsProfileIdentity = new ScanVrsProfileIdentity();
            SessionId = new MappedItem();

            ScanImage = new ImageSettings();
            FileUploadImage = new ImageSettings();
            PreviousImage = new ImageSettings();
            NextImage = new ImageSettings();
            ZoomInImage = new ImageSettings();
            ZoomOutImage = new ImageSettings();
            FitToWidthImage = new ImageSettings();
            FullSizeImage = new ImageSettings();
            BestFitImage = new ImageSettings();
            HighlightImage = new ImageSettings();
            LineImage = new ImageSettings();
            FreehandImage = new ImageSettings();
            RedactionImage = new ImageSettings();
            TextImage = new ImageSettings();

            // Most toolbar buttons and annotation tools start visible.
            ShowAnnotations = true;
            ShowScan = true;
            ShowFileUpload = true;
            ShowPreviousPage = true;
            ShowNextPage = true;
            ShowZoomIn = true;
            ShowZoomOut = true;
            ShowFullSize = true;
            ShowBestFit = true;
            ShowFitToWidth = true;
            DrawHighlight = true;
            DrawLine = true;
            DrawFreehand = true;
            DrawRedaction = true;
            DrawText = true;
            ShowSave = true;
            ShowScanToExisting = true;
            ShowSelectScanner = true;
            ShowStartScan = true;
            ShowImportToExisting = true;
            ShowDelete = true;
            DeletePageImage = new ImageSettings();
            StartScanImage = new ImageSettings();
            SelectScannerImage = new ImageSettings();
            SaveImage = new ImageSettings();
            ScanExistingImage = new ImageSettings();
            ImportExistingImage = new ImageSettings();

            // Empty type identities and mapped ids, so read-back of the core folder and document
            // information has targets.
            FolderType = new FolderTypeIdentity();
            DocumentType = new DocumentTypeIdentity();

            DocumentTypeId = new MappedItem();
            FolderId = new MappedItem();

            // All five annotation edit permissions start allowed.
            AllowEditDrawFreehand = true;
            AllowEditDrawHighlight = true;
            AllowEditDrawLine = true;
            AllowEditDrawRedaction = true;
            AllowEditDrawText = true;
            ShowPageUp = true;
            ShowPageDown = true;
            PageUpImage = new ImageSettings();
            PageDownImage = new ImageSettings();

            ShowHelp = true;
            ShowPageCounter = true;
            PageCounter = new MappedItem();
            HelpImage = new ImageSettings();

            // Undock starts hidden, and its image is left null rather than created like the
            // others.
            ShowUndock = false;

            UndockImage = null;

            // Permanent redaction and mask drawing start off, while mask editing is allowed.
            ShowPermanentRedaction = false;
            PermanentRedactionImage = new ImageSettings();

            DrawMask = false;
            AllowEditDrawMask = true;
            DrawMaskImage = new ImageSettings();

            // Sticky notes start hidden but editable.
            ShowAddStickyNote = false;
            AllowEditStickyNote = true;
            AddStickyNoteImage = new ImageSettings();

            // Download and print start visible with empty images.
            ShowDownload = true;
            DownloadImage = new ImageSettings();

            ShowPrint = true;
            PrintImage = new ImageSettings();

            // ShowClearHighlightZone is not assigned here, so it remains false while its image is
            // created.
            ClearHighlightZoneImage = new ImageSettings();
        }
    }
}
