using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>
	/// The WorkerGroupResourceMember entity class is serializable.
	/// </summary>
	[DataContract]
	public class WorkerGroupResourceMember
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WorkerGroupResourceMember"/> class.
		/// </summary>
		public WorkerGroupResourceMember()
		{
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets the member resource id.
		/// </summary>
		/// <value>
		/// The member resource id.
		/// </value>
		[DataMember]
		public string MemberResourceId { get; set; }

		/// <summary>
		/// Gets or sets the parent group id.
		/// </summary>
		/// <value>
		/// The parent group id.
		/// </value>
		[DataMember]
		public string ParentGroupId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="WorkerGroupResourceMember"/> is internal.
		/// </summary>
		/// <value>
		///   <c>true</c> if internal; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public Boolean Internal { get; set; }

		/// <summary>
		/// Gets or sets the type of the resource.
		/// </summary>
		/// <value>
		/// The type of the resource.
		/// </value>
		[DataMember]
		public short ResourceType { get; set; }

        /// <summary>
        /// Gets or sets the source resource id. This allows us to track exactly where
        /// a particular resource membership came from (nested group i.e.)
        /// </summary>
        /// <value>
        /// The source resource id.
        /// </value>
        [DataMember]
        public string SourceResourceId { get; set; }

		/// <summary>
		/// Initializes all the members of this instance.
		/// </summary>
		private void Initialize()
		{
			// Internal defaults to true, so an omitted value reads as internal rather than false.
			// The string members stay null and ResourceType stays 0.
			this.Internal = true;
		}

		/// <summary>
		/// Called when the object is being deserialized.
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The constructor is not run on deserialization. Without this, a payload lacking
			// Internal would yield false instead of the true default.
			this.Initialize();
		}
	}
}
