/*
 * Records one version of a data model: its identity, modification time and modifying resource.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DateTime = System.DateTime;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class DataModelVersion
	{
		public DataModelVersion()
		{
            this.Initialize();
		}

		[DataMember]
		public DataModelIdentity Identity { get; set; }
		[DataMember]
		public DateTime LastModifiedDate { get; set; }
		[DataMember]
		public ResourceIdentity LastModifiedBy { get; set; }
		private void Initialize()
		{
			this.Identity = new DataModelIdentity();
			// The date is set from the local clock when the object is constructed, not when it is
			// saved.
			this.LastModifiedDate = DateTime.Now;
			this.LastModifiedBy = new ResourceIdentity();
		}
	}
}
