namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    ///  Viewer Server side model to send and get the mobile embedded control proxy.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "TouchEmbeddedPageControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchEmbeddedPageControl : EmbeddedPageControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TouchEmbeddedPageControl()
        {
            // The base constructor runs first, so this assignment replaces any control type it
            // set.
            this.ControlType = FormControlType.TouchEmbeddedPage;
            this.Font = new FontInfo();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="formIdentity">Inherited form identity object</param>
        public TouchEmbeddedPageControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            this.ControlType = FormControlType.TouchEmbeddedPage;
            this.Font = new FontInfo();
        }
        #endregion Public Constructors

        /// <summary>
        /// Converts the present control to the core model
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The core object is built from the converted form identity so that it belongs to the
            // same form as this control.
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchEmbeddedPageControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchEmbeddedPageControl(this.FormIdentity.ConvertToCoreModel());
            // The shared base conversion fills the common fields first. The embedded-page fields
            // below are then written over that result.
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchEmbeddedPageControl)ConvertToCoreModel(coreModelObject);

            coreModelObject.Url = this.Url;
            coreModelObject.UrlType = this.UrlType;
            coreModelObject.Text = this.Text;
            coreModelObject.Border = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.Border;
            // Font must not be null here. Both constructors create one, but a deserialized
            // instance depends on the incoming data.
            coreModelObject.Font = this.Font.ConvertToCoreModel();
            coreModelObject.MappedInsightName = this.MappedInsightName;
            coreModelObject.MappedInsightType = (DalsaTix.Core.Model.Enumerations.InsightItemType)this.MappedInsightType;
            // The control type is set last so that it overrides whatever value the shared base
            // conversion wrote.
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)66;

            return coreModelObject;
        }

        /// <summary>
        /// Converts the incoming core model  to the present control
        /// </summary>
        /// <param name="coreModelObject">Incoming core model</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The type is set before the base conversion runs. Any control type the base copies
            // from the core model therefore wins.
            this.ControlType = FormControlType.TouchEmbeddedPage;
            base.ConvertFromCoreModel(coreModelObject);
        }

        /// <summary>
        /// Create and add mobile embedded control events to collection
        /// </summary>
        public override void CreateEvents()
        {
            // Base events come first. The three document and resource load events are then
            // appended in a fixed order.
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
