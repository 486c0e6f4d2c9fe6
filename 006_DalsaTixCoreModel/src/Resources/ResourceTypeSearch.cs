using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// Used for a particular resource search type
	/// </summary>
	[DataContract]
    public class ResourceTypeSearch
    {
        public ResourceTypeSearch() 
		{
            Initialize();
        }

		/// <summary>
		/// Gets or sets the search type.
		/// </summary>
		/// <value>The search type.</value>
		[DataMember]
        public ResourceType ResourceType { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ResourceTypeSearch"/> is found.
		/// </summary>
		/// <value><c>true</c> if found; otherwise, <c>false</c>.</value>
		[DataMember]
        public bool Found { get; set; }

		/// <summary>
		/// Gets or sets the name of the resource.
		/// </summary>
		/// <value>The name of the resource.</value>
		[DataMember]
        public string ResourceName { get; set; }

		/// <summary>
		/// Initializes all the members of this instance.
		/// </summary>
		private void Initialize()
		{
			Found = false;
			// A search with no type given is treated as a Worker search, and ResourceName starts
			// empty rather than null.
			ResourceType = ResourceType.Worker;
			ResourceName = string.Empty;
		}

		/// <summary>
		/// Called when the object is being deserialized.
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// DataContractSerializer does not run the constructor. Resetting here means members
			// absent from the payload get these defaults instead of null or zero.
			this.Initialize();
		}
    }
}
