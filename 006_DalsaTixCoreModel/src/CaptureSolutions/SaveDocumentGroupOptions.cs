/*
 * Save options for document groups that add two serialized bool settings. Both default to false
 * through Initialize, which the constructor and OnDeserializing call.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
	[DataContract]
    public class SaveDocumentGroupOptions : SaveArtefactOptions
    {
		public SaveDocumentGroupOptions()
		{
			this.Initialize();
		}

		/// <summary>
		/// The explicit Name fixes the serialized key, so renaming this property does not change
		/// stored data.
		/// </summary>
		[DataMember(Name = "DocumentGroupStatus")]
		public bool Status
		{ get; set; }

		[DataMember(Name = "DocumentGroupReleaseAssociatedClassificationGroups")]
		public bool ReleaseAssociatedClassificationGroups
		{ get; set; }

		private void Initialize()
		{
			ReleaseAssociatedClassificationGroups = false;
			Status = false;
		}

		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
    }
}
