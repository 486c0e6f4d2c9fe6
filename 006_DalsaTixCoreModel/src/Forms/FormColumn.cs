/*
 * Holds one column of a form layout as a data contract: identifier, display order, sizes,
 * background color and its rows.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
	[DataContract]
	public class FormColumn
	{
		public FormColumn()
		{
			Initialize();
		}

		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public int DisplayIndex { get; set; }
		
		[DataMember]
		public double Width { get; set; }

		[DataMember]
		public double PercentageWidth { get; set; }

		[DataMember]
		public double Height { get; set; }

		[DataMember]
		public RowCollection Rows { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }
		
		private void Initialize()
		{
			Rows = new RowCollection();
		}

		/// <summary>
		/// The serializer skips constructors, so this restores an empty Rows before reading, and a
		/// payload lacking Rows leaves it empty rather than null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
