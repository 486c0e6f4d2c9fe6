/*
 * Data contract for a control style holding a CSS class name, the style source and the text
 * alignment. Its deserialization hook runs an Initialize that sets nothing.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
	using DalsaTix.Core.Model.Enumerations;
	
	using System.Runtime.Serialization;

	[DataContract]
	public class StyleInfo
	{
		[DataMember]
		public string CssClass { get; set; }

		[DataMember]
		public StyleSource StyleSource { get; set; }

		[DataMember]
		public TextAlignment TextAlignment { get; set; }

		private void Initialize()
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}
	}
}
