namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Viewer Server side Mobile Image control model to send and get control detail
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "TouchImageControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchImageControl : ImageControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TouchImageControl()
        {
            // The base constructor runs first, so this assignment replaces any control type it
            // set.
            ControlType = FormControlType.TouchImage;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="formIdentity">Inherited form identity object</param>
        public TouchImageControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            ControlType = FormControlType.TouchImage;
        }
        #endregion Public Constructors

        /// <summary>
        /// Converts the present control to the core model
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchImageControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchImageControl(this.FormIdentity.ConvertToCoreModel());
            // Common fields come from the shared base conversion. The image fields below are
            // written over them.
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchImageControl)ConvertToCoreModel(coreModelObject);
            coreModelObject.ImageSource = this.ImageSource;
            coreModelObject.LoadFromStore = this.LoadImageFromStore;
            coreModelObject.AlternateText = this.AlternateText;
            coreModelObject.ResizeToFit = this.ResizeToFit;
            coreModelObject.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)this.TextAlignment;
            coreModelObject.MultipleImages = this.MultipleImages;
            // A null ImageSettings leaves the core object's collection untouched.
            if (null != this.ImageSettings)
            {
                foreach (DalsaTix.Core.Model.Forms.Controls.ImageSettings imageSettings in this.ImageSettings.ConvertToCoreModel())
                {
                    // The core collection is created lazily, only when at least one setting
                    // exists. An empty source collection therefore leaves the core value as it
                    // was.
                    if (null == coreModelObject.ImageSettings)
                    {
                        coreModelObject.ImageSettings = new DalsaTix.Core.Model.Forms.Controls.ImageSettingsCollection();
                    }
                    coreModelObject.ImageSettings.Add(imageSettings);
                }
            }
            // The control type is set after the field copies so the base conversion cannot
            // override it.
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)60;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the incoming core model  to the present control
        /// </summary>
        /// <param name="coreModelObject">Incoming core model</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            // Unlike most touch controls, the type is set after the base conversion. The touch
            // type therefore always wins over the core model's value.
            this.ControlType = FormControlType.TouchImage;
        }

        /// <summary>
        /// Create and add mobile image control events to collection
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
