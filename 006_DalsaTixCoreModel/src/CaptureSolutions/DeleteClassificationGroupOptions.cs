/*
 * Delete options for classification groups that add nothing to DeleteArtefactOptions;
 * OnDeserializing calls Initialize because deserialization skips the constructor.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[DataContract]
	public class DeleteClassificationGroupOptions : DeleteArtefactOptions
	{
		public DeleteClassificationGroupOptions()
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
