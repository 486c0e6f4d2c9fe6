using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class DynamicResourceInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DynamicResourceInfo"/> class.
		/// </summary>
		public DynamicResourceInfo()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the dynamic resource as xml.
		/// </summary>
		/// <value>The dynamic resource as xml.</value>
		[DataMember]
		public string DynamicResourceAsXml { get; set; }

		/// <summary>
		/// Gets or sets the no of resources left.
		/// </summary>
		/// <value>The no of resources left.</value>
		[DataMember]
		public int NoOfResourcesLeft { get; set; }

		/// <summary>
		/// Sets nothing, so DynamicResourceAsXml starts null and NoOfResourcesLeft starts at 0.
		/// </summary>
		private void Initialize()
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
