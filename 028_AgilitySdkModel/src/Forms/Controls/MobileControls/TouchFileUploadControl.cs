using System;

namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    ///  Viewer Server side model to send and get the mobile file upload control.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "TouchFileUploadControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchFileUploadControl : FileUploadControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TouchFileUploadControl()
        {
            // Both constructors set the touch type and give the control a touch label and a touch
            // button, so conversion can cast them to the core label and button types.
            this.ControlType = FormControlType.TouchFileUpload;
            this.Font = new FontInfo();
            this.Label = new TouchLabelControl();
            this.Button = new TouchButtonControl();
            // Only the parameterless constructor creates the mapped items. Conversion checks each
            // one for null because the other constructor leaves them unset.
            this.FolderLocation = new MappedItem();
            this.DocumentId = new MappedItem();
            this.SessionId = new MappedItem();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="formIdentity">Inherited form identity object</param>
        public TouchFileUploadControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            // This constructor leaves FolderLocation, DocumentId and SessionId as the base sets
            // them, so they may be null.
            this.ControlType = FormControlType.TouchFileUpload;
            this.Font = new FontInfo();
            this.Label = new TouchLabelControl();
            this.Button = new TouchButtonControl();
        }
        #endregion Public Constructors

        /// <summary>
        /// Converts the present control to the core model
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchFileUploadControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchFileUploadControl(this.FormIdentity.ConvertToCoreModel());
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchFileUploadControl)ConvertToCoreModel(coreModelObject);

            coreModelObject.Destination = this.Destination;
            coreModelObject.Overwrite = this.Overwrite;
            // When a mapped item is null, the core object keeps its own default for that field
            // instead of throwing.
            if(null != this.FolderLocation)
            {
                coreModelObject.FolderLocation = this.FolderLocation.ConvertToCoreModel();
            }
            coreModelObject.StoreInRepository = this.StoreInRepository;
            if (null != this.DocumentId)
            {
                coreModelObject.DocumentId = this.DocumentId.ConvertToCoreModel();
            }
            coreModelObject.MultiSelect = this.MultiSelect;
            coreModelObject.AutoSave = this.AutoSave;
            coreModelObject.FileLocation = this.FileLocation;
            coreModelObject.FileSize = this.FileSize;
            coreModelObject.BorderColor = this.BorderColor;
            coreModelObject.BorderWidth = this.BorderWidth;
            coreModelObject.BorderStyle = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.BorderStyle;
            // Font, Label and Button are dereferenced without a null check, so they must be
            // present before conversion.
            coreModelObject.Font = this.Font.ConvertToCoreModel();
            coreModelObject.Visible = this.Visible;
            coreModelObject.ClientIdMode = (DalsaTix.Core.Model.Enumerations.ClientIdMode)this.ClientIdMode;
            coreModelObject.EnableTheming = this.EnableTheming;
            coreModelObject.EnableViewState = this.EnableViewState;
            coreModelObject.ViewStateMode = (DalsaTix.Core.Model.Enumerations.ViewStateMode)this.ViewStateMode;
            coreModelObject.ShowLabel = this.ShowLabel;
            coreModelObject.Label = (DalsaTix.Core.Model.Forms.Controls.LabelControl)this.Label.ConvertToCoreModel();
            // Label position is mapped by enum name, ignoring case, so the names must match across
            // the two enums. Enum.Parse throws ArgumentException when no name matches.
            coreModelObject.LabelPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)Enum.Parse(typeof(DalsaTix.Core.Model.Enumerations.LabelPosition), this.LabelPosition.ToString(System.Globalization.CultureInfo.CurrentCulture), true);
            coreModelObject.ShowButton = this.ShowButton;
            coreModelObject.Button = (DalsaTix.Core.Model.Forms.Controls.ButtonControl)this.Button.ConvertToCoreModel();
            // Button position is converted to the core LabelPosition enum by the same name-based
            // mapping as the label.
            coreModelObject.ButtonPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)Enum.Parse(typeof(DalsaTix.Core.Model.Enumerations.LabelPosition), this.ButtonPosition.ToString(System.Globalization.CultureInfo.CurrentCulture), true);
            // The control type is set after all field copies so the base conversion cannot
            // override it.
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)57;
            if (null != this.SessionId)
            {
                coreModelObject.SessionId = this.SessionId.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Converts the incoming core model  to the present control
        /// </summary>
        /// <param name="coreModelObject">Incoming core model</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The type is set before the base conversion, so a type copied from the core model
            // replaces it.
            this.ControlType = FormControlType.TouchFileUpload;
            base.ConvertFromCoreModel(coreModelObject);
        }

        /// <summary>
        /// Create and add mobile file upload control events to collection
        /// </summary>
        public override void CreateEvents()
        {
            // This replaces the event collection instead of calling the base, so any events
            // created earlier or by the base are discarded.
            this.FormControlEvents = new Events.FormEventCollection();
            // The cancel-upload event is added first, followed by the three load events in the
            // same order as the other touch controls.
            Events.FormEvent cancelUploadEvent = new Events.FormEvent
            {
                Actions = new Events.FormActionSummaryCollection(),
                EventType = DalsaTix.Core.Model.Enumerations.FormEventType.OnCancelUpload
            };
            this.FormControlEvents.Add(cancelUploadEvent);

            Events.FormEvent clientDocumentLoadedEvent = new Events.FormEvent
            {
                Actions = new Events.FormActionSummaryCollection(),
                EventType = DalsaTix.Core.Model.Enumerations.FormEventType.OnClientDocumentLoaded
            };
            this.FormControlEvents.Add(clientDocumentLoadedEvent);

            Events.FormEvent embeddedDocumentLoadedEvent = new Events.FormEvent
            {
                Actions = new Events.FormActionSummaryCollection(),
                EventType = DalsaTix.Core.Model.Enumerations.FormEventType.OnEmbeddedDocumentLoaded
            };
            this.FormControlEvents.Add(embeddedDocumentLoadedEvent);

            Events.FormEvent embeddedResourceLoadedEvent = new Events.FormEvent
            {
                Actions = new Events.FormActionSummaryCollection(),
                EventType = DalsaTix.Core.Model.Enumerations.FormEventType.OnEmbeddedResourceLoaded
            };
            this.FormControlEvents.Add(embeddedResourceLoadedEvent);
        }
    }
}
