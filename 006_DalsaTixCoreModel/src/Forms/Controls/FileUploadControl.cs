/*
 * Serializable model of a file upload form control. It holds destination, overwrite, size,
 * repository and extension-filter settings, plus appearance settings. It owns a nested label and a
 * nested button, each with a show flag and a position. It adds an upload-complete event to the
 * events the base creates. Every creation path makes the label, the button and both extension
 * lists. The folder, document and session mappings start null.
 */
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class FileUploadControl : FormControl
    {
        #region constructors
        public FileUploadControl()
        {
            Initialize();
        }

        /// <summary>
        /// Label, Button and the extension collections are created here. RestrictedFileExtensions and
        /// AllowedFileExtensions start empty on this path, as on the parameterless and deserialized
        /// paths.
        /// </summary>
        public FileUploadControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.FileUpload)
        {
            this.Label = new LabelControl();
            this.Button = new ButtonControl();
            this.RestrictedFileExtensions = new StringCollection();
            this.AllowedFileExtensions = new StringCollection();
        }
        #endregion

        #region public properties
        [DataMember()]
        public string Destination { get; set; }

        [DataMember()]
        public bool Overwrite { get; set; }

        [DataMember()]
        public string FileLocation { get; set; }

        [DataMember()]
        public int FileSize { get; set; }

        [DataMember()]
        public string BorderColor { get; set; }

        [DataMember()]
        public short BorderWidth { get; set; }

        [DataMember]
        public BorderStyle BorderStyle { get; set; }

        [DataMember()]
        public FontInfo Font { get; set; }

        [DataMember()]
        public bool Visible { get; set; }

        [DataMember()]
        public ClientIdMode ClientIdMode { get; set; }

        [DataMember()]
        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "This name should be required")]
        public bool EnableTheming { get; set; }

        [DataMember()]
        public bool EnableViewState { get; set; }

        [DataMember()]
        public ViewStateMode ViewStateMode { get; set; }

        /// <summary>
        /// A LabelControl built without a FormIdentity; it is replaced whenever the serialized data
        /// or a caller supplies one.
        /// </summary>
        [DataMember()]
        public LabelControl Label { get; set; }

        [DataMember()]
        public bool ShowLabel { get; set; }

        [DataMember]
        public LabelPosition LabelPosition { get; set; }

        [DataMember()]
        public ButtonControl Button { get; set; }

        [DataMember()]
        public bool ShowButton { get; set; }

        [DataMember]
        public LabelPosition ButtonPosition { get; set; }

        [DataMember()]
        public bool StoreInRepository { get; set; }

        /// <summary>
        /// FolderLocation, DocumentId and SessionId are never allocated here, so readers must allow
        /// for null.
        /// </summary>
        [DataMember()]
        public MappedItem FolderLocation { get; set; }

        [DataMember()]
        public MappedItem DocumentId { get; set; }

        /// <summary>
        /// Created empty on every path, so callers can add entries without a null check. A null can
        /// still come from deserialized data or a setter.
        /// </summary>
        [DataMember()]
        public StringCollection RestrictedFileExtensions { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "Spelling is Ok")]
        public bool MultiSelect { get; set; }

        [DataMember()]
        public bool AutoSave { get; set; }

        [DataMember()]
        public bool ButtonOnly { get; set; }

        [DataMember]
        public FileExtensionsMode FileExtensionsMode { get; set; }

        [DataMember()]
        public StringCollection AllowedFileExtensions { get; set; }

        [DataMember()]
        public bool AllowDragAndDrop { get; set; }

        [DataMember()]
        public MappedItem SessionId { get; set; }
        #endregion

        #region public methods
        /// <summary>
        /// The base events are created first, so whatever the base adds comes before the
        /// upload-complete event in FormControlEvents.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
            // The event starts with an empty, non-null action collection, ready for actions to be
            // attached.
            FormEvent uploadCompleteEvent = new FormEvent
            {
                EventType = FormEventType.UploadComplete,
                Actions = new FormActionSummaryCollection()
            };            
            FormControlEvents.Add(uploadCompleteEvent);            
        }
        #endregion


        #region methods
        #region deserialization
        /// <summary>
        /// AllowDragAndDrop is set here but not in the FormIdentity constructor. The bool default
        /// gives both paths the same false value.
        /// </summary>
        private void Initialize()
        {
            this.Label = new LabelControl();
            this.Button = new ButtonControl();
            this.RestrictedFileExtensions = new StringCollection();
            this.AllowedFileExtensions = new StringCollection();
            this.AllowDragAndDrop = false;
        }

        /// <summary>
        /// Data-contract deserialization skips constructors, so this hook rebuilds the defaults
        /// before serialized members are assigned.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
        #endregion
    }
}
