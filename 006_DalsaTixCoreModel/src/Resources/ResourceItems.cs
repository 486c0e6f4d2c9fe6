using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>
	/// Item ids and values are held in two separate StringCollections. Any pairing between them by
	/// position is up to the caller.
	/// </summary>
	[DataContract]
	public class ResourceItems
	{
		private StringCollection stringId;
		private StringCollection stringValue;

		public ResourceItems()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the id of Item.
		/// </summary>
		/// <value>The string id.</value>
		[DataMember]
		public StringCollection StringId
		{
			get { return stringId; }
			set { stringId = value; }
		}

		/// <summary>
		/// Gets or sets the value of Item.
		/// </summary>
		/// <value>The string value.</value>
		[DataMember]
		public StringCollection StringValue
		{
			get { return stringValue; }
			set { stringValue = value; }
		}

		/// <summary>
		/// Both collections start empty and are never null after construction or deserialization.
		/// </summary>
		private void Initialize()
		{
			StringId = new StringCollection();
			StringValue = new StringCollection();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
