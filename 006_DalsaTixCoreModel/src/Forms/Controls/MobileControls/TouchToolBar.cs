/*
 * Describes a touch toolbar as a data contract: its buttons, title label, dock location, height
 * and styling. Initialize runs from the constructor and before deserialization. This keeps Buttons
 * and TitleLabel non-null when a payload omits them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	[DataContract(Name = "TouchToolBar")]
	public class TouchToolBar
	{
		public TouchToolBar()
		{
			Initialize();
		}

		#region DataMembers
		[DataMember]
		public FormControlCollection Buttons { get; set; }

		[DataMember]
		public bool Enabled { get; set; }

		[DataMember]
		public ToolBarLocation DockLocation { get; set; }

		[DataMember]
		public double Height { get; set; }

		[DataMember]
		public LabelControl TitleLabel { get; set; }

		[DataMember]
		public string BackgroundColor { get; set; }

        [DataMember]
        public StyleSource StyleSource { get; set; }

        [DataMember]
	    public string CssClass { get; set; }

		#endregion

		#region Private Methods
		private void Initialize()
		{
			// Only Buttons and TitleLabel get defaults. Enabled starts false, Height starts at 0,
			// and the string members start null.
			Buttons = new FormControlCollection();
			TitleLabel = new LabelControl() { ControlType = FormControlType.Label };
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
