using System;
using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;

using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Forms
{
	[DataContract]
	public class FormTemplate
	{

		#region Constructor

		public FormTemplate()
		{
			Initialize();
		}

		#endregion

		#region Serialization

		#region Properties

		[DataMember]
		public FormTemplateIdentity Identity { get; set; }

		[DataMember]
		public Categories.CategoryIdentity Category { get; set; }

		/// <summary>
		/// Indicates whether this form can be loaded in the Touch UI client.
		/// </summary>
		[DataMember]
		public bool TouchEnabled { get; set; }

		[DataMember]
		public Form FormData { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

		/// <summary>Indicates the resource that last modified the template.</summary>
		[DataMember]
		public ResourceIdentity LastModifiedBy { get; set; }

		/// <summary>Indicated the resource that the template is currently locked by.</summary>
		[DataMember]
		public ResourceIdentity LockedBy { get; set; }

		/// <summary>
		/// IsRequired = false lets payloads without this member deserialize. Initialize does not
		/// create it, so it then stays null.
		/// </summary>
		[DataMember(IsRequired = false)]
		public FormTemplateIdentity SourceFormTemplateIdentity { get; set; }

		#endregion

		#endregion

		#region Event Handlers

		/// <summary>
		/// Empty hook; nothing is prepared before serialization.
		/// </summary>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		}

		#endregion

		#region Misc

		/// <summary>
		/// LockedBy is not created here and stays null unless sent or set. LastModifiedDate
		/// defaults to DateTime.MinValue.
		/// </summary>
		private void Initialize()
		{
            this.Identity = new FormTemplateIdentity();
            this.LastModifiedBy = new ResourceIdentity();
			this.Category = new Categories.CategoryIdentity();
			this.FormData = new Form();
		}

		/// <summary>
		/// Restores the defaults from Initialize before members are read, because the serializer
		/// skips the constructor.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
		#endregion

	}
}
