/*
 * Describes a touch viewer control that adds touch start, move and end events to the events its
 * base class creates. The default constructor and deserialization share Initialize, which sets
 * nothing. The constructor taking a form identity passes it to the base class.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	[DataContract(Name = "TouchPerceptiveViewerControl")]
	public class TouchPerceptiveViewerControl : PerceptiveViewerControl
	{
		public TouchPerceptiveViewerControl()
		{
			Initialize();
		}
		public TouchPerceptiveViewerControl(FormIdentity formIdentity)
			: base(formIdentity)
		{ }

		#region PerceptiveViewerControl Overrides

		public override void CreateEvents()
		{
			base.CreateEvents();

			// The touch events come after the base events, in start, move, end order. Each gets
			// its own empty action collection, so actions added to one event never appear in
			// another.
			FormEvent touchStartEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.TouchStart };
			FormControlEvents.Add(touchStartEvent);

			FormEvent touchMoveEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.TouchMove };
			FormControlEvents.Add(touchMoveEvent);

			FormEvent touchEndEvent = new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.TouchEnd };
			FormControlEvents.Add(touchEndEvent);
		}
		#endregion
		#region Private Methods
		private void Initialize()
		{
		}

		#endregion

		#region DataMember Event Handlers
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
		#endregion
	}
}
