using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>
	/// Value is typed as Object. Its runtime type must be one the data contract serializer knows,
	/// or serialization of this field fails.
	/// </summary>
	[DataContract]
	public class  ResourceExtensionField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceExtensionField"/> class.
		/// </summary>
		public ResourceExtensionField()
		{
			Initialize();
		}


		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[DataMember]
		public String Name { get; set; }

		/// <summary>
		/// Gets or sets the type of the field.
		/// </summary>
		/// <value>The type of the field.</value>
		[DataMember]
		public ProcessDataType FieldType { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		[DataMember]
		public Object Value { get; set; }

		/// <summary>
		/// Sets nothing, so every member starts at its type default. The constructor and the hook
		/// still share this single place for defaults.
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
