using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class ResourceSearchFilter
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceSearchFilter"/> class.
		/// </summary>
		public ResourceSearchFilter()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the search text.
		/// </summary>
		/// <value>The search text.</value>
		[DataMember]
		public string SearchText { get; set; }

		/// <summary>
		/// Gets or sets the group.
		/// </summary>
		/// <value>The group.</value>
		[DataMember]
		public ResourceIdentity Group { get; set; }

		/// <summary>
		/// Gets or sets the supervisor.
		/// </summary>
		/// <value>The supervisor.</value>
		[DataMember]
		public ResourceIdentity Supervisor { get; set; }

		/// <summary>
		/// Gets or sets the resource Id of the category resource
		/// </summary>
		/// <value>The category resource id.</value>
		[DataMember]
		public ResourceIdentity CategoryResource { get; set; }

		/// <summary>
		/// Gets or sets the category.
		/// </summary>
		/// <value>The category.</value>
		[DataMember]
		public CategoryIdentity Category { get; set; }

		/// <summary>
		/// Gets or sets the server.
		/// </summary>
		/// <value>The server.</value>
		[DataMember]
		public ServerIdentity Server { get; set; }
	
		/// <summary>
		/// SearchText starts empty rather than null, and Server always has an instance. Group,
		/// Supervisor, Category and CategoryResource are set to null explicitly and stay null
		/// unless provided.
		/// </summary>
		private void Initialize()
		{
			SearchText = string.Empty;
			Server = new ServerIdentity();
			Supervisor = null;
			Group = null;
			Category = null;
			CategoryResource = null;
		}

		/// <summary>
		/// Reapplies these defaults, because the serializer skips the constructor. Members absent
		/// from the payload keep them.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
