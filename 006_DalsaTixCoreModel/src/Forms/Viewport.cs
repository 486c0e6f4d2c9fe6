using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Defines the settings for a mobile devices viewport.
	/// </summary>
	[DataContract]
	public class Viewport
	{
		/// <summary>
		/// Gets or sets the width property value.
		/// </summary>
		/// <value>The width.</value>
		[DataMember]
		public string Width { get; set; }

		/// <summary>
		/// Gets or sets the height property value.
		/// </summary>
		/// <value>The height.</value>
		[DataMember]
		public string Height { get; set; }

		/// <summary>
		/// Gets or sets the initial-scale property value.
		/// </summary>
		/// <value>The initial scale.</value>
		[DataMember]
		public string InitialScale { get; set; }

		/// <summary>
		/// Gets or sets the maximum-scale property value.
		/// </summary>
		/// <value>The maximum scale.</value>
		[DataMember]
		public string MaximumScale { get; set; }

		/// <summary>
		/// Gets or sets the minimum-scale property value.
		/// </summary>
		/// <value>The minimum scale.</value>
		[DataMember]
		public string MinimumScale { get; set; }

		/// <summary>
		/// Gets or sets the user-scalable property value.
		/// </summary>
		/// <value><c>true</c> if the user may scale the view, otherwise <c>false</c>.</value>
		[DataMember]
		public bool UserScalable { get; set; }
	}
}
