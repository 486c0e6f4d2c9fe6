namespace DalsaTix.Core.Model.Widgets
{
	using System.Runtime.Serialization;

	/// <summary>
	/// The desktop widget class.
	/// </summary>
	[DataContract]
    public class DesktopWidget
    {
		/// <summary>
		/// Gets or sets the X Position.
		/// </summary>
		[DataMember]
        public double XPosition { get; set; }

		/// <summary>
		/// Gets or sets the Y Position.
		/// </summary>
		[DataMember]
		public double YPosition { get; set; }

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		[DataMember]
        public double Width { get; set; }

		/// <summary>
		/// Gets or sets widget info.
		/// </summary>
		[DataMember]
        public WidgetInfo Widget { get; set; }

		/// <summary>
		/// Gets or sets height.
		/// </summary>
		[DataMember]
        public double Height { get; set; }

		/// <summary>
		/// Gets or sets order.
		/// </summary>
		[DataMember]
        public int Order { get; set; }
        
		/// <summary>
		/// Gets or sets a configuration on whether Needs Save.
		/// </summary>
		[DataMember]
        public bool NeedsSaved { get; set; }
    }
}
