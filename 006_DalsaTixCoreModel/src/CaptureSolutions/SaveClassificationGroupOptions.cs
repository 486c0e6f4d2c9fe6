/*
 * Save options for classification groups that add nothing to SaveArtefactOptions; OnDeserializing
 * calls Initialize because deserialization skips the constructor.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[DataContract]
	public class SaveClassificationGroupOptions : SaveArtefactOptions
	{
		public SaveClassificationGroupOptions()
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
