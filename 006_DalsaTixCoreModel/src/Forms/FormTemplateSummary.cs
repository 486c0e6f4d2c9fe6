/*
 * Holds a form template's listing entry: its identity, lock holder, category, last modifier's
 * name, optional modification date and source control status. Initialize runs from both the
 * constructor and OnDeserializing because the data contract serializer skips constructors. This
 * way, identity and category are never null, even when the data omits them.
 */
using DalsaTix.Common;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Forms
{
	[DataContract]
	public class FormTemplateSummary
	{
		#region Constructor

		public FormTemplateSummary()
		{
			Initialize();
		}

		#endregion

		#region Serialization

		#region Properties

		/// <summary>Indicates the identity of the form template.</summary>
		[DataMember]
		public FormTemplateIdentity FormTemplateIdentity { get; set; }

		/// <summary>Indicated the resource that the template is currently locked by.</summary>
		[DataMember]
		public ResourceIdentity LockedBy { get; set; }

		[DataMember]
		public CategoryIdentity Category { get; set; }

		[DataMember]
		public string LastModifiedByName { get; set; }

		[DataMember]
		public DateTime? LastModifiedDate { get; set; }

		[DataMember]
		public SourceControlItemStatus SourceControlStatus { get; set; }

		#endregion

		#endregion

		#region Misc

		/// <summary>
		/// LockedBy, LastModifiedByName and LastModifiedDate are left null, and SourceControlStatus
		/// keeps its enum default.
		/// </summary>
		private void Initialize()
		{
			this.FormTemplateIdentity = new FormTemplateIdentity();
			this.Category = new CategoryIdentity();
		}

		#region Serialization

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		#endregion

		#endregion

	}
}
