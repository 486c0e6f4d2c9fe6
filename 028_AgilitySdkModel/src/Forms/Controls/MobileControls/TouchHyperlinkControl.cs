namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Viewer Server side Mobile Hyperlink control model to send and get control details
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "TouchHyperlinkControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchHyperlinkControl : HyperlinkControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TouchHyperlinkControl()
        {
            // Both constructors create a font and a redirect action, so conversion can dereference
            // Font directly.
            ControlType = FormControlType.TouchHyperlink;
            this.Font = new FontInfo();
            this.Redirect = new FormActionIdentity();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="formIdentity">Inherited form identity object</param>
        public TouchHyperlinkControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            ControlType = FormControlType.TouchHyperlink;
            this.Font = new FontInfo();
            this.Redirect = new FormActionIdentity();
        }
        #endregion Public Constructors

        /// <summary>
        /// Converts the present control to the core model
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchHyperlinkControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchHyperlinkControl(this.FormIdentity.ConvertToCoreModel());
            // Common fields come from the shared base conversion. The hyperlink fields below are
            // written over them.
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchHyperlinkControl)ConvertToCoreModel(coreModelObject);

            coreModelObject.Text = this.Text;
            coreModelObject.NavigationUrl = this.NavigationUrl;
            coreModelObject.Target = this.Target;
            // A null redirect leaves the core object's redirect at its own default.
            if (null != this.Redirect)
            {
                coreModelObject.Redirect = this.Redirect.ConvertToCoreModel();
            }
            // Font is converted without a null check, so it must be set before conversion.
            coreModelObject.Font = this.Font.ConvertToCoreModel();
            coreModelObject.TextAlignment = this.TextAlignment;
            // The control type is set last so it wins over whatever the base conversion wrote.
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)59;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the incoming core model  to the present control
        /// </summary>
        /// <param name="coreModelObject">Incoming core model</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The type is set before the base conversion, so the base may replace it with the core
            // model's value.
            this.ControlType = FormControlType.TouchHyperlink;
            base.ConvertFromCoreModel(coreModelObject);
        }

        /// <summary>
        /// Create and add mobile hyperlink control events to collection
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
