/*
 * Summarises a data model for listing: its identity, category, last modification time and author,
 * locker and source-control status.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DateTime = System.DateTime;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class DataModelSummary
	{
		public DataModelSummary()
		{
			this.Initialize();
		}
		[DataMember]
		public DataModelIdentity Identity { get; set; }
		[DataMember]
		public CategoryIdentity Category { get; set; }
		[DataMember]
		public DateTime LastModifiedDate { get; set; }
		[DataMember]
		public ResourceIdentity LastModifiedBy { get; set; }
		[DataMember]
		public ResourceIdentity LockedBy { get; set; }
		[DataMember]
		public SourceControlItemStatus SourceControlStatus { get; set; }
		private void Initialize()
		{
			this.Identity = new DataModelIdentity();
			this.Category = new CategoryIdentity();
			// DateTime.Now gives local time at construction, so an unsaved summary shows the
			// moment it was created; SourceControlStatus is not set and keeps its enum default.
			this.LastModifiedDate = DateTime.Now;
			this.LastModifiedBy = new ResourceIdentity();
			this.LockedBy = new ResourceIdentity();
		}
	}
}
