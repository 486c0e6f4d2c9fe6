using System.Runtime.Serialization;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Individual form in the SavedForms of the SiteProperties.
	/// </summary>
	[DataContract]
	public class SavedForm
	{
		/// <summary>
		/// SavedForm class Constructor
		/// </summary>
		public SavedForm()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the form identity.
		/// </summary>
		/// <value>The form identity.</value>
		[DataMember]
		public FormIdentity FormIdentity { get; set; }

		/// <summary>
		/// Gets or sets the string mapping entity collection.
		/// </summary>
		/// <value>The string mapping entity collection.</value>
		[DataMember]
		public StringMappingEntityCollection StringMappingEntityCollection { get; set; }

		/// <summary>
		/// Gets or sets the mobile string mapping collection.
		/// </summary>
		/// <value>The mobile string mapping collection.</value>
		[DataMember]
		public StringMappingEntityCollection MobileStringMappingCollection { get; set; }

		/// <summary>
		/// Gets or sets the tablet string mapping collection.
		/// </summary>
		/// <value>The tablet string mapping collection.</value>
		[DataMember]
		public StringMappingEntityCollection TabletStringMappingCollection { get; set; }

		private void Initialize()
		{
			// Each mapping collection is a separate instance, so changes to mobile or tablet
			// mappings do not affect the default set. All four members start non-null.
			this.FormIdentity = new FormIdentity();
			StringMappingEntityCollection = new StringMappingEntityCollection();
			MobileStringMappingCollection = new StringMappingEntityCollection();
			TabletStringMappingCollection = new StringMappingEntityCollection();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips the constructor. This restores the defaults first, and members
			// present in the payload then replace them.
			Initialize();
		}
	}
}
