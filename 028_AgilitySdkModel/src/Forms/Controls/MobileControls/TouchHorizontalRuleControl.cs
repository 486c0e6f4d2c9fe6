namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Viewer Server side Mobile Horizontal Rule control model to send and get control details
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "TouchHorizontalRuleControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchHorizontalRuleControl : HorizontalRuleControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TouchHorizontalRuleControl()
        {
            this.ControlType = FormControlType.TouchHorizontalRule;
            // Only the parameterless constructor turns on theme colour. The form-identity
            // constructor keeps the base default.
            this.IsThemeColor = true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="formIdentity">Inherited form identity object</param>
        public TouchHorizontalRuleControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            // IsThemeColor is not set here, so the two constructors can produce different colour
            // defaults.
            this.ControlType = FormControlType.TouchHorizontalRule;
        }
        #endregion

        /// <summary>
        /// Converts the present control to the core model
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchHorizontalRuleControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchHorizontalRuleControl(this.FormIdentity.ConvertToCoreModel());
            // The shared base conversion runs first. The rule-specific fields below are written
            // over its result.
            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchHorizontalRuleControl)ConvertToCoreModel(coreModelObject);

            coreModelObject.IsThemeColor = this.IsThemeColor;
            coreModelObject.Color = this.Color;
            coreModelObject.CssClass = this.CssClass;
            // The control type is assigned last so it takes precedence over the value the base
            // conversion wrote.
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)65;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the incoming core model  to the present control
        /// </summary>
        /// <param name="coreModelObject">Incoming core model</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The type is set before the base conversion, so a control type copied from the core
            // model replaces it.
            this.ControlType = FormControlType.TouchHorizontalRule;
            base.ConvertFromCoreModel(coreModelObject);
        }

        /// <summary>
        /// Create and add mobile horizontal rule control event to collection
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
