using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Document viewer control
    /// </summary>
    [DataContract(Namespace = ServerConstants.TemplateNamespace)]
    public class DocumentViewerControl : FormControl
    {
        #region Constructor(s)

        /// <summary>
        /// Constructor for Document viewer
        /// </summary>
        public DocumentViewerControl()
        {
            // Sets the toolbar defaults. Fields not listed in Initialize keep their CLR defaults:
            // false for the flags, null for the images and mapped items.
            Initialize();
        }

        /// <summary>
        /// Constructor with identity
        /// </summary>
        /// <param name="formIdentity"><see cref="FormIdentity"/></param>
        public DocumentViewerControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.DocumentViewer)
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets text
        /// </summary>
        [DataMember(Name = "Text")]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets ShowAnnotations
        /// </summary>
        [DataMember(Name = "ShowAnnotations")]
        public bool ShowAnnotations { get; set; }

        /// <summary>
        /// Gets or sets show scan
        /// </summary>
        [DataMember(Name = "ShowScan")]
        public bool ShowScan { get; set; }

        /// <summary>
        /// Gets or sets ShowFileUpload
        /// </summary>
        [DataMember(Name = "ShowFileUpload")]
        public bool ShowFileUpload { get; set; }

        /// <summary>
        /// Gets or sets ShowPrint
        /// </summary>
        [DataMember(Name = "ShowPrint")]
        public bool ShowPrint { get; set; }

        /// <summary>
        /// Gets or sets document
        /// </summary>
        [DataMember(Name = "DocumentId")]
        public MappedItem DocumentId { get; set; }

        /// <summary>
        /// Gets or sets Scan Settings
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Idenity", 
            Justification = "Need to be like this")]
        [DataMember(Name = "ScanVrsProfileIdenity")]
        public ScanVrsProfileIdentity ScanVrsProfileIdenity { get; set; }

        /// <summary>
        /// Gets or sets session
        /// </summary>
        [DataMember(Name = "SessionId")]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// Gets or sets DrawHighlight
        /// </summary>
        [DataMember(Name = "DrawHighlight")]
        public bool DrawHighlight { get; set; }

        /// <summary>
        /// Gets or sets HighlightImage
        /// </summary>
        [DataMember(Name = "HighlightImage")]
        public ImageSettings HighlightImage { get; set; }

        /// <summary>
        /// Gets or sets DrawLine
        /// </summary>
        [DataMember(Name = "DrawLine")]
        public bool DrawLine { get; set; }

        /// <summary>
        /// Gets or sets LineImage
        /// </summary>
        [DataMember(Name = "LineImage")]
        public ImageSettings LineImage { get; set; }

        /// <summary>
        /// Gets or sets DrawFreehand
        /// </summary>
        [DataMember(Name = "DrawFreehand")]
        public bool DrawFreehand { get; set; }

        /// <summary>
        /// Gets or sets FreehandImage
        /// </summary>
        [DataMember(Name = "FreehandImage")]
        public ImageSettings FreehandImage { get; set; }

        /// <summary>
        /// Gets or sets DrawRedaction
        /// </summary>
        [DataMember(Name = "DrawRedaction")]
        public bool DrawRedaction { get; set; }

        /// <summary>
        /// Gets or sets RedactionImage
        /// </summary>
        [DataMember(Name = "RedactionImage")]
        public ImageSettings RedactionImage { get; set; }

        /// <summary>
        /// Gets or sets DrawText
        /// </summary>
        [DataMember(Name = "DrawText")]
        public bool DrawText { get; set; }

        /// <summary>
        /// Gets or sets TextImage
        /// </summary>
        [DataMember(Name = "TextImage")]
        public ImageSettings TextImage { get; set; }

        /// <summary>
        /// Gets or sets ShowPreviousPage
        /// </summary>
        [DataMember(Name = "ShowPreviousPage")]
        public bool ShowPreviousPage { get; set; }

        /// <summary>
        /// Gets or sets PreviousImage
        /// </summary>
        [DataMember(Name = "PreviousImage")]
        public ImageSettings PreviousImage { get; set; }

        /// <summary>
        /// Gets or sets ShowNextPage
        /// </summary>
        [DataMember(Name = "ShowNextPage")]
        public bool ShowNextPage { get; set; }

        /// <summary>
        /// Gets or sets NextImage
        /// </summary>
        [DataMember(Name = "NextImage")]
        public ImageSettings NextImage { get; set; }

        /// <summary>
        /// Gets or sets ShowZoomOut
        /// </summary>
        [DataMember(Name = "ShowZoomOut")]
        public bool ShowZoomOut { get; set; }

        /// <summary>
        /// Gets or sets ZoomOutImage
        /// </summary>
        [DataMember(Name = "ZoomOutImage")]
        public ImageSettings ZoomOutImage { get; set; }

        /// <summary>
        /// Gets or sets ShowZoomIn
        /// </summary>
        [DataMember(Name = "ShowZoomIn")]
        public bool ShowZoomIn { get; set; }

        /// <summary>
        /// Gets or sets ZoomInImage
        /// </summary>
        [DataMember(Name = "ZoomInImage")]
        public ImageSettings ZoomInImage { get; set; }

        /// <summary>
        /// Gets or sets ShowFullSize
        /// </summary>
        [DataMember(Name = "ShowFullSize")]
        public bool ShowFullSize { get; set; }

        /// <summary>
        /// Gets or sets FullSizeImage
        /// </summary>
        [DataMember(Name = "FullSizeImage")]
        public ImageSettings FullSizeImage { get; set; }

        /// <summary>
        /// Gets or sets ShowBestFit
        /// </summary>
        [DataMember(Name = "ShowBestFit")]
        public bool ShowBestFit { get; set; }

        /// <summary>
        /// Gets or sets BestFitImage
        /// </summary>
        [DataMember(Name = "BestFitImage")]
        public ImageSettings BestFitImage { get; set; }

        /// <summary>
        /// Gets or sets ShowFitToWidth
        /// </summary>
        [DataMember(Name = "ShowFitToWidth")]
        public bool ShowFitToWidth { get; set; }

        /// <summary>
        /// Gets or sets FitToWidthImage
        /// </summary>
        [DataMember(Name = "FitToWidthImage")]
        public ImageSettings FitToWidthImage { get; set; }

        /// <summary>
        /// Gets or sets FileUploadImage
        /// </summary>
        [DataMember(Name = "FileUploadImage")]
        public ImageSettings FileUploadImage { get; set; }

        /// <summary>
        /// Gets or sets ScanImage
        /// </summary>
        [DataMember(Name = "ScanImage")]
        public ImageSettings ScanImage { get; set; }

        /// <summary>
        /// Gets or sets Folder Type
        /// </summary>
        [DataMember(Name = "FolderType")]
        public FolderTypeIdentity FolderType { get; set; }

        /// <summary>
        /// Gets or sets Document Type
        /// </summary>
        [DataMember(Name = "DocumentType")]
        public DocumentTypeIdentity DocumentType { get; set; }

        /// <summary>
        /// Gets or sets document type id
        /// </summary>
        [DataMember(Name = "DocumentTypeId")]
        public MappedItem DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets folder id
        /// </summary>
        [DataMember(Name = "FolderId")]
        public MappedItem FolderId { get; set; }

        /// <summary>
        /// Gets or sets if the file import button is shown or not
        /// </summary>
        [DataMember(Name = "ShowFileImport")]
        public bool ShowFileImport { get; set; }

        /// <summary>
        /// Gets or the file import image settings
        /// </summary>
        [DataMember(Name = "FileImportImage")]
        public ImageSettings FileImportImage { get; set; }

        /// <summary>
        /// Gets or sets if the import to existing button is shown or not
        /// </summary>
        [DataMember(Name = "ShowImportToExisting")]
        public bool ShowImportToExisting { get; set; }

        /// <summary>
        /// Gets or the import to existing image settings
        /// </summary>
        [DataMember(Name = "ImportExistingImage")]
        public ImageSettings ImportExistingImage { get; set; }

        /// <summary>
        /// Gets or sets if the save icon is shown or not
        /// </summary>
        [DataMember(Name = "ShowSave")]
        public bool ShowSave { get; set; }

        /// <summary>
        /// Gets or the save image settings
        /// </summary>
        [DataMember(Name = "SaveImage")]
        public ImageSettings SaveImage { get; set; }

        /// <summary>
        /// Gets or sets if the select scanner is shown or not
        /// </summary>
        [DataMember(Name = "ShowSelectScanner")]
        public bool ShowSelectScanner { get; set; }

        /// <summary>
        /// Gets or the select scanner image settings
        /// </summary>
        [DataMember(Name = "SelectScannerImage")]
        public ImageSettings SelectScannerImage { get; set; }

        /// <summary>
        /// Gets or sets if the start scan button is shown or not
        /// </summary>
        [DataMember(Name = "ShowStartScan")]
        public bool ShowStartScan { get; set; }

        /// <summary>
        /// Gets or the start scan image settings
        /// </summary>
        [DataMember(Name = "StartScanImage")]
        public ImageSettings StartScanImage { get; set; }

        /// <summary>
        /// Gets or sets if the scan to existing button is shown or not
        /// </summary>
        [DataMember(Name = "ShowScanToExisting")]
        public bool ShowScanToExisting { get; set; }

        /// <summary>
        /// Gets or the scan to existing image settings
        /// </summary>
        [DataMember(Name = "ScanExistingImage")]
        public ImageSettings ScanExistingImage { get; set; }

        // New toolbar items

        /// <summary>
        /// Gets or sets if editing is shown or not
        /// </summary>
        [DataMember(Name = "AllowEditDrawHighlight")]
        public bool AllowEditDrawHighlight { get; set; }

        /// <summary>
        /// Gets or sets if editing is shown or not
        /// </summary>
        [DataMember(Name = "AllowEditDrawRedaction")]
        public bool AllowEditDrawRedaction { get; set; }

        /// <summary>
        /// Gets or sets if editing is shown or not
        /// </summary>
        [DataMember(Name = "AllowEditDrawFreehand")]
        public bool AllowEditDrawFreehand { get; set; }

        /// <summary>
        /// Gets or sets if editing is shown or not
        /// </summary>
        [DataMember(Name = "AllowEditDrawText")]
        public bool AllowEditDrawText { get; set; }

        /// <summary>
        /// Gets or sets if editing is shown or not
        /// </summary>
        [DataMember(Name = "AllowEditDrawLine")]
        public bool AllowEditDrawLine { get; set; }

        /// <summary>
        /// Gets or Sets if the delete button is shown or not
        /// </summary>
        [DataMember(Name = "ShowDelete")]
        public bool ShowDelete { get; set; }

        /// <summary>
        /// Gets or the delete page image settings
        /// </summary>
        [DataMember(Name = "DeletePageImage")]
        public ImageSettings DeletePageImage { get; set; }

        /// <summary>
        /// Gets or sets if the page up is shown or not
        /// </summary>
        [DataMember(Name = "ShowPageUp")]
        public bool ShowPageUp { get; set; }

        /// <summary>
        /// Gets or the page up image settings
        /// </summary>
        [DataMember(Name = "PageUpImage")]
        public ImageSettings PageUpImage { get; set; }

        /// <summary>
        /// Gets or sets if the page down is shown or not
        /// </summary>
        [DataMember(Name = "ShowPageDown")]
        public bool ShowPageDown { get; set; }
        
        /// <summary>
        /// Gets or sets if the page counter is shown or not
        /// </summary>
        [DataMember(Name = "ShowPageCounter")]
        public bool ShowPageCounter { get; set; }

        /// <summary>
        /// Gets or the page down image settings
        /// </summary>
        [DataMember(Name = "PageDownImage")]
        public ImageSettings PageDownImage { get; set; }

        /// <summary>
        /// Gets or sets the format used to display an image
        /// </summary>
        [DataMember(Name = "DisplayImageFormat")]
        public DisplayImageFormat DisplayImageFormat { get; set; }

        /// <summary>
        /// Gets or sets if Help is shown or not
        /// </summary>
        [DataMember(Name = "ShowHelp")]
        public bool ShowHelp { get; set; }

        /// <summary>
        /// Gets or the help image settings
        /// </summary>
        [DataMember(Name = "HelpImage")]
        public ImageSettings HelpImage { get; set; }

        /// <summary>
        /// Gets or set the page counter that displays the number of pages in the DocumentViewerControl
        /// </summary>
        [DataMember(Name = "PageCounter")]
        public MappedItem PageCounter { get; set; }

        /// <summary>
        /// Gets or sets if the DocumentViewerControl is rendered as a EDoc instead of Document 
        /// </summary>
        [DataMember(Name = "EDocRenderingEnabled")]
        public bool EDocRenderingEnabled { get; set; }
        
        /// <summary>
        /// In desktop mode, gets or sets if the undock icon is shown or not
        /// </summary>
        [DataMember(Name = "ShowUndock")]
        public bool ShowUndock { get; set; }

        /// <summary>
        /// Gets or the undock image settings
        /// </summary>
        [DataMember(Name = "UndockImage")]
        public ImageSettings UndockImage { get; set; }

        /// <summary>
        /// Gets or the PermanentRedaction image settings
        /// </summary>
        [DataMember(Name = "PermanentRedactionImage")]
        public ImageSettings PermanentRedactionImage { get; set; }
        
        /// <summary>
        /// Gets or sets if the permanent redaction icon is shown or not
        /// </summary>
        [DataMember(Name = "ShowPermanentRedaction")]
        public bool ShowPermanentRedaction { get; set; }

        /// <summary>
        /// Gets or sets DrawMask
        /// </summary>
        [DataMember(Name = "DrawMask")]
        public bool DrawMask { get; set; }

        /// <summary>
        /// Gets or sets DrawMaskImage
        /// </summary>
        [DataMember(Name = "DrawMaskImage")]
        public ImageSettings DrawMaskImage { get; set; }

        /// <summary>
        /// Gets or sets if editing of masks is allowed or not
        /// </summary>
        [DataMember(Name = "AllowEditDrawMask")]
        public bool AllowEditDrawMask { get; set; }

        /// <summary>
        /// Gets or sets if sticky note is shown or not
        /// </summary>
        [DataMember(Name = "ShowAddStickyNote")]
        public bool ShowAddStickyNote { get; set; }

        /// <summary>
        /// Gets or sets AddStickyNoteImage
        /// </summary>
        [DataMember(Name = "AddStickyNoteImage")]
        public ImageSettings AddStickyNoteImage { get; set; }

        /// <summary>
        /// Gets or sets if editing of sticky notes is allowed or not
        /// </summary>
        [DataMember(Name = "AllowEditStickyNote")]
        public bool AllowEditStickyNote { get; set; }

        /// <summary>
        /// Gets or sets if the download icon is shown or not
        /// </summary>
        [DataMember(Name = "ShowDownload")]
        public bool ShowDownload { get; set; }

        /// <summary>
        /// Gets or sets DownloadImage
        /// </summary>
        [DataMember(Name = "DownloadImage")]
        public ImageSettings DownloadImage { get; set; }

        /// <summary>
        /// Gets or sets PrintImage
        /// </summary>
        [DataMember(Name = "PrintImage")]
        public ImageSettings PrintImage { get; set; }

        /// <summary>
        /// Gets or sets if the clear highlight icon is shown or not
        /// </summary>
        [DataMember(Name = "ShowClearHighlightZone")]
        public bool ShowClearHighlightZone { get; set; }

        /// <summary>
        /// Gets or sets ClearHighlightZoneImage
        /// </summary>
        [DataMember(Name = "ClearHighlightZoneImage")]
        public ImageSettings ClearHighlightZoneImage { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Method to create events on document viewer
        /// </summary>
        public override void CreateEvents()
        {
            // The base events are added first, so the viewer's own events follow them in
            // FormControlEvents.
            base.CreateEvents();

            // Each event starts with an empty action list, so configured actions can be added to
            // an existing collection without a null check.
            var formEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnDocumentSaveComplete
            };
            // Every event type is added once per call. Calling CreateEvents twice on the same
            // control would add each type again.
            FormControlEvents.Add(formEvent);

            var ingestionStartFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.IngestionStarted
            };
            FormControlEvents.Add(ingestionStartFormEvent);

            var ingestionEndFormEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.IngestionCompleted
            };
            FormControlEvents.Add(ingestionEndFormEvent);

            // DocumentChanged and PageIndexChanged are separate events, so actions can react to a
            // new document without firing on every page turn.
            var documentChangedEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.DocumentChanged
            };
            FormControlEvents.Add(documentChangedEvent);

            var pageIndexChangedEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.PageIndexChanged
            };
            FormControlEvents.Add(pageIndexChangedEvent);

            //undock event
            var controlUndockedEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.ControlUndocked
            };
            FormControlEvents.Add(controlUndockedEvent);

            //dock event
            var controlDockedEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.ControlDocked
            };
            FormControlEvents.Add(controlDockedEvent);
        }

        /// <summary>
        /// Gets all of the session variables that are used in the control
        /// </summary>
        /// <param name="sessionVariables">The session variables used in the control</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            //validation
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

            //create the collection
            sessionVariables = new StringCollection();

            //check session
            if (SessionId != null && SessionId.Source == ParameterSource.Session)
            {
                // Only items whose source is Session are listed. Mapped items from other sources
                // are resolved elsewhere and are not session variables. The order is session, then
                // folder, then document.
                sessionVariables.Add(SessionId.Name);
            }

            //check folder id
            if (FolderId != null && FolderId.Source == ParameterSource.Session && FolderId.Name != null)
            {
                // FolderId may be null or unnamed on templates that never set it. Those cases are
                // skipped rather than adding a null entry.
                sessionVariables.Add(FolderId.Name);
            }

            // check document id
            if (DocumentId != null && DocumentId.Source == ParameterSource.Session && DocumentId.Name != null)
            {
                // No de-duplication is done. If DocumentId and FolderId map to the same session
                // name, that name appears twice.
                sessionVariables.Add(DocumentId.Name);
            }
            
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// This is shared by the constructors and deserialization. It is a lighter default
        /// set than SetDefaultValues: print, download, sticky note, permanent redaction, mask and
        /// undock all start off here.
        /// </summary>
        private void Initialize()
        {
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
            ShowDelete = true;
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
            AllowEditDrawFreehand = true;
            AllowEditDrawHighlight = true;
            AllowEditDrawLine = true;
            AllowEditDrawRedaction = true;
            AllowEditDrawText = true;
            // Permanent redaction starts hidden, unlike the other redaction tools, so it must be
            // turned on explicitly.
            ShowPermanentRedaction = false;
            ShowPageUp = true;
            ShowPageDown = true;
            ShowHelp = true;
            ShowPageCounter = true;
            ShowUndock = false;
            // PageCounter is never left null, so code that reads its Source or Name after
            // construction or deserialization does not need a null check.
            PageCounter = new MappedItem();

            AllowEditDrawMask = true;
            DrawMask = false;
            // Only these images are created here. The other image settings stay null until
            // SetDefaultValues runs or the serialized data supplies them.
            PermanentRedactionImage = new ImageSettings();
            DrawMaskImage = new ImageSettings();           
            UndockImage = new ImageSettings();
            ShowAddStickyNote = false;
            AddStickyNoteImage = new ImageSettings();
            AllowEditStickyNote = true;
            DownloadImage = new ImageSettings();
            PrintImage = new ImageSettings();
            // Download and print start hidden in Initialize. SetDefaultValues turns both on, so
            // which path created the control changes what the toolbar shows.
            ShowDownload = false;
            ShowPrint = false;
            ShowClearHighlightZone = false;
            ClearHighlightZoneImage = new ImageSettings();
        }

        #endregion

        /// <summary>
        /// Sets the control's default values
        /// </summary>
        public void SetDefaultValues()
        {
            // Designer defaults for a new control. Almost every toolbar item is turned on, and
            // every image and mapped item is replaced with a fresh instance. Values set before
            // this call are overwritten.
            this.ShowAnnotations = true;
            this.ShowScan = true;
            this.ShowFileUpload = true;
            this.ShowPrint = true;
            this.DocumentId = new MappedItem();
            this.DrawHighlight = true;
            this.DrawLine = true;
            this.DrawFreehand = true;
            this.DrawRedaction = true;
            this.DrawText = true;
            this.ShowPreviousPage = true;
            this.ShowNextPage = true;
            this.ShowZoomOut = true;
            this.ShowZoomIn = true;
            this.ShowFullSize = true;
            this.ShowBestFit = true;
            this.ShowFitToWidth = true;
            this.ShowImportToExisting = true;
            this.ShowSave = true;
            this.ShowSelectScanner = true;
            this.ShowStartScan = true;
            this.ShowScanToExisting = true;
            this.AllowEditDrawHighlight = true;
            this.AllowEditDrawRedaction = true;
            this.AllowEditDrawFreehand = true;
            this.AllowEditDrawText = true;
            this.AllowEditDrawLine = true;
            // Here ShowUndock is true, while Initialize leaves it false.
            this.ShowUndock = true;
            this.ShowDelete = true;
            this.ShowPageUp = true;
            this.ShowPageDown = true;
            this.ShowPageCounter = true;
            this.ShowHelp = true;
            // EDoc rendering is the only flag this method turns off, so a new control renders as a
            // Document unless changed.
            this.EDocRenderingEnabled = false;
            this.ShowPermanentRedaction = true;
            this.DrawMask = true;
            this.AllowEditDrawMask = true;
            this.ShowAddStickyNote = true;
            this.AllowEditStickyNote = true;
           
            this.ShowDownload = true;
            this.ShowClearHighlightZone = true;


            // Each image gets its own instance with a false flag and empty strings. Sharing one
            // instance would let an edit to one button's image change the others.
            this.HighlightImage = new ImageSettings( false, string.Empty, string.Empty );
            this.LineImage = new ImageSettings( false, string.Empty, string.Empty );
            this.FreehandImage = new ImageSettings( false, string.Empty, string.Empty );
            this.RedactionImage = new ImageSettings( false, string.Empty, string.Empty );
            this.TextImage = new ImageSettings( false, string.Empty, string.Empty );
            this.PreviousImage = new ImageSettings( false, string.Empty, string.Empty );
            this.NextImage = new ImageSettings( false, string.Empty, string.Empty );
            this.ZoomInImage = new ImageSettings( false, string.Empty, string.Empty );
            this.ZoomOutImage = new ImageSettings( false, string.Empty, string.Empty );
            this.FullSizeImage = new ImageSettings( false, string.Empty, string.Empty );
            this.BestFitImage = new ImageSettings( false, string.Empty, string.Empty );
            this.FitToWidthImage = new ImageSettings( false, string.Empty, string.Empty );
            this.FileImportImage = new ImageSettings( false, string.Empty, string.Empty );
            this.ScanImage = new ImageSettings( false, string.Empty, string.Empty );
            // DocumentTypeId and FolderId get empty mapped items, so
            // GetSessionVariablesUsedInFormControl sees a value without a Session source and skips
            // them.
            this.DocumentTypeId = new MappedItem();
            this.FolderId = new MappedItem();
            this.ImportExistingImage = new ImageSettings( false, string.Empty, string.Empty );
            this.SaveImage = new ImageSettings( false, string.Empty, string.Empty );
            this.SelectScannerImage = new ImageSettings( false, string.Empty, string.Empty );
            this.StartScanImage = new ImageSettings( false, string.Empty, string.Empty );
            this.ScanExistingImage = new ImageSettings( false, string.Empty, string.Empty );
            this.DeletePageImage = new ImageSettings( false, string.Empty, string.Empty );
            this.PageUpImage = new ImageSettings( false, string.Empty, string.Empty );
            this.PageDownImage = new ImageSettings( false, string.Empty, string.Empty );
            this.HelpImage = new ImageSettings( false, string.Empty, string.Empty );
            this.PageCounter = new MappedItem();
            this.UndockImage = new ImageSettings( false, string.Empty, string.Empty );
            this.PermanentRedactionImage = new ImageSettings( false, string.Empty, string.Empty );           
            this.DrawMaskImage = new ImageSettings( false, string.Empty, string.Empty );
            this.AddStickyNoteImage = new ImageSettings( false, string.Empty, string.Empty );
            this.DownloadImage = new ImageSettings( false, string.Empty, string.Empty );
            this.FileUploadImage = new ImageSettings( false, string.Empty, string.Empty );
            this.PrintImage = new ImageSettings( false, string.Empty, string.Empty );
            this.ClearHighlightZoneImage = new ImageSettings( false, string.Empty, string.Empty );
            // The session id is mapped to the "SESSION_ID" session variable by default. This is
            // the name GetSessionVariablesUsedInFormControl reports for it.
            this.SessionId = new MappedItem
            {
                Name = "SESSION_ID",
                Source = ParameterSource.Session
            };
        }

        /// <summary>
        /// DataContractSerializer does not run constructors. This hook applies the Initialize
        /// defaults before the stream is read, so members absent from older saved templates keep
        /// those defaults instead of false or null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) => Initialize();
    }
}
