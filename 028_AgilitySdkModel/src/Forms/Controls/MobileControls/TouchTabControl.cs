/*
 * Passes a touch-form tab control between the SDK data contract and the core model, with no
 * tab-specific fields of its own. The constructors set the touch tab control type.
 * ConvertToCoreModel creates a core tab from the form identity and lets the base overload fill it,
 * and ConvertFromCoreModel only validates and delegates. CreateEvents appends three document-load
 * events to those from the base.
 */
namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Viewer Server side Mobile Tab control model to send and get control detail
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "TouchTabControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchTabControl : TabControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TouchTabControl()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.TouchTab;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="formIdentity">Inherited form identity object</param>
        public TouchTabControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.TouchTab;
        }
        #endregion Public Constructors

        /// <summary>
        /// Converts the present control to the core model
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTabControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTabControl(this.FormIdentity.ConvertToCoreModel());
            // The return value of the base overload is ignored, so this relies on the overload
            // filling the passed object in place. No fixed control type is written afterwards, so
            // the core type is whatever the base overload copied.
            ConvertToCoreModel(coreModelObject);
            return coreModelObject;
        }

        /// <summary>
        /// Converts the incoming core model  to the present control
        /// </summary>
        /// <param name="coreModelObject">Incoming core model</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // ControlType is not reassigned here, so after conversion it holds whatever the base
            // conversion sets.
            base.ConvertFromCoreModel(coreModelObject);
        }

        /// <summary>
        /// Create and add mobile tab control events to collection
        /// </summary>
        public override void CreateEvents()
        {
            // The base events come first. Each event added below starts with an empty action list,
            // so actions can be attached to it later.
            base.CreateEvents();

            Events.FormEvent clientDocumentLoadedEvent = new Events.FormEvent
            {
                Actions = new Events.FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnClientDocumentLoaded
            };
            this.FormControlEvents.Add(clientDocumentLoadedEvent);

            Events.FormEvent embeddedDocumentLoadedEvent = new Events.FormEvent
            {
                Actions = new Events.FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnEmbeddedDocumentLoaded
            };
            this.FormControlEvents.Add(embeddedDocumentLoadedEvent);

            Events.FormEvent embeddedResourceLoadedEvent = new Events.FormEvent
            {
                Actions = new Events.FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnEmbeddedResourceLoaded
            };
            this.FormControlEvents.Add(embeddedResourceLoadedEvent);
        }
    }
}
