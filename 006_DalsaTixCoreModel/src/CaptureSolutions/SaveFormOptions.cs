/*
 * Save options for forms that extend SaveArtefactOptions without new members, sharing one
 * Initialize between construction and deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[DataContract]
	public class SaveFormOptions : SaveArtefactOptions
	{
		public SaveFormOptions()
		{
			this.Initialize();
		}

		private void Initialize()
		{
		}

		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
