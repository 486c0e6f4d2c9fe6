using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
	/// <summary>
	/// Class to identify the selected event language.
	/// </summary>
	[DataContract]
	public class EventLanguage
	{
		/// <summary>
		/// Initialize EventLanguage class.
		/// </summary>
		public EventLanguage()
		{
			Initialize();
		}

		/// <summary>
		/// Language Identity.
		/// </summary>
		[DataMember]
		public String Id { get; set; }
		/// <summary>
		/// Language culture language that is selected.
		/// </summary>
		[DataMember]
		public String Language { get; set; }

		private void Initialize()
		{
		}

		/// <summary>
		/// Deserialization skips the constructor, so this hook runs Initialize instead. Members
		/// missing from the payload stay null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
