namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Viewer Server side Mobile Label control model to send and get control detail
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "TouchLabelControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchLabelControl : LabelControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TouchLabelControl()
        {
            ControlType = FormControlType.TouchLabel;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="formIdentity">Inherited form identity object</param>
        public TouchLabelControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            ControlType = FormControlType.TouchLabel;
        }
        #endregion Public Constructors

        /// <summary>
        /// Converts the present control to the core model
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchLabelControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchLabelControl(this.FormIdentity.ConvertToCoreModel());
            // Common fields come from the shared base conversion. The label fields below are
            // written over them.
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchLabelControl)ConvertToCoreModel(coreModelObject);

            coreModelObject.Text = this.Text;
            // Font is converted without a null check, so it must be set before conversion.
            coreModelObject.Font = this.Font.ConvertToCoreModel();
            // The alignment stored as a number here is cast to the core enum by value, so the two
            // numbering schemes must stay aligned.
            coreModelObject.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)(this.TextAlignment);
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)58;
            coreModelObject.LabelType = (DalsaTix.Core.Model.Enumerations.LabelType)this.LabelType;
            coreModelObject.HeadingSize = this.HeadingSize;
            coreModelObject.DisplayDateWithoutTime = this.DisplayDateWithoutTime;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the incoming core model to the present control
        /// </summary>
        /// <param name="coreModelObject">Incoming core model</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The base conversion runs first. The label-specific values below then take precedence
            // over anything it copied.
            base.ConvertFromCoreModel(coreModelObject);
            // The label-specific fields are read from the core touch label type.
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchLabelControl sourceLabel = coreModelObject as DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchLabelControl;
            this.ControlType = FormControlType.TouchLabel;
            this.Text = sourceLabel.Text;
            // The existing font is updated in place rather than replaced, so this control keeps
            // the same FontInfo instance.
            Font.ConvertFromCoreModel(sourceLabel.Font);
            // The core enums are stored back as short values, which mirrors the casts used in
            // ConvertToCoreModel.
            this.TextAlignment = (short)sourceLabel.TextAlignment;
            this.LabelType = (short)sourceLabel.LabelType;
            this.HeadingSize = sourceLabel.HeadingSize;
            this.DisplayDateWithoutTime = sourceLabel.DisplayDateWithoutTime;
        }

        /// <summary>
        /// Create and add mobile label control events to collection
        /// </summary>
        public override void CreateEvents()
        {
            // Base events are kept, then the three load events are appended in a fixed order.
            base.CreateEvents();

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
