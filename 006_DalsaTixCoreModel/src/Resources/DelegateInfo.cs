using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class DelegateInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DelegateInfo"/> class.
		/// </summary>
		public DelegateInfo()
		{
			Initialize();
		}


		/// <summary>
		/// Gets or sets the delegator.
		/// </summary>
		/// <value>The delegator.</value>
		[DataMember]
		public ResourceIdentity Delegator { get; set; }

		/// <summary>
		/// Gets or sets the delegatee.
		/// </summary>
		/// <value>The delegatee.</value>
		[DataMember]
		public ResourceIdentity Delegatee { get; set; }

		/// <summary>
		/// Gets or sets the creation date.
		/// </summary>
		/// <value>The creation date.</value>
		[DataMember]
		public System.DateTime? CreationDate { get; set; }

		/// <summary>
		/// Gets or sets the last modified date.
		/// </summary>
		/// <value>The last modified date.</value>
		[DataMember]
		public System.DateTime? LastModifiedDate { get; set; }

		/// <summary>
		/// Gets or sets the end date.
		/// </summary>
		/// <value>The end date.</value>
		[DataMember]
		public System.DateTime? EndDate { get; set; }


		/// <summary>
		/// Gets or sets the created by.
		/// </summary>
		/// <value>The created by.</value>
		[DataMember]
		public ResourceIdentity CreatedBy { get; set; }

		/// <summary>
		/// Gets or sets the last modified by.
		/// </summary>
		/// <value>The last modified by.</value>
		[DataMember]
		public ResourceIdentity LastModifiedBy { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="DelegateInfo"/> is overwrite.
		/// </summary>
		/// <value><c>true</c> if overwrite; otherwise, <c>false</c>.</value>
		[DataMember]		
		public bool Overwrite { get; set; }

		/// <summary>
		/// The four ResourceIdentity members always have an instance. CreationDate,
		/// LastModifiedDate and EndDate stay null, meaning no value, and Overwrite starts false.
		/// </summary>
		private void Initialize()
		{
			Delegator = new ResourceIdentity();
			Delegatee = new ResourceIdentity();			
			CreatedBy = new ResourceIdentity();
			LastModifiedBy = new ResourceIdentity();
		}

		/// <summary>
		/// Reapplies the defaults before members are read, because the serializer skips the
		/// constructor. Identities missing from the payload are empty instances, not null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
