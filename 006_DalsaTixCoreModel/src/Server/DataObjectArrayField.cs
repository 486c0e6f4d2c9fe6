/*
 * Wraps one array element as its own collection of object fields, which starts empty.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class DataObjectArrayField
	{
		public DataObjectArrayField()
		{
            this.Initialize();
		}

		[DataMember]
		public DataObjectFieldCollection SubFields { get; set; }
		private void Initialize()
		{
			this.SubFields = new DataObjectFieldCollection();
		}
	}
}
