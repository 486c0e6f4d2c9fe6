/*
 * Serializable result of a translation request: localised strings, a generation status and an
 * error message.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class TranslatedStrings
	{
		public TranslatedStrings()
		{
			Initialize();
		}
		[DataMember]
		public LocalisedStringCollection LocalisedStrings { get; set; }
		[DataMember]
		public GeneratedItemStatus Status { get; set; }
		[DataMember]
		public string ErrorMessage { get; set; }
		private void Initialize()
		{
			// Status and ErrorMessage keep their defaults.
			this.LocalisedStrings = new LocalisedStringCollection();
		}
	}
}
