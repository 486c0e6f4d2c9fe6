using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Individual form in the RecentForms of the SiteProperties.
	/// </summary>
	[DataContract]
	public class RecentForm
	{
		/// <summary>
		/// RecentForm class Constructor
		/// </summary>
		public RecentForm()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the identity of the form.
		/// </summary>
		/// <value>The form identity.</value>
		[DataMember]
		public FormIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets the type of the form.
		/// </summary>
		/// <value>The type of the form.</value>
		[DataMember]
		public FormType FormType { get; set; }

		/// <summary>
		/// Gets or sets the locked by.
		/// </summary>
		/// <value>The locked by.</value>
		[DataMember]
		public ResourceIdentity LockedBy { get; set; }

		private void Initialize()
		{
			// Identity starts empty and the type defaults to SimpleForm. LockedBy is left null
			// until set.
			Identity = new FormIdentity();
			FormType = FormType.SimpleForm;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Restores these defaults for deserialized copies, since the serializer does not run
			// the constructor.
			Initialize();
		}
	}
}
