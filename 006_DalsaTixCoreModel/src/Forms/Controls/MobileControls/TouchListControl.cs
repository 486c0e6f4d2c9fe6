using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a list in a touch form.
    /// </summary>
    [DataContract]
    public class TouchListControl : FormControl
    {
        #region Properties

        /// <summary>
        /// Gets or sets TouchButtonControl overlayButton.
        /// </summary>
        [DataMember]
        public TouchButtonControl OverlayButton1 { get; set; }

        /// <summary>
        /// This is the second overlay button. Like the first, it is optional, and its control id is
        /// renewed only when it is set.
        /// </summary>
        [DataMember]
        public TouchButtonControl OverlayButton2 { get; set; }

        /// <summary>
        /// The swipe buttons are held as a general control collection. RegenerateControlId casts
        /// each item to TouchButtonControl, so anything else placed here makes that loop throw.
        /// </summary>
        [DataMember]
        public FormControlCollection SwipeButtons {get; set;}

        /// <summary>
        /// Gets or sets TouchListItemTemplate listItemTemplate
        /// </summary>
        [DataMember]
        public TouchListItemTemplate ListItemTemplate { get; set; }

        /// <summary>
        /// Gets or sets StoreItemCollection Store.
        /// </summary>
        [DataMember]
        public StoreItemCollection Store { get; set; }
     
        /// <summary>
        /// Gets or sets RowHeight.
        /// </summary>
        [DataMember]
        public int RowHeight { get; set; }
        /// <summary>
        /// Gets or sets bool StripeRows.
        /// </summary>
        [DataMember]
        public bool StripeRows { get; set; }

        /// <summary>
        /// Gets or sets bool FillHeight.
        /// </summary>
        [DataMember]
        public bool FillHeight { get; set; }

        #region StyleInfo

        /// <summary>
        /// Gets or sets RowStyle.
        /// </summary>
        [DataMember]
        public StyleInfo RowStyle { get; set; }

        /// <summary>
        /// Gets or sets AlternateRowStyle.
        /// </summary>
        [DataMember]
        public StyleInfo AlternateRowStyle { get; set; }

        /// <summary>
        /// Gets or sets SelectedRowStyle.
        /// </summary>
        [DataMember]
        public StyleInfo SelectedRowStyle { get; set; }

        #endregion

        #endregion//Properties

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the TouchListControl class.
        /// </summary>
        public TouchListControl()
            : base()
        {
            // Both constructors start with an empty store, so Store is not null on a new list.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TouchListControl class.
        /// </summary>
        /// <param name="formIdentity">The design-time identity of the form.</param>
        public TouchListControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.TouchList)
        {
            // The identity constructor passes the TouchList type to the base and then sets up the
            // same empty store.
            Initialize();
        }

        #endregion//Constructors

        #region Overridden Methods

        /// <summary>
        /// Create all event objects that are needed by this particular control.
        /// </summary>
        public override void CreateEvents()
        {
            // The base events come first. The four list events are then added after them in a
            // fixed order.
            base.CreateEvents();

            FormEvent tableSelectEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnTouchListSelectRow
            };

            FormEvent itemTouchStartEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.ItemTouchStart
            };

            FormEvent itemTouchMoveEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.ItemTouchMove
            };

            FormEvent itemTouchEndEvent = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.ItemTouchEnd
            };

            // The order is row select, then item touch start, move and end.
            FormControlEvents.Add(tableSelectEvent);
            FormControlEvents.Add(itemTouchStartEvent);
            FormControlEvents.Add(itemTouchMoveEvent);
            FormControlEvents.Add(itemTouchEndEvent);
        }

        /// <summary>
        /// Recursively regenerates the control Id for this control, as well as any overlay buttons.
        /// </summary>
        /// <param name="form">The form </param>
        public override void RegenerateControlId(Form form)
        {
            // This throws on a null form before any child id is changed, so a failed call leaves
            // no ids half renewed.
            ArgumentValidator.ValidateForNotNull("form", form);

            // Regenerate the control ID of the component controls
            base.RegenerateControlId(form);

            // The overlay buttons are optional, so each is renewed only when present.
            if (OverlayButton1 != null)
            {
                OverlayButton1.RegenerateControlId(form);
            }
            if (OverlayButton2 != null)
            {
                OverlayButton2.RegenerateControlId(form);
            }

            // A null swipe collection is skipped. An empty one does nothing.
            if (SwipeButtons != null)
            {
                foreach (TouchButtonControl Button in SwipeButtons)
                {
                    Button.RegenerateControlId(form);
                }
            }

            // The template renews its own child controls and does not use RegenerateControlId.
            if (ListItemTemplate != null)
            {
                ListItemTemplate.GenerateUniqueControlIds(form);
            }
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            // When the store is present in the data, the serializer overwrites this empty
            // collection with the stored one.
            Store = new StoreItemCollection();
        }

        /// <summary>
        /// Called when the component is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // A deserialized list has no constructor run, so the empty store is set here. If the
            // data carries no store, it stays empty instead of null.
            Initialize();
        }


        #endregion
    }
}
