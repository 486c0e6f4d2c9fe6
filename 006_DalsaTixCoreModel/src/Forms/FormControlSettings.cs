/*
 * Holds a control cell's alignment, label position and padding. Initialize gives CellPadding a new
 * Margin, and OnDeserializing reruns it because the data contract serializer skips constructors,
 * so padding exists even when the data omits it.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
	[DataContract]
	public class FormControlSettings
	{
		public FormControlSettings()
		{
			Initialize();
		}

		#region Serialization

		[DataMember]
		public CellAlign CellAlignment { get; set; }

		[DataMember]
		public LabelPosition LabelAlignment { get; set; }

		[DataMember]
		public Margin CellPadding { get; set; }

		#endregion

		#region Misc

		private void Initialize()
		{
			this.CellPadding = new Margin();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		#endregion
	}
}
