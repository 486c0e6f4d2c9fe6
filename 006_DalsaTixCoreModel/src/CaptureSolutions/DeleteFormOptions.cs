/*
 * Delete options for forms that extend DeleteArtefactOptions without new members, sharing one
 * Initialize between construction and deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[DataContract]
	public class DeleteFormOptions : DeleteArtefactOptions
	{
		public DeleteFormOptions()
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
