using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// This is the canvas control
    /// </summary>
    [DataContract]
    public class CanvasControl : FormControl
    {
        /// <summary>
        /// Constructs the <see cref="CanvasControl"/>
        /// </summary>
        public CanvasControl()
        {
            // Font starts non-null here, but deserialization skips constructors, so a message that
            // omits Font or carries null still leaves it null.
            this.Font = new FontInfo();
        }

        /// <summary>
        /// Constructs the <see cref="CanvasControl"/>
        /// </summary>
        /// <param name="formIdentity">The identity of the form that the control belongs to</param>
        public CanvasControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Canvas)
        {
            // Both constructors create a fresh FontInfo so that newly built controls never share a
            // Font instance.
            this.Font = new FontInfo();
        }

        /// <summary>
        /// When true, the client will display the edit text field
        /// </summary>
        [DataMember]
        public Boolean Visible { get; set; }

        /// <summary>
        /// This is the alignment of the text of the canvas control if you choose to display text
        /// </summary>
        [DataMember]
        public Int16 TextAlignment { get; set; }

        /// <summary>
        /// Defines the font info for the canvas control
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Defines the border size of the control
        /// </summary>
        [DataMember]
        public Int16 Border { get; set; }

        /// <summary>
        /// Defines the background color of the control
        /// </summary>
        [DataMember]
        public String BackgroundColor { get; set; }

        /// <summary>
        /// Defines the border color of the control, this applys as long as the border has been defined
        /// </summary>
        [DataMember]
        public String BorderColor { get; set; }

        /// <summary>
        /// Allows you to create the associated events of the Canvas
        /// </summary>
        public override void CreateEvents()
        {
            // The base events come first, followed by five mouse events and then five touch
            // events, always in this fixed order.
            base.CreateEvents();

            // Each event gets its own empty action collection, so actions added to one event are
            // never shared with another.
            FormEvent mouseDown = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.MouseDown
            };
            FormControlEvents.Add(mouseDown);

            FormEvent mouseUp = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.MouseUp
            };
            FormControlEvents.Add(mouseUp);
            FormEvent mouseMove = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.MouseMove
            };
            FormControlEvents.Add(mouseMove);
            FormEvent mouseOut = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.MouseOut
            };
            FormControlEvents.Add(mouseOut);
            FormEvent mouseOver = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.MouseOver
            };
            FormControlEvents.Add(mouseOver);

            // The touch events mirror the mouse events so that touch devices can raise equivalent
            // actions; TouchLeave and TouchCancel both cover a touch that ends without a normal
            // TouchEnd.
            FormEvent touchstart = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.TouchStart
            };
            FormControlEvents.Add(touchstart);

            FormEvent touchend = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.TouchEnd
            };
            FormControlEvents.Add(touchend);

            FormEvent touchcancel = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.TouchCancel
            };
            FormControlEvents.Add(touchcancel);

            FormEvent touchleave = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.TouchLeave
            };
            FormControlEvents.Add(touchleave);

            FormEvent touchmove = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.TouchMove
            };
            FormControlEvents.Add(touchmove);
        }
    }
}
